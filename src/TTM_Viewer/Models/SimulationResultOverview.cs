/*
 * Top-level protobuf model grouping a scenario name with its SimulationResult entries;
 * ProtobufImporter deserializes files into this type.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace TTM_Viewer.Models
{
    [ProtoContract]
    [Serializable]
    public class SimulationResultOverview
    {
        public SimulationResultOverview() { }

        public SimulationResultOverview(string scenarioName, List<SimulationResult> simulationResults)
        {
            ScenarioName = scenarioName;
            SimulationResults = simulationResults;
        }

        /// <summary>
        /// Tags 1 and 2 fix these fields' positions in stored files.
        /// </summary>
        [ProtoMember(1)]
        public string ScenarioName { get; }
        [ProtoMember(2)]
        public List<SimulationResult> SimulationResults { get; }
    }
}
