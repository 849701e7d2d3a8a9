/*
 * Carries one named series of double values with its unit, product, monitoring channel and node
 * details. The constructor fills the basic fields and always leaves a non-null Values list.
 * extractCompoundProperties can later overwrite BasicName, the node names, the node numbers and
 * Unit from one semicolon-separated string.
 */
using System;
using System.Collections.Generic;

namespace TTM_Viewer.DTOs
{
    public class SimulationResultDTO
    {
        public SimulationResultDTO(string name, string unit, string product = null, string channel = null, List<double> values = null)
        {
            Product = product;
            MonitoringChannel = channel;
            Name = name;
            Unit = unit;
            // A null argument yields a fresh empty list, so callers can Add without checking.
            Values = values ?? new List<double>();
        }

        public string Name { get; set; }
        public string Unit { get; set; }
        public string Product { get; set; }
        public string MonitoringChannel { get; set; }
        public string MonitoringNodeName { get; set; }
        public string DrvNodeName { get; set; }
        public int DrvNode { get; set; }
        public int MonitoringNode { get; set; }

        public string BasicName { get; set; }

        public List<double> Values { get; set; }

        public void extractCompoundProperties(string compoundString)
        {
            // Needs at least six fields, or indexing throws IndexOutOfRangeException, and fields 3
            // and 4 must be integers for Int32.Parse. For example, "E;M1;D1;3;7;V/m" gives
            // MonitoringNode 3, DrvNode 7 and Unit "V/m".
            var singledStrings = compoundString.Split(';');
            BasicName = singledStrings[0];
            MonitoringNodeName = singledStrings[1];
            DrvNodeName = singledStrings[2];
            MonitoringNode = Int32.Parse(singledStrings[3]);
            DrvNode = Int32.Parse(singledStrings[4]);
            Unit = singledStrings[5];
        }
    }
}
