/*
 * Dialog view model that lists selectable curves as product and curve name pairs. One constructor
 * takes already-mapped simulation results, and the other walks a nested dictionary and turns its
 * short curve keys into display names. A double-click closes the dialog with an Ok result, which
 * the caller reads through IDialogResultProvider.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using TTM.Base.Commands;
using TTM.Base.Dialogs;
using TTM.Base.ViewModels;
using TTM_Viewer.DTOs;
using TTM_Viewer.ExcelImport;

namespace TTM_Viewer.Views
{
    public class CurveSelectionViewModel : WorkspaceViewModel, IDialogResultProvider
    {

        #region Constructors

        public CurveSelectionViewModel(List<SimulationResultDTO> simulationResults)
        {
            var curveList = new ObservableCollection<CurveViewModel>();

            foreach (var simulationResult in simulationResults)
            {
                // Channel stays unset; only the product and the curve name are copied.
                curveList.Add(new CurveViewModel
                {
                    Product = simulationResult.Product,
                    Value = simulationResult.Name
                });
            }

            Curves = curveList;
            SelectedCurves = new List<CurveViewModel>();
        }

        /// <summary>
        /// Dictionary Type Constructor
        /// </summary>
        /// <param name="dictionary"></param>
        public CurveSelectionViewModel(Dictionary<string, object> dictionary)
        {
            var curveList = new ObservableCollection<CurveViewModel>();
            var curvesDictionary = new SimulationCurvesDictionary();

            foreach (var mosfetKeyValuePair in dictionary)
            {
                string mosfetName = mosfetKeyValuePair.Key;
                // Outer values that are not a Dictionary<string, object> become null here and are
                // skipped without adding any entry.
                var productCurves = mosfetKeyValuePair.Value as Dictionary<string, object>;

                if (productCurves != null)
                    foreach (var curveKeyValuePair in productCurves)
                    {

                        string curveKey = curveKeyValuePair.Key;
                        // The indexer throws KeyNotFoundException for a curve key missing from the
                        // table, so a single unknown key stops the whole list from being built;
                        // for example, the key "Pow" becomes "Power".
                        string curveAlias = curvesDictionary.CurvesDictionary[curveKey];

                        curveList.Add(new CurveViewModel
                        {
                            Product = mosfetName,
                            Value = curveAlias
                        });
                    }
            }

            Curves = curveList;
            SelectedCurves = new List<CurveViewModel>();
        }
        #endregion

        #region Properties

        private ObservableCollection<CurveViewModel> curves;

        public ObservableCollection<CurveViewModel> Curves
        {
            get => curves;
            set
            {
                curves = value;
                OnPropertyChanged(nameof(Curves));
            }
        }

        /// <summary>
        /// Starts empty in both constructors and is not filled anywhere in this class.
        /// </summary>
        public List<CurveViewModel> SelectedCurves { get; set; }

        #endregion



        #region Commands

        private RelayCommand _mouseDblClick;
        public ICommand MouseDblClick => _mouseDblClick ?? (_mouseDblClick = new RelayCommand(param => MouseDoubleClick()));

        public void MouseDoubleClick()
        {
            // The result is set before Close so that it already reads Ok once the dialog has
            // closed.
            DialogResult = DialogResultEnum.Ok;
            Close();
        }

        /// <summary>
        /// Keeps the enum's default value until a double-click sets it to Ok.
        /// </summary>
        public DialogResultEnum DialogResult { get; private set; }
        #endregion
    }
}
