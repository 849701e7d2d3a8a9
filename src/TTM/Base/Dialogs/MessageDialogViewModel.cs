/*
 * Holds the text for a plain message dialog. DialogUtility shows it in a small modal window.
 */
using TTM.Base.ViewModels;

namespace TTM.Base.Dialogs
{
    public class MessageDialogViewModel : WorkspaceViewModel
    {
        #region constructor and members

        public MessageDialogViewModel(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        #endregion
    }
}
