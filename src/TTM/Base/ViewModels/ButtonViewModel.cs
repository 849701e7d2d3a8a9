/*
 * Describes one toolbar button: its command, image, tooltip, visibility and optional key, plus two
 * flags that TabViewModel reads for read-only workspaces. SetAlwaysEnabled returns the same
 * instance, so it can be chained after the constructor. SetButtonReadOnly turns IsEnabled off, and
 * nothing here sets it back to true.
 */
using System.Windows;
using System.Windows.Input;

namespace TTM.Base.ViewModels
{
    public class ButtonViewModel : ViewModelBase
    {
        private string _imageSource;
        private string _toolTip;
        /// <summary>
        /// Fixed at construction. Command exposes it with no setter and no change notification.
        /// </summary>
        private readonly ICommand _command;
        /// <summary>
        /// Raises no change notification. It has to be set before a read-only TabViewModel applies
        /// its rights, because only that pass checks it.
        /// </summary>
        public bool AlwaysEnabled { get; private set; }
        private Visibility _buttonVisibility;

        public bool IsEnabled { get; private set; } = true;

        public ButtonViewModel(ICommand command, string imageSource, string toolTip, Visibility buttonVisibility)
        {
            _command = command;
            _imageSource = imageSource;
            _toolTip = toolTip;
            ButtonVisibility = buttonVisibility;
        }

        public ButtonViewModel(ICommand command, string imageSource, string toolTip, Visibility buttonVisibility, string rightExtensionKey)
        {
            RightExtensionKey = rightExtensionKey;
            _command = command;
            _imageSource = imageSource;
            _toolTip = toolTip;
            ButtonVisibility = buttonVisibility;
        }

        public ButtonViewModel SetAlwaysEnabled()
        {
            AlwaysEnabled = true;
            return this;
        }

        public void SetButtonReadOnly()
        {
            IsEnabled = false;
            OnPropertyChanged("IsEnabled");
        }

        public string ImageSource
        {
            get => _imageSource;
            set
            {
                _imageSource = value;
                OnPropertyChanged("ImageSource");
            }
        }

        public string ToolTip
        {
            get => _toolTip;
            set
            {
                _toolTip = value;
                OnPropertyChanged("ToolTip");
            }
        }

        /// <summary>
        /// Null when the four-argument constructor is used.
        /// </summary>
        public string RightExtensionKey { get; }

        public ICommand Command => this._command;

        public Visibility ButtonVisibility
        {
            get => _buttonVisibility;
            set
            {
                _buttonVisibility = value;
                OnPropertyChanged("ButtonVisibility");
            }
        }
    }
}
