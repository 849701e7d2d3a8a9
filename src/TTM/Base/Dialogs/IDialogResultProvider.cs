namespace TTM.Base.Dialogs
{
    /// <summary>
    /// A dialog's child view model that decides the dialog result itself when it asks to close.
    /// </summary>
    public interface IDialogResultProvider
    {
        DialogResultEnum DialogResult { get; }
    }
}
