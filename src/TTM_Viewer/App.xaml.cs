/*
 * Runs the stand-alone viewer at startup. It configures log4net, forces the en-US culture, takes a
 * file path from the command line, imports that file, asks the user to pick charts, and then shows
 * a maximized modal main window. The application shuts down when there is no file argument, when
 * the import fails, when chart selection is not confirmed with OK, or when the main window closes.
 */
using System;
using System.Windows;
using log4net;
using log4net.Config;
using System.Reflection;
using System.Threading;
using System.Globalization;
using TTM.Base.Dialogs;
using TTM_Viewer.ExcelImport;
using TTM_Viewer.Views;

namespace TTM_Viewer
{
    public partial class App
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            XmlConfigurator.Configure();
            Log.Info("starting application");
            // With en-US set for the current thread, number and date formatting is the same on
            // every machine.
            var culture = CultureInfo.GetCultureInfo("en-US");
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;

            var args = Environment.GetCommandLineArgs();
            // args[0] is the executable path, so a length of 1 means no file was passed.
            if (args.Length == 1)
            {
                MessageBox.Show("This is a plugin of EasyApe Viewer and does not have a GUI on its own.\r\nPlease use the EasyApe Viewer to view .ttmp files.", "Please use Easy APE Viewer!");
                Current.Shutdown();
                return;
            }

            var fileName = args[1];

            var importer = new TTMImportService();
            TTMImportContainer data;
            try
            {
                data = importer.Import(fileName);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"File could not be imported: {ex.Message}");
                Current.Shutdown();
                return;
            }

            // The view model's constructor already opens its own chart-selection dialog when the
            // import has results, before the selection below.
            var viewModel = new MainWindowViewModel(data, importer);

            if (data != null)
            {

                var vm = new CurveSelectionViewModel(data.Results);
                var result = DialogUtility.Instance.Show(vm, "Select charts", null, DialogSizeEnum.Medium, DialogButtonsEnum.OKCancel);
                // Any result other than Ok ends the app. Closing an OKCancel dialog without
                // choosing defaults to Cancel.
                if (result != DialogResultEnum.Ok)
                {
                    Current.Shutdown();
                    return;
                }

                viewModel.AddNewCharts(vm.SelectedCurves);
            }


            var view = new MainWindow
            {
                DataContext = viewModel,
                WindowStartupLocation = WindowStartupLocation.CenterScreen,
                WindowState = WindowState.Maximized
            };
            // ShowDialog blocks until the main window closes, and the app then shuts down.
            view.ShowDialog();
            view.Activate();




            Current.Shutdown();

        }
    }
}
