/*
 * Shows the current volume, or a mute icon, for about three seconds after each volume or mute
 * change. Loaded loads the two icon bitmaps, finds the image and text children and subscribes to
 * the application volume control. Each notification turns the level into a percentage and calls
 * ShowVolume, which makes the pane visible, restarts the display clock and starts a one-second
 * timer if none is running. When a media player exists, RenderClient draws the icon and percentage
 * once onto a render-target surface and hands it to the player as an overlay, then removes the
 * overlay after the timer has hidden the children. Destroy unsubscribes from the volume events.
 */
using System;
using System.Drawing;
using System.Xml;
using CommonUIManaged;
using CommonUIManaged.Engine;
using CommonUIManaged.UIObjects;

namespace VelmeNix.Panes
{
    public class VolumePane : Pane
    {
        public VolumePane(UIObject parent, XmlNode node, int iAssembly) : base(parent, node, iAssembly)
        {
        }

        public override void Loaded()
        {
            base.Loaded();

            // Index 0 holds the mute image and index 1 the volume-on image; ShowVolume and
            // RenderClient both choose by this index.
            mBitmappedImages[0] = ResourceManager.theResourceManager.GetBitmappedImage(Assembly, "volume.mute");
            mBitmappedImages[1] = ResourceManager.theResourceManager.GetBitmappedImage(Assembly, "volume.on");
            
            // The same bitmaps are wrapped as textures for the ordinary Bitmap child, while the
            // raw bitmaps are drawn directly onto the overlay surface.
            mImages[0] = new DirectUITexture("dummy1", mBitmappedImages[0]);
            mImages[1] = new DirectUITexture("dummy2", mBitmappedImages[1]);

            mVolume = this["image"] as CommonUIManaged.UIObjects.Bitmap;
            mVolumeLevel = this["volume"] as CommonUIManaged.UIObjects.Text;
            
            // These handlers stay attached until Destroy removes them.
            D3DApp.theApp.Volume.OnVolumeChanged += new VolumeControl.VolumeChangedHandler(OnVolumeChanged);
            D3DApp.theApp.Volume.OnVolumeMute += new VolumeControl.VolumeMuteHandler(OnVolumeMute);
        }

        void OnVolumeMute(bool isMute)
        {
            // The flag is not used here; OnVolumeChanged re-reads the mute state and shows either
            // the mute icon or the current level.
            OnVolumeChanged(D3DApp.theApp.Volume.GetVolume());
        }

        System.Drawing.Bitmap[] mBitmappedImages = new System.Drawing.Bitmap[2];
        DirectUITexture[] mImages = new DirectUITexture[2];

        void ShowVolume(int volumeLevel)
        {
            Visible = true;
            // Tells RenderClient to build one new overlay with the latest value.
            renderOnce = true;
            // Each change restarts the three-second window, so the display stays up while changes
            // keep arriving.
            mNumericStartTime = System.DateTime.Now;

            // A negative level means muted: it selects the mute image and a single-space text
            // instead of a percentage.
            int i = volumeLevel >= 0 ? 1 : 0;
            string text = "";
            if (volumeLevel >= 0)
            {
                text = volumeLevel.ToString() + "%";
            }
            else
            {
                text = " ";
            }

            mVolume.Image = mImages[i];
            mVolumeLevel.Name = text;

            mVolume.Visible = true;
            mVolumeLevel.Visible = true;

            // Only one timer runs at a time; a running one keeps polling the restarted start time
            // rather than being replaced.
            if (mTimer == null)
            {
                mTimer = new System.Timers.Timer();
                mTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
                mTimer.Interval = 1000;
                mTimer.Enabled = true;
            }
        }

        void OnVolumeChanged(int volume)
        {
            if (D3DApp.theApp.Volume.GetMute())
            {
                ShowVolume(-1);
                return;
            }

            // Maps the raw level onto 0 to 100 with rounding. For example, min 0, max 65535 and
            // volume 32768 give 0.50001, and 50.5008 truncates to 50.
            int max = D3DApp.theApp.Volume.GetMaxVolume();
            int min = D3DApp.theApp.Volume.GetMinVolume();
            double lm = volume - min;
            lm /= (max - min);
            ShowVolume((int)(lm * 100 + 0.5));
        }

        System.Timers.Timer mTimer = null;
        DateTime mNumericStartTime;
       
