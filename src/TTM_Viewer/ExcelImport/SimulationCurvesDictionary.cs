/*
 * Holds a fixed table that turns short curve keys from imported data into display names.
 */
using System.Collections.Generic;

namespace TTM_Viewer.ExcelImport
{
    public class SimulationCurvesDictionary
    {
        public SimulationCurvesDictionary()
        {
            // Keys must match exactly, including the trailing space in "IT ", and an indexer
            // lookup with any other key throws KeyNotFoundException.
            CurvesDictionary = new Dictionary<string, string>
            {
                { "Chi", "Chip Temperature" },
                { "IT ", "IT Curve" },
                { "ZTH", "ZTH Curve" },
                { "Dro", "Drop Voltage" },
                { "Rds", "Rdson" },
                { "Pow", "Power" }
            };
        }
        public Dictionary<string, string> CurvesDictionary { get; set; }
    }
}
