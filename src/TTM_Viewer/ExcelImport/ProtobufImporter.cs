/*
 * Reads a protobuf-encoded SimulationResultOverview from a file and maps it into the DTO form the
 * viewer works with.
 */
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
            return Deserialize(filePath).Map();
        }

        private SimulationResultOverview Deserialize(string path)
        {
            // The file is opened read-only, and the stream is disposed after deserialization even
            // if deserialization throws.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                return Serializer.Deserialize<SimulationResultOverview>(stream);
            }
        }
    }
}