        void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, apart from rendering;
            // the flag set here is picked up by the next RenderClient call.
            if (mTimer == null)
            {
                return;
            }
            DateTime now = DateTime.Now;
            TimeSpan ts = now - mNumericStartTime;
            // The timer ticks each second, so the children are hidden on the first tick more than
            // three seconds after the last ShowVolume. The timer is then disposed, so the next
            // change creates a new one.
            if (ts.TotalSeconds > 3)
            {
                if (mVolume.Visible || mVolumeLevel.Visible)
                {
                    // The player is asked to drop its overlay only if something was shown.
                    mRemoveOverlay = true;
                }
                mVolume.Visible = false;
                mVolumeLevel.Visible = false;
                if (mTimer != null)
                {
                    mTimer.Dispose();
                    mTimer = null;
                }
            }
        }

        protected override void Destroy()
        {
            // Delegates built from the same method and instance compare equal, so these new
            // delegate objects remove the handlers added in Loaded.
            D3DApp.theApp.Volume.OnVolumeChanged -= new VolumeControl.VolumeChangedHandler(OnVolumeChanged);
            D3DApp.theApp.Volume.OnVolumeMute -= new VolumeControl.VolumeMuteHandler(OnVolumeMute);
        }

        Rectangle GetRelativeRect(Rectangle source, Rectangle targetClient)
        {
            Rectangle parentRect = D3DApp.theApp.View.CurrentRect;
            int x = (source.X - parentRect.X) * targetClient.Width / parentRect.Width + targetClient.X;
            int width = source.Width * targetClient.Width / parentRect.Width;
            int y = (source.Y - parentRect.Y) * targetClient.Height / parentRect.Height + targetClient.Y;
            int height = source.Height * targetClient.Height / parentRect.Height;

            return new Rectangle(x, y, width, height);
        }

        bool mRemoveOverlay = false;
        bool renderOnce = false;
        public override void RenderClient(Microsoft.DirectX.Direct3D.Device device)
        {
            base.RenderClient (device);

            if (D3DApp.theApp.player != null)
            {
                // The overlay is rebuilt once per ShowVolume call, not every frame.
                if (mVolume.Visible && renderOnce)
                {
                    renderOnce = false;
                    Rectangle r = CurrentRect;
                    // Nearly fully transparent black clears the surface and is also passed to the
                    // player as the transparency color.
                    Color transparency = Color.FromArgb(1, Color.Black);
                    Microsoft.DirectX.Direct3D.Surface sv = device.CreateRenderTarget(r.Width, r.Height, Microsoft.DirectX.Direct3D.Format.X8R8G8B8, Microsoft.DirectX.Direct3D.MultiSampleType.None, 0, true);
                    System.Drawing.Graphics g = sv.GetGraphics();
                    g.Clear(transparency);

                    g.ScaleTransform(ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY, ResourceManager.theResourceManager.ResizeEngine.ScalingFactorY);

                    int index = 0;
                    if (D3DApp.theApp.Volume.GetMute())
                    {
                        index = 0;
                    }
                    else
                    {
                        index = 1;
                    }
                    g.DrawImage(mBitmappedImages[index], 0, 0);

                    if (!D3DApp.theApp.Volume.GetMute())
                    {
                        g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
                    
                        System.Drawing.SolidBrush brush = new SolidBrush(mVolumeLevel.CurrentColor);
                        System.Drawing.RectangleF textRect = mVolumeLevel.ScaledTextRect();
                        // The percentage text starts at the bitmap's width and height, placing it
                        // below and to the right of the icon.
                        textRect.Y = mBitmappedImages[index].Height;
                        textRect.X = mBitmappedImages[index].Width;

                        g.DrawString(mVolumeLevel.Name, mVolumeLevel.CurrentFont.DrawingFont, brush, textRect, mVolumeLevel.sf);
                    }

                    g.ResetTransform();
                    sv.ReleaseGraphics();
                    // The player receives the surface here, and the local surface is disposed
                    // right after.
                    D3DApp.theApp.player.OverlaySurface(sv, transparency, r, 1.0f);
                    sv.Dispose();
                    sv = null;
                }
                // A hide requested by the timer is applied on the next frame after drawing.
                if (mRemoveOverlay)
                {
                    D3DApp.theApp.player.RemoveOverlay();
                    mRemoveOverlay = false;
                }
            }
        }

        CommonUIManaged.UIObjects.Bitmap mVolume;
        CommonUIManaged.UIObjects.Text mVolumeLevel;
    }
}
