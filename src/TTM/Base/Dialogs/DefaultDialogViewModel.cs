/*
 * Wraps a child TabViewModel in a dialog frame that has a header, a size and up to four buttons.
 * The constructor sets the child (which subscribes to its view's close request), resets the result
 * to Undefined, picks the visible buttons from DialogButtons, and takes Cancel from the child's
 * view. OK, Yes and No set DialogResult and then call Close. When the child's view asks to close,
 * its own result is copied over if it provides one. DialogWindow reads DialogResult and
 * DialogButtons when it closes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using TTM.Base.Commands;
using TTM.Base.ViewModels;

namespace TTM.Base.Dialogs
{
    public class DefaultDialogViewModel : WorkspaceViewModel
    {
        private TabViewModel _childViewModel;
        /// <summary>
        /// Set once in the constructor. SetButtonVisibilities reads it, and so does DialogWindow
        /// when it picks a default result.
        /// </summary>
        public readonly DialogButtonsEnum DialogButtons;
        private RelayCommand _okCommand;
        private RelayCommand _cancelCommand;
        private RelayCommand _yesCommand;
        private RelayCommand _noCommand;
        
        #region constructor and members

        public DefaultDialogViewModel(TabViewModel childViewModel, DialogButtonsEnum buttons)
        {
            // childViewModel must not be null, because the constructor dereferences
            // childViewModel.View for the Cancel command.
            ChildViewModel = childViewModel;
            DialogButtons = buttons;
            // Undefined means no button has chosen yet. DialogWindow replaces it with a default
            // for the button set when the window closes.
            DialogResult = DialogResultEnum.Undefined;
            SetButtonVisibilities();
            // Cancel does not go through OnButtonClicked. It runs the child view's own
            // CloseCommand, so the child decides whether and how the dialog closes.
            CancelCommand = childViewModel.View.CloseCommand;
        }

        public TabViewModel ChildViewModel
        {
            get => _childViewModel;
            set
            {
                // Each assignment subscribes the close handler on the new child's view before
                // change notification is raised.
                _childViewModel = value;
                SubscribeToCloseEvent();
                OnPropertyChanged(nameof(ChildViewModel));
            }
        }

        public int Height { get; set; }
        public int Width { get; set; }
        public Visibility HeaderVisibility { get; set; }
        public Visibility SmallHeaderVisibility { get; set; }
        public string HeaderText { get; set; }
        public string HeaderImageSource { get; set; }
        public DialogResultEnum DialogResult { get; set; }
        public Visibility OkButtonVisibility { get; set; }
        public Visibility CancelButtonVisibility { get; set; }
        public Visibility YesButtonVisibility { get; set; }
        public Visibility NoButtonVisibility { get; set; }

        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public ICommand OkCommand =>
            _okCommand ?? (_okCommand = new RelayCommand(
                param => OnButtonClicked(DialogResultEnum.Ok)));

        /// <summary>
        /// Overridden the commands of the view model, to call the TabUsercontrol the CloseCommand of the window
        /// </summary>
        public ICommand CancelCommand { get; }

        public ICommand YesCommand => _yesCommand ?? (_yesCommand = new RelayCommand(
            param => OnButtonClicked(DialogResultEnum.Yes)));
        public ICommand NoCommand => _noCommand ?? (_noCommand = new RelayCommand(
            param => OnButtonClicked(DialogResultEnum.No)));

        #endregion


        #region methods

        /// <summary>
        /// For Cancel, the child view's CancelCommand runs before the result is recorded. Every
        /// result, including Cancel, is stored before Close is called.
        /// </summary>
        public void OnButtonClicked(DialogResultEnum dialogResult)
        {
            if (dialogResult == DialogResultEnum.Cancel)
            {
                ChildViewModel.View.CancelCommand.Execute(null);
            }
            DialogResult = dialogResult;
            Close();
        }

        private void SubscribeToCloseEvent()
        {
            var viewModel = _childViewModel;
            if (viewModel != null)
            {
                viewModel.View.RequestViewClose += DefaultDialogViewModel_RequestViewClose;
            }
        }

        /// <summary>
        /// Keeps the current DialogResult unless the child view implements IDialogResultProvider,
        /// in which case its result wins.
        /// </summary>
        private void DefaultDialogViewModel_RequestViewClose(object sender, EventArgs e)
        {
            var provider = ChildViewModel.View as IDialogResultProvider;
            if (provider != null)
            {
                DialogResult = provider.DialogResult;
            }

            Close();
        }

        /// <summary>
        /// DialogWindow calls this when the window is activated, so activating the dialog also
        /// activates the wrapped child.
        /// </summary>
        public override void Activate()
        {
            base.Activate();
            ChildViewModel?.Activate();
        }


        /// <summary>
        /// Every button starts collapsed, so only those of the chosen set become visible. A value
        /// without a case leaves all four hidden. For example, YesNoCancel shows Yes, No and Cancel
        /// but never OK.
        /// </summary>
        private void SetButtonVisibilities()
        {
            OkButtonVisibility = Visibility.Collapsed;
            CancelButtonVisibility = Visibility.Collapsed;
            YesButtonVisibility = Visibility.Collapsed;
            NoButtonVisibility = Visibility.Collapsed;
            switch (DialogButtons)
            {
                case DialogButtonsEnum.OK:
                    OkButtonVisibility = Visibility.Visible;
                    break;
                case DialogButtonsEnum.Cancel:
                    CancelButtonVisibility = Visibility.Visible;
                    break;
                case DialogButtonsEnum.OKCancel:
                    OkButtonVisibility = Visibility.Visible;
                    CancelButtonVisibility = Visibility.Visible;
                    break;
                case DialogButtonsEnum.YesNo:
                    YesButtonVisibility = Visibility.Visible;
                    NoButtonVisibility = Visibility.Visible;
                    break;
                case DialogButtonsEnum.YesNoCancel:
                    YesButtonVisibility = Visibility.Visible;
                    NoButtonVisibility = Visibility.Visible;
                    CancelButtonVisibility = Visibility.Visible;
                    break;
            }
        }

        #endregion
    }
}
