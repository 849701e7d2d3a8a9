/*
 * Tests a workspace view model through a small subclass that records the import flag passed to
 * each save, can make saving and loading throw a chosen exception, and signals when the update
 * step runs. The tests run the save-and-close, save and refresh commands and check what reaches
 * the close event, the caller and Update.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TTM.Base.ViewModels;
using Xunit;

namespace TTM_Viewer.Tests
{
    public class WorkspaceTests
    {
        private class Workspace : WorkspaceViewModel
        {
            /// <summary>
            /// When set, both Save and LoadData throw it before doing any work.
            /// </summary>
            public Exception Failure;
            public Exception ErrorSeenByUpdate;
            public readonly List<bool> SaveModes = new List<bool>();
            /// <summary>
            /// Set by Update so the refresh test can wait for work that finishes on another thread.
            /// </summary>
            public readonly ManualResetEventSlim Updated = new ManualResetEventSlim();

            public override bool Save(bool bIsImportMode, bool createNewTransaction)
            {
                SaveModes.Add(bIsImportMode);
                if (Failure != null) throw Failure;
                return base.Save(bIsImportMode, createNewTransaction);
            }

            public override void LoadData(bool isInitialLoad, DoWorkEventArgs doWorkArgs)
            {
                if (Failure != null) throw Failure;
            }

            public override void Update(RunWorkerCompletedEventArgs completedArgs)
            {
                ErrorSeenByUpdate = completedArgs.Error;
                Updated.Set();
            }
        }

        [Fact]
        public void SaveAndCloseSavesOutsideImportModeAndClosesTheView()
        {
            var workspace = new Workspace();
            var closed = false;
            workspace.RequestViewClose += (s, e) => closed = true;

            workspace.SaveAndCloseCommand.Execute(null);

            Assert.Equal(new[] { false }, workspace.SaveModes);
            Assert.True(closed);
        }

        [Fact]
        public void FailingSaveCommandReportsItsException()
        {
            var workspace = new Workspace { Failure = new IOException("disk full") };

            Assert.Throws<IOException>(() => workspace.SaveCommand.Execute(null));
        }

        [Fact]
        public void BackgroundRefreshHandsTheLoadErrorToUpdate()
        {
            var workspace = new Workspace { Failure = new IOException("file locked") };

            // The command runs off the test thread. Update may be called later, so the wait on
            // Updated below is bounded to ten seconds.
            Task.Run(() => workspace.RefreshCommand.Execute(null)).Wait();

            Assert.True(workspace.Updated.Wait(10000));
            Assert.Same(workspace.Failure, workspace.ErrorSeenByUpdate);
        }
    }
}
