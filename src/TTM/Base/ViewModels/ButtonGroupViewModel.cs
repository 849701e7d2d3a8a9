/*
 * Holds a named list of ButtonViewModel items, optionally tagged with a key. It raises a change
 * notification when the whole list is replaced, and TabViewModel walks these lists to disable
 * buttons.
 */
using System.Collections.Generic;

namespace TTM.Base.ViewModels
{
    public class ButtonGroupViewModel : ViewModelBase
    {
        private List<ButtonViewModel> _buttons;
        /// <summary>
        /// Stays null when the two-argument constructor is used.
        /// </summary>
        public string GroupRightExtensionKey { get; }
        public ButtonGroupViewModel(string name, List<ButtonViewModel> buttons)
        {
            Name = name;
            Buttons = buttons;
        }

        public ButtonGroupViewModel(string name, string groupRightExtensionKey, List<ButtonViewModel> buttons)
        {
            GroupRightExtensionKey = groupRightExtensionKey;
            Name = name;
            Buttons = buttons;
        }

        public string Name { get; set; }

        public List<ButtonViewModel> Buttons
        {
            get => _buttons;
            set
            {
                // Only replacing the list notifies. Adding to or removing from the existing list
                // does not.
                _buttons = value;
                OnPropertyChanged("Buttons");
            }
        }
    }
}
