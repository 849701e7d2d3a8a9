using TTM_Viewer.DTOs;
using ProtoBuf;
using System.IO;
using TTM_Viewer.Models;
using TTM_Viewer.Extensions;

namespace TTM_Viewer.ExcelImport
{
    public class ProtobufImporter : ITTMImporter
    {
        public SimulationResultOverviewDTO Import(string filePath)
        {
            SimulationResultOverview overview = Deserialize(filePath);
            return overview.Map();
        }

        private SimulationResultOverview Deserialize(string path)
        {
            SimulationResultOverview overview;
            // FileMode.Open throws if the file is missing, and the stream is closed before mapping
            // begins.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                overview = Serializer.Deserialize<SimulationResultOverview>(stream);
            }

            return overview;
        }
    }
}
