/*
 * Main view model of the viewer. It holds the imported results and scenario name, and builds one
 * chart per curve the user selects. Construction, the Add Chart command and a successful file open
 * all go through the same chart-selection dialog, and only an Ok result adds charts. AddNewCharts
 * appends to the existing charts and gives every chart the same time range. OpenFile clears all
 * charts before it re-imports.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Input;
using TTM.Base.ViewModels;
using TTM.Base.Commands;
using TTM.Base.Dialogs;
using TTM_Viewer.DTOs;
using TTM_Viewer.ExcelImport;
using TTM_Viewer.Views;

namespace TTM_Viewer
{
    public class MainWindowViewModel : WorkspaceViewModel
    {
        private RelayCommand _openCommand;
        private RelayCommand _addChartCommand;
        private ObservableCollection<ChartViewModel> _chartViewModels;
        private readonly ITTMImportService _importService;
        /// <summary>
        /// Only the first three characters of a curve's Value are used as the parameter key inside
        /// a product's dictionary.
        /// </summary>
        private const int SimulationParameterSubstringLength = 3;
        /// <summary>
        /// As AddNewCharts reads it, each product name maps to a dictionary of parameter key to a
        /// list of SimulationResultDTO, and the "Time" key holds the shared x-axis
        /// SimulationResultDTO.
        /// </summary>
        private Dictionary<string, object> _products;
        private string _scenarioName;

        public MainWindowViewModel(TTMImportContainer container, ITTMImportService importService)
        {
            _importService = importService;
            // A null container leaves _products null, and OpenChartDialog then does nothing.
            _products = container?.Results;
            _scenarioName = container?.ScenarioName;
            _chartViewModels = new ObservableCollection<ChartViewModel>();
            OpenChartDialog();
        }

        private void ResetApplication()
        {
            ChartViewModels = new ObservableCollection<ChartViewModel>();
        }

        public ObservableCollection<ChartViewModel> ChartViewModels
        {
            get => _chartViewModels;
            set
            {
                _chartViewModels = value;
                OnPropertyChanged(nameof(ChartViewModels));
            }
        }

        public ICommand OpenCommand => _openCommand ?? (_openCommand = new RelayCommand(
            param => OpenFile()));

        public ICommand AddChartCommand => _addChartCommand ?? (_addChartCommand = new RelayCommand(
            param => OpenChartDialog()));

        private void OpenFile()
        {
            var fileDialog = new OpenFileDialog { Filter = "TTM Files (*.ttm)|*.ttm|All files(*.*)|*.*" };
            var inputFileSelected = fileDialog.ShowDialog();
            if (inputFileSelected != true)
            {
                return;
            }

            // The charts are cleared before the import, so they stay empty even if the import
            // fails.
            ResetApplication();
            Import(fileDialog.FileName);
            OnPropertyChanged(nameof(ChartViewModels));
        }

        private void OpenChartDialog()
        {
            // No data is loaded yet, so there is nothing to select from.
            if (_products == null)
                return;

            var curveSelectionViewModel = new CurveSelectionViewModel(_products);
            var result = DialogUtility.Instance.Show(curveSelectionViewModel, "Select charts", null, DialogSizeEnum.Medium, DialogButtonsEnum.OKCancel);
            if (result != DialogResultEnum.Ok)
            {
                return;
            }

            AddNewCharts(curveSelectionViewModel.SelectedCurves);

        }

        public void AddNewCharts(List<CurveViewModel> curveViewModels)
        {


            // Existing charts are copied so that new charts are appended, and the bound collection
            // is replaced once at the end.
            var chartViewModels = new List<ChartViewModel>(ChartViewModels);

            // Dividing by 1.1 mirrors the 10% margin applied at the end; for example, a stored
            // 1100 gives back 1000. With no charts, it starts at 0.
            var maxMilliSeconds = chartViewModels.Any() ? chartViewModels.Select(x => x.SeriesSource).Select(x => x.Max(y => y.MaxTime / 1.1)).Max() : 0.0;

            foreach (var selectedCurve in curveViewModels)
            {

                var product = selectedCurve.Product;
                // Value must have at least three characters, because Substring outside the
                // string's length throws ArgumentOutOfRangeException, which the catch below does
                // not handle. For example, "T01x" gives "T01".
                var simulationParameter = selectedCurve.Value.Substring(0, SimulationParameterSubstringLength);

                try
                {
                    // A missing product, parameter or "Time" key throws KeyNotFoundException,
                    // which the catch below handles. A value of another type becomes null through
                    // as.
                    var productDictionary = _products[product] as Dictionary<string, object>;
                    var xAxisList = _products["Time"] as SimulationResultDTO;
                    var simulationResultDtos = productDictionary[simulationParameter] as List<SimulationResultDTO>;
                    if (simulationResultDtos != null)
                    {

                        // The chart's product, title and axis label come from the first result in
                        // the list. Each result in the list becomes one series.
                        var newChartViewModel = new ChartViewModel(this, new ObservableCollection<ItCurveValueDTO>(), simulationResultDtos[0].Product, simulationResultDtos[0].Name, simulationResultDtos[0].BasicName + " " + simulationResultDtos[0].Unit, _scenarioName);
                        var index = 0;
                        foreach (var monitoringCurve in simulationResultDtos)
                        {
                            var seriesToAdd = new ObservableCollection<ItCurveValueDTO>();
                            // Point i pairs the curve's value at i with the time value at i, so
                            // each curve needs at least as many values as the time axis.
                            for (int i = 0; i < xAxisList.Values.Count; i++)
                            {

                                // The series stops at the first value above 800. For example, the
                                // values 10, 900 and 20 keep only the first point.
                                if (monitoringCurve.Values[i] > 800) // because of strange simulation values
                                {
                                    break;
                                }

                                seriesToAdd.Add(new ItCurveValueDTO(monitoringCurve.Values[i], xAxisList.Values[i], i));
                            }

                            // The label is "monitoring/drv", or just the monitoring node name when
                            // DrvNodeName is empty.
                            var separator = simulationResultDtos[index].DrvNodeName == "" ? "" : "/";
                            newChartViewModel.AddSeries(seriesToAdd, simulationResultDtos[index].MonitoringNodeName + separator + simulationResultDtos[index].DrvNodeName);
                            // Only the last point is checked, since the points follow the time
                            // axis order. An empty series leaves the maximum unchanged.
                            maxMilliSeconds = seriesToAdd.Any() && seriesToAdd.Last().AbsoluteMilliSeconds > maxMilliSeconds ? seriesToAdd.Last().AbsoluteMilliSeconds : maxMilliSeconds;

                            index++;
                        }
                        chartViewModels.Add(newChartViewModel);
                    }
                }
                catch (KeyNotFoundException)
                {
                    // A missing key is reported, and the remaining curves are still processed.
                    MessageBox.Show($"Key not found: {simulationParameter}");
                }

            }

            // get the new maximum time value and assign it to all charts for slider range
            foreach (var chart in chartViewModels)
            {
                // For example, a largest time of 1000 ms gives every chart a range of 1100.
                chart.SetMaxTime(maxMilliSeconds * 1.1);
            }

            // Assigning a new collection goes through the setter, which raises change notification
            // for the binding.
            ChartViewModels = new ObservableCollection<ChartViewModel>(chartViewModels);
        }

        void Import(string filePath)
        {
            TTMImportContainer importedData;
            try
            {
                importedData = _importService.Import(filePath);
            }
            catch (Exception ex)
            {
                MessageBox.Show($"File could not be imported: {ex.Message}");
                return;
            }

            // The new file's data replaces the old, so later Add Chart selections use it.
            _products = importedData.Results;
            _scenarioName = importedData.ScenarioName;

            // Only a non-empty import opens the selection dialog.
            if (_products.Keys.Count > 0)
            {
                OpenChartDialog();
            }
            else
            {
                MessageBox.Show("File contains no elements");                
            }

        }
    }
}
