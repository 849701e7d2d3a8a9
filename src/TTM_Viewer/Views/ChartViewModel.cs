/*
 * View model for one chart panel. The constructor stores the curve it was created for, along with
 * product, channel, column and scenario labels, but it starts with no series, because plotted
 * lines come only from AddSeries. SetMaxTime pushes a time limit into the series present at that
 * moment. RemoveCommand takes the panel out of the parent window's ChartViewModels collection.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using TTM.Base.Commands;
using TTM.Base.ViewModels;
using TTM_Viewer.Behaviours;
using TTM_Viewer.DTOs;

namespace TTM_Viewer.Views
{
    /// <summary>
    /// ChartViewModel which displays curve data in a chart.
    /// </summary>
    public class ChartViewModel : ViewModelBase
    {
        #region constructors

        /// <summary>
        /// Constructor which instantiates a ChartViewModel instance based on
        /// the given curve data.
        /// </summary>
        /// <param name="curve"></param>
        public ChartViewModel(MainWindowViewModel parentViewModel, ObservableCollection<ItCurveValueDTO> curve,
            string productName, string channelNumber, string columnName, string scenarioName)
        {
            this.parentViewModel = parentViewModel;
            ProductName = productName;
            ChannelNumber = channelNumber;
            ColumnName = columnName;
            loadProfileChartDataList = curve;
            // Created empty here so that AddSeries and SetMaxTime can use SeriesSource right away
            // without a null check.
            seriesSource = new ObservableCollection<SeriesViewModel>();
            ScenarioName = scenarioName;
        }
        #endregion

        private string _scenarioName;

        public string ScenarioName
        {
            get => _scenarioName;

            private set
            {
                _scenarioName = value;
                OnPropertyChanged(nameof(ScenarioName));
            }
        }
        #region Datafields
        private ObservableCollection<SeriesViewModel> seriesSource;

        public ObservableCollection<SeriesViewModel> SeriesSource
        {
            get => seriesSource;
            set
            {
                seriesSource = value;
                OnPropertyChanged("SeriesSource");
            }
        }

        /// <summary>
        /// Only series already in SeriesSource receive the value; series added later keep their own
        /// MaxTime until this is called again.
        /// </summary>
        public void SetMaxTime(double maxTime)
        {
            foreach (var item in SeriesSource)
            {
                item.MaxTime = maxTime;
            }
        }

        #region LoadProfileChartData

        private ObservableCollection<ItCurveValueDTO> loadProfileChartDataList;

        public ObservableCollection<ItCurveValueDTO> LoadProfileChartDataList
        {
            get => loadProfileChartDataList;

            set
            {
                loadProfileChartDataList = value;
                OnPropertyChanged("LoadProfileChartDataList");
            }
        }
        /// <summary>
        /// XPath and YPath name properties of ItCurveValueDTO that are read for each point, so
        /// renaming AbsoluteMilliSeconds or Ampere on the DTO breaks the plot without a compile
        /// error.
        /// </summary>
        public void AddSeries(ObservableCollection<ItCurveValueDTO> input, string title)
        {
            SeriesSource.Add(new SeriesViewModel
            {
                Source = input,
                Type = SeriesTypeEnum.ScatterLineSeries,
                XPath = "AbsoluteMilliSeconds",
                YPath = "Ampere",
                Title = title
            });
        }

        /// <summary>
        /// Null when the list is null or empty, because Max on an empty sequence would throw;
        /// otherwise it is the largest Ampere, for example 2.5 for the values 1.0, 2.5 and 0.4.
        /// </summary>
        public double? MaxAmpere => LoadProfileChartDataList != null && LoadProfileChartDataList.Any() ? LoadProfileChartDataList.Max(x => x.Ampere) : (double?)null;

        #region Commands

        public string ProductName { get; set; }
        public string ChannelNumber { get; set; }
        public string ColumnName { get; set; }

        private RelayCommand removeCommand;
        private readonly MainWindowViewModel parentViewModel;

        /// <summary>
        /// The command is created on first access and reused afterwards.
        /// </summary>
        public ICommand RemoveCommand => removeCommand ?? (removeCommand = new RelayCommand(param => RemoveItem()));

        private void RemoveItem()
        {
            // Uses the parent given to the constructor, so a null parent makes this throw when the
            // command runs.
            parentViewModel.ChartViewModels.Remove(this);
        }
        #endregion
        #endregion
        #endregion
    }
}
