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
        DeleteCancel,
        /// <summary>
        /// No set chosen by the caller; the dialog decides (Save and Cancel).
        /// </summary>
        None,
        StartThree,
        ContinueCancel,
        // The names below are the ones the clients use for the sets above.
        Ok = OK,
        OneOk = OK,
        OkCancel = OKCancel,
        OkAndCancel = OKCancel,
        AbortRetryIgnore = IgnoreRetryAbort,
        OkExit = OKExit,
        SaveCancelDontSave = SaveNotSaveCancel
    }
}
