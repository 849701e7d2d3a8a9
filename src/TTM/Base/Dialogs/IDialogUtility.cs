/*
 * Shows dialogs and returns the user's answer as a DialogResultEnum, either for a
 * WorkspaceViewModel hosted in a dialog or for a plain message with a caption.
 */
using System;
using TTM.Base.ViewModels;

namespace TTM.Base.Dialogs
{
    public interface IDialogUtility
    {
        /// <summary>
        /// The full form also sets header text and image, size, button set, big header, resizing,
        /// modality and a handler for the dialog's Closed event.
        /// </summary>
        DialogResultEnum Show(WorkspaceViewModel viewModel, string headerText, string headerImageSource,
                              DialogSizeEnum dialogSize,
                              DialogButtonsEnum buttons, bool showBigHeader,
                              bool isResizeable,
                              bool showModalDialog,
                              EventHandler closedEventHandler);

        DialogResultEnum Show(string message, string caption);

        DialogResultEnum Show(string message, string caption, DialogButtonsEnum buttons);

        DialogResultEnum Show(WorkspaceViewModel viewModel, string headerText, string headerImageSource, DialogSizeEnum dialogSize, DialogButtonsEnum buttons);
    }
}
