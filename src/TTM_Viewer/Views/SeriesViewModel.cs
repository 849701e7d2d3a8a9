/*
 * Bindable description of one chart series: the data to plot, which item properties supply X and
 * Y, and its title, chart type and time limit. Every setter raises PropertyChanged through the
 * PropertyChangedNotifier base class.
 */
using System.Collections;
using System.ComponentModel;
using TTM_Viewer.Behaviours;

namespace TTM_Viewer.Views
{
    public class SeriesViewModel : PropertyChangedNotifier
    {
        #region Datafields

        private SeriesTypeEnum type;
        private IEnumerable source;
        private string xPath;
        private string yPath;
        private string title;
        private double maxTime;
        #endregion

        #region Properties

        /// <summary>
        /// The names passed to OnPropertyChanged are literals and must match the property names, or
        /// bindings will not refresh.
        /// </summary>
        public SeriesTypeEnum Type { get => type; set { type = value; OnPropertyChanged("Type"); } }
        /// <summary>
        /// Source is untyped, so any enumerable is accepted; XPath and YPath must name properties
        /// of its items.
        /// </summary>
        public IEnumerable Source { get => source; set { source = value; OnPropertyChanged("Source"); } }
        public string XPath { get => xPath; set { xPath = value; OnPropertyChanged("XPath"); } }
        public string YPath { get => yPath; set { yPath = value; OnPropertyChanged("YPath"); } }
        public string Title { get => title; set { title = value; OnPropertyChanged("Title"); } }
        /// <summary>
        /// Setters raise the event even when the new value equals the old one.
        /// </summary>
        public double MaxTime { get => maxTime; set { maxTime = value; OnPropertyChanged("MaxTime"); } }
        #endregion

    }

    #region helpers

    public class PropertyChangedNotifier : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            // With no subscribers, PropertyChanged is null and the null-conditional call does
            // nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
    #endregion
}
