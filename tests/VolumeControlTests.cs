/*
 * Checks that each volume step moves the app's level by one and returns it, and that toggling mute
 * from off yields on.
 */
using CommonUIManaged;
using CommonUIManaged.Engine;
using Xunit;

public class VolumeControlTests
{
    [Fact]
    public void VolumeStepsAndMuteReadBackFromTheMixer()
    {
        using (var app = new D3DApp(new string[0]))
        {
            VolumeControl volume = app.Volume;
            volume.Volume = 50;
            Assert.Equal(51, volume.StepUp());
            Assert.Equal(50, volume.StepDown());
            Assert.Equal(50, volume.Volume);

            // Forcing mute off first makes the toggle's expected result independent of any earlier
            // mute state.
            volume.SetMute(false);
            Assert.True(volume.ToggleMute());
            Assert.True(volume.GetMute());
        }
    }
}
