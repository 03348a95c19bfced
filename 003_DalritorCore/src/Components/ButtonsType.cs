namespace Dalritor.Core.Components
{
    /// <summary>
    /// Sets of buttons a dialog can show. The member name lists the buttons in display order.
    /// </summary>
    public enum ButtonsType
    {
        OK,
        Close,
        OKCancel,
        YesNo,
        IgnoreRetryAbort,
        SaveCancel,
        ChooseCancel,
        IgnoreAbort,
        AcceptCancel,
        RejectCancel,
        SaveCancelApply,
        CancelApply,
        OKExit,
        YesNoCancel,
        SaveNotSaveCancel,
        DeleteCancel
    }
}
