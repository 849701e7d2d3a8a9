/*
 * Chooses an ITTMImporter from a file name's extension. GetImporter sends ".ttm" to the
 * Infragistics Excel importer and ".ttmp" to the protobuf importer, and GetImporterInverted swaps
 * those two.
 */
using System;
using System.IO;

namespace TTM_Viewer.ExcelImport
{
    public static class TTMImporterFactory
    {
        public static ITTMImporter GetImporter(string filename)
        {
            FileInfo fileInfo = new FileInfo(filename);
            // Extension includes the leading dot and the match is case-sensitive. So "data.ttmp"
            // gives a ProtobufImporter, while "DATA.TTMP" falls to the default case and throws
            // NotSupportedException.
            switch (fileInfo.Extension)
            {
                case ".ttm":
                    return new ExcelImportInfragistics();
                case ".ttmp":
                    return new ProtobufImporter();
                default:
                    throw new NotSupportedException("No importer found for " + fileInfo.Extension + " files!");
            }
        }

        public static ITTMImporter GetImporterInverted(string filename)
        {
            FileInfo fileInfo = new FileInfo(filename);
            // Uses the same cases as GetImporter with the targets exchanged, so "data.ttm" yields
            // a ProtobufImporter here.
            switch (fileInfo.Extension)
            {
                case ".ttm":
                    return new ProtobufImporter();
                case ".ttmp":
                    return new ExcelImportInfragistics();
                default:
                    throw new NotSupportedException("No importer found for " + fileInfo.Extension + " files!");
            }
        }
    }
}
