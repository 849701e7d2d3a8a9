/*
 * Host plugin that opens .ttm and .ttmp files. It accepts files by extension, imports the file
 * into a new MainWindowViewModel, exposes that view model's Add Chart command as a host button,
 * and supplies the resource dictionary for its views.
 */
using DALRITRO.BRIRARA.EasyAPE.Plugins;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using TTM_Viewer.ExcelImport;

namespace TTM_Viewer
{
    public class TTMViewerPlugin : IFileHandlerPlugin
    {
        private ICommand _addChartCommand;

        public bool CanHandleFileType(string filename)
        {
            // The extension is the text after the last dot, compared case-sensitively, so "a.TTM"
            // is refused. A name without a dot is compared whole.
            var ext = filename.Split('.').Last();
            return ext == "ttm" || ext == "ttmp";
        }

        public PluginBundle HandleFile(string path)
        {
            var importer = new TTMImportService();
            // Import exceptions are not caught here, so they reach the caller. Creating the view
            // model also opens the chart-selection dialog when the file has results.
            var viewModel = new MainWindowViewModel(importer.Import(path), importer);
            _addChartCommand = viewModel.AddChartCommand;
            return new PluginBundle()
            {
                ViewModel = viewModel,
                ButtonCommands = new List<CommandModel>
                {
                    new CommandModel("_Add Chart", "Add Chart", _addChartCommand)
                }
            };
        }

        public ResourceDictionary GetResourceDictionary()
        {
            // A relative pack URI points to the dictionary inside the TTM-Viewer assembly.
            return new ResourceDictionary
            {
                Source = new Uri("/TTM-Viewer;component/TTM-ViewerDictionary.xaml", UriKind.Relative)
            };
        }


    }
}
