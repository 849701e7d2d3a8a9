/*
 * Base for a workspace screen: subclasses override LoadData, Update, Save, CanRefresh,
 * CheckCanSave and GetButtonGroups, and this class wires them into lazily created commands.
 * Refresh runs LoadData and then Update, either both on the calling thread or LoadData on a
 * BackgroundWorker with IsBusy set until Update ends. In both paths Update receives the result,
 * the cancel flag and any exception from LoadData. Closing raises RequestClose and then
 * RequestViewClose. UpdateButtonGroups pushes a fresh GetButtonGroups result to listeners such as
 * TabViewModel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using TTM.Base.Commands;

// ReSharper disable InconsistentNaming

namespace TTM.Base.ViewModels
{
    public abstract class WorkspaceViewModel : ViewModelBase
    {
        /// <summary>
        /// Subclasses can assign their own command to these fields before the getter first runs,
        /// because the getter builds a command only while the field is null.
        /// </summary>
        protected RelayCommand refreshCommand;
        protected RelayCommand saveCommand;
        protected RelayCommand saveAndCloseCommand;
        protected RelayCommand cancelCommand;
        private bool _isBusy;
        private RelayCommand _closeCommand;
        private bool _isReadOnly;
        private string _roleAttachedObjectId;

        string _busyContent = "Loading ...";

        protected WorkspaceViewModel() { }

        /// <summary>
        /// Chooses the refresh path. True runs LoadData and Update on the calling thread; false
        /// moves LoadData to a worker thread.
        /// </summary>
        public bool RefreshSynchron { get; set; }

        public ICommand RefreshCommand
        {
            get
            {
                // Built on first read and reused; its CanExecute asks CanRefresh each time.
                return this.refreshCommand ?? (refreshCommand = new RelayCommand(param =>
                {
                    this.Refresh();
                }, (param) => this.CanRefresh()));
            }
        }

        public void Refresh()
        {
            Refresh(false, null);
        }

        public virtual void Refresh(bool isInitialRefresh, object argument)
        {
            // CanRefresh is checked here too, so a direct call to Refresh also does nothing when
            // it returns false.
            if (!CanRefresh()) return;

            if (RefreshSynchron)
            {
                OnRefreshSynchron(isInitialRefresh, argument);
            }
            else
            {
                OnRefreshAsynchron(isInitialRefresh, argument);
            }
        }

        /// <summary>
        /// Runs on the thread that started the worker, usually the UI thread. As in the synchronous
        /// refresh, Update receives an exception of LoadData in its Error, exceptions from Update
        /// reach the caller, and IsBusy is always cleared.
        /// </summary>
        void loadingWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            try
            {
                Update(e);
            }
            finally
            {
                IsBusy = false;
            }
        }


        /// <summary>
        /// SYNCHRONOUS refresh -> everything happens in main thread
        /// </summary>
        /// <param name="isInitialLoad"></param>
        /// <param name="argument"></param>
        void OnRefreshSynchron(bool isInitialLoad, object argument)
        {
            Exception exception = null;

            // Built by hand so that LoadData sees the same Argument, Result and Cancel members as
            // on the worker path.
            var workerArgs = new System.ComponentModel.DoWorkEventArgs(argument);

            try
            {
                // As in the async path, Update still runs after LoadData throws, and receives the
                // exception in its Error.
                LoadData(isInitialLoad, workerArgs);
            }
            catch (Exception ex)
            {
                exception = ex;
            }

            // Result and Cancel are read after LoadData ends, even after a throw, so Update gets
            // whatever was set before the exception. IsBusy is not changed on this path.
            Update(new System.ComponentModel.RunWorkerCompletedEventArgs(workerArgs.Result, exception, workerArgs.Cancel));

        }

        /// <summary>
        /// ASYNCHRONOUS refresh, calls LoadData in background thread
        /// </summary>
        /// <param name="isInitialRefresh"></param>
        /// <param name="argument"></param>
        void OnRefreshAsynchron(bool isInitialRefresh, object argument)
        {
            // A new worker is created for each refresh and subscribed only to this call's
            // completion handler.
            var loadingWorker = new System.ComponentModel.BackgroundWorker();

            loadingWorker.RunWorkerCompleted
                += loadingWorker_RunWorkerCompleted;

            loadingWorker.DoWork += (o, ea) =>
            {
                System.Threading.Thread.Sleep(1);

                // Here LoadData runs on a thread-pool thread. Data for Update travels through
                // ea.Result, and setting ea.Cancel reaches Update as Cancelled.
                LoadData(isInitialRefresh, ea);
            };

            // Set before the worker starts, so the flag is already true when RunWorkerAsync
            // returns; the completion handler clears it.
            IsBusy = true;

            // The argument arrives in LoadData as DoWorkEventArgs.Argument.
            loadingWorker.RunWorkerAsync(argument);
        }

        public virtual bool CanRefresh()
        {
            return true;
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                OnPropertyChanged("IsBusy");
            }
        }

        public string BusyContent
        {
            get { return _busyContent; }
            set
            {
                _busyContent = value;
                OnPropertyChanged("BusyContent");
            }
        }

        /// <summary>
        /// Both hooks are empty here. LoadData does the loading and Update applies its outcome.
        /// </summary>
        public virtual void LoadData(bool isInitialLoad, System.ComponentModel.DoWorkEventArgs doWorkArgs) { }
        /// <summary>
        /// Overrides should check Error and Cancelled before reading Result, because
        /// RunWorkerCompletedEventArgs throws on Result in either case.
        /// </summary>
        public virtual void Update(System.ComponentModel.RunWorkerCompletedEventArgs completedArgs) { }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged("IsReadOnly");
            }
        }

        public string RoleAttachedObjectId
        {
            get => _roleAttachedObjectId;
            set
            {
                _roleAttachedObjectId = value;
                OnPropertyChanged("RoleAttachedObjectId");
            }
        }


        public ICommand CloseCommand
        {
            get
            {
                // Built once with no CanExecute check, so closing is always allowed.
                return _closeCommand ?? (_closeCommand = new RelayCommand(param =>
                {
                    this.OnRequestClose();
                }));
            }
        }

        /// <summary>
        /// Intern event, see RequestViewClose
        /// </summary>
        public event EventHandler RequestClose;


        /// <summary>
        /// Save Command of this Workspace
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // CheckCanSave acts as CanExecute for both save commands and receives the command
                // parameter.
                return saveCommand ?? (saveCommand = new RelayCommand(param =>
                {
                    Save();
                },
                this.CheckCanSave));
            }
        }

        /// <summary>
        /// Save and Close Command of this Workspace
        /// </summary>
        public ICommand SaveAndCloseCommand
        {
            get
            {
                return saveAndCloseCommand ?? (saveAndCloseCommand = new RelayCommand(param =>
                {
                    SaveAndClose(false);
                },
                this.CheckCanSave));
            }
        }

        /// <summary>
        /// Calls Save Method with bIsImportMode = false
        /// </summary>
        public virtual bool Save()
        {
            // Passes true for createNewTransaction, where SaveAndClose passes false. The base Save
            // does not read the flag.
            return Save(false, true);
        }

        public virtual void SaveAndClose(bool bIsImportMode)
        {
            // Close runs only when Save returns true, so a refused save keeps the workspace open.
            // Close raises only RequestViewClose, not RequestClose.
            if (Save(bIsImportMode, false))
            {
                this.Close();
            }
        }

        public virtual bool Save(bool bIsImportMode, bool createNewTransaction)
        {
            // CheckCanSave is called with null here, so an override that relies on the command
            // parameter sees null.
            if (!this.CheckCanSave(null))
                return false;

            return true;
        }

        public virtual bool CheckCanSave(object param)
        {
            return true;
        }


        /// <summary>
        /// Cancel Command of this Workspace
        /// </summary>
        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand ?? (cancelCommand = new RelayCommand(param =>
                {
                    this.Cancel();
                }, (param) => CanCancel()));
            }
        }


        /// <summary>
        /// Calls OnRequestClose
        /// </summary>
        public virtual void Cancel()
        {
            this.OnRequestClose();
        }

        /// <summary>
        /// Is the Cancel Command allowed?
        /// </summary>
        /// <returns></returns>
        public virtual bool CanCancel()
        {
            return true;
        }

        protected virtual void OnRequestClose()
        {
            // Cancel and CloseCommand both come here: RequestClose is raised first, then Close
            // raises RequestViewClose.
            if (RequestClose != null)
                RequestClose(this, EventArgs.Empty);

            this.Close();
        }

        public event EventHandler RequestViewClose;

        public void Close()
        {
            if (RequestViewClose != null)
                RequestViewClose(this, EventArgs.Empty);
        }

        public delegate void ButtonGroupsUpdatedEventHandler(List<ButtonGroupViewModel> buttonGroups);

        public event ButtonGroupsUpdatedEventHandler ButtonGroupsUpdated;

        public virtual void Activate()
        {

        }

        public virtual List<ButtonGroupViewModel> GetButtonGroups()
        {
            // Null means no buttons. TabViewModel accepts null and skips its read-only pass.
            return null;
        }

        public void UpdateButtonGroups()
        {
            // With no subscribers the null-conditional call skips the whole invocation, so
            // GetButtonGroups is not even called.
            ButtonGroupsUpdated?.Invoke(GetButtonGroups());
        }

    }
}
