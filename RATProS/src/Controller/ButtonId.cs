namespace RATProS.Controller
{
    /// <summary>
    /// The mouse's assignable buttons. UnSelected (0) stands for no button.
    /// </summary>
    public enum ButtonId : byte
    {
        UnSelected = 0,
        DpiCycleButton,
        PrecisionAimButton
    }
}
