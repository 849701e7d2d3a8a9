namespace TTM.Base.Dialogs
{
    /// <summary>
    /// Undefined comes first, so a dialog result that nobody set is not Ok.
    /// </summary>
    public enum DialogResultEnum
    {
        Undefined,
        Ok,
        Cancel,
        Yes,
        No
    }
}
