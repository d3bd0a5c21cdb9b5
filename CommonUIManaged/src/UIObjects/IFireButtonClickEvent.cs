namespace CommonUIManaged.UIObjects
{
    ////////////////////////////////////////////////////
    //
    // Interface: IFireButtonClickEvent
    // For fancy year, place time, radio station and length widgets
    // Button press on these widgets comes from IR pad directly.
    ////////////////////////////////////////////////////
    public interface IFireButtonClickEvent
    {
        bool FireButtonClick(string btID);
        /// <summary>
        /// Takes a raw remote or key code rather than a button ID.
        /// </summary>
        bool DispatchRemoteControlOrKeyMessage(int nKeys);
    }
}
