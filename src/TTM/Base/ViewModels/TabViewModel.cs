/*
 * Wraps a WorkspaceViewModel as a tab. It copies the workspace's name and close command, takes its
 * button groups, and swaps in new groups whenever the workspace raises ButtonGroupsUpdated. After
 * each load of groups from a read-only workspace, every button is disabled except those marked
 * AlwaysEnabled. The subscription made in the constructor is not removed here, so the workspace
 * keeps a reference to the tab.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace TTM.Base.ViewModels
{
    /// <summary>
    /// Concrete Implementation of a Tab, residing in the Multi TabView
    /// </summary>
    public class TabViewModel : ViewModelBase
    {
        private WorkspaceViewModel _view;
        private List<ButtonGroupViewModel> _buttonGroups;
        private Visibility _headerVisibility;

        public TabViewModel(WorkspaceViewModel viewModel)
        {
            _view = viewModel;
            viewModel.ButtonGroupsUpdated += ViewModel_ButtonGroupsUpdated;

            // Assigned to the field rather than through the ButtonGroups setter, so no change is
            // raised during construction.
            _buttonGroups = viewModel.GetButtonGroups();
            ApplyReadOnlyRights();

            DisplayName = viewModel.DisplayName;
            CloseCommand = viewModel.CloseCommand;
        }

        public Visibility HeaderVisibility
        {
            get => _headerVisibility;
            set
            {
                _headerVisibility = value;
                OnPropertyChanged("HeaderVisibility");
            }
        }

        private void ApplyReadOnlyRights()
        {
            // IsReadOnly is read at call time. A later change to it does not re-run this pass, and
            // null groups are skipped.
            if (_view.IsReadOnly && _buttonGroups != null)
            {
                foreach (ButtonGroupViewModel grp in _buttonGroups)
                {
                    foreach (ButtonViewModel button in grp.Buttons)
                    {
                        if (!button.AlwaysEnabled)
                        {
                            button.SetButtonReadOnly();
                        }
                    }
                }
            }
        }

        private void ViewModel_ButtonGroupsUpdated(List<ButtonGroupViewModel> buttonGroups)
        {
            // The new list is published first and then disabled. The buttons still update on
            // screen because SetButtonReadOnly raises its own IsEnabled change.
            ButtonGroups = buttonGroups;
            ApplyReadOnlyRights();
        }

        public List<ButtonGroupViewModel> ButtonGroups
        {
            get => _buttonGroups;
            set
            {
                _buttonGroups = value;
                OnPropertyChanged("ButtonGroups");
            }
        }

        public WorkspaceViewModel View
        {
            get => _view;
            set
            {
                // Replacing View does not move the ButtonGroupsUpdated subscription, DisplayName
                // or CloseCommand; these stay tied to the constructor's workspace.
                _view = value;
                OnPropertyChanged("View");
            }
        }

        public ICommand CloseCommand { get; }

        public void Activate()
        {
            View?.Activate();
        }
    }
}
