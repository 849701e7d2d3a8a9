/*
 * Builds .ttm workbooks with NPOI and .ttmp files with protobuf in the temp folder, imports them
 * through TTMImportService and checks the result shape. That shape is a Time entry plus, per
 * product, a dictionary keyed by the first three characters of each curve kind. WriteTtm, Header
 * and Repeat together lay out the columns, and ViewModelTests reuses ImportTwoProducts. Further
 * tests cover a comma-decimal culture, a file under the other format's extension, an unknown
 * extension, a mixed-channel header, empty product cells and a missing curve kind.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using ProtoBuf;
using TTM_Viewer.DTOs;
using TTM_Viewer.ExcelImport;
using TTM_Viewer.Models;
using Xunit;

namespace TTM_Viewer.Tests
{
    public class ImportTests
    {
        /// <summary>
        /// Each curve column header is one of these six kinds; Keys holds the first three
        /// characters of each, which AssertShape expects as the curve keys.
        /// </summary>
        internal static readonly string[] Kinds = { "Chip Temp Ch1 Ch1", "IT Curve Ch1", "ZTH Curve", "Power Ch1", "Rdson Ch1", "Drop Voltage Ch1" };
        private static readonly string[] Keys = { "Chi", "IT ", "ZTH", "Pow", "Rds", "Dro" };

        internal static string TempFile(string extension)
        {
            // A fresh Guid name per call keeps tests from sharing a file.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);
        }

        /// <summary>
        /// Writes a sheet in the layout ExcelImportInfragistics reads: column 0 is Time, column j
        /// has product[j] in row 0 (null leaves the cell empty) and header headers[j] in row 3.
        /// </summary>
        internal static string WriteTtm(string[] products, string[] headers, double fraction = 0)
        {
            var workbook = new HSSFWorkbook();
            var sheet = workbook.CreateSheet("Results");
            // Rows 0 to 3 form the header block: the scenario or product in row 0, a channel text
            // in row 1, a semicolon-separated node description in row 2 and the column header in
            // row 3. Rows 4 to 6 hold three data points.
            var rows = Enumerable.Range(0, 7).Select(i => sheet.CreateRow(i)).ToArray();
            rows[0].CreateCell(0).SetCellValue("Scenario A");
            rows[3].CreateCell(0).SetCellValue("Time [ms]");
            // Starts at 1 because column 0 is Time. products must be at least as long as headers,
            // and products[0] is never read.
            for (var j = 1; j < headers.Length; j++)
            {
                if (products[j] != null) rows[0].CreateCell(j).SetCellValue(products[j]);
                rows[1].CreateCell(j).SetCellValue("Ch1");
                // The fields after the first feed MonitoringNodeName, DrvNodeName, MonitoringNode,
                // DrvNode and Unit; column 7 gives Mon7, Drv7, 7, 8 and A, as the first test
                // checks.
                rows[2].CreateCell(j).SetCellValue($"Basic{j};Mon{j};Drv{j};{j};{j + 1};A");
                rows[3].CreateCell(j).SetCellValue(headers[j]);
            }
            for (var i = 4; i < 7; i++)
                for (var j = 0; j < headers.Length; j++)
                    rows[i].CreateCell(j).SetCellValue(j * 10 + i + fraction);

            var path = TempFile(".ttm");
            using (var stream = File.Create(path)) workbook.Write(stream);
            return path;
        }

        /// <summary>
        /// Puts the Time header first, so the kinds start at column 1.
        /// </summary>
        internal static string[] Header(params string[] kinds) => new[] { "Time [ms]" }.Concat(kinds).ToArray();

        /// <summary>
        /// A null for the Time column, then each product six times, once per curve kind:
        /// Repeat("P1", "P2") gives null, six P1 and six P2.
        /// </summary>
        internal static string[] Repeat(params string[] products) => new string[] { null }.Concat(products.SelectMany(p => Enumerable.Repeat(p, 6))).ToArray();

        internal static TTMImportContainer ImportTwoProducts()
        {
            // Twelve curve columns: six kinds for P1, then the same six for P2.
            return new TTMImportService().Import(WriteTtm(Repeat("P1", "P2"), Header(Kinds.Concat(Kinds).ToArray())));
        }

        private static void AssertShape(TTMImportContainer container)
        {
            Assert.Equal("Scenario A", container.ScenarioName);
            Assert.Equal(new[] { "P1", "P2", "Time" }, container.Results.Keys.OrderBy(k => k));
            // Time is a single SimulationResultDTO, not a per-product dictionary like the others.
            Assert.Equal(new double[] { 4, 5, 6 }, ((SimulationResultDTO)container.Results["Time"]).Values);
            foreach (var product in new[] { "P1", "P2" })
            {
                var curves = (Dictionary<string, object>)container.Results[product];
                Assert.Equal(Keys.OrderBy(k => k), curves.Keys.OrderBy(k => k));
                // Each kind holds exactly one curve, and that curve belongs to the product whose
                // entry holds it.
                Assert.All(curves.Values, c => Assert.Equal(product, ((List<SimulationResultDTO>)c).Single().Product));
            }
        }

        [Fact]
        public void TtmWorkbookIsShapedIntoTimeAndSixCurveKindsPerProduct()
        {
            var container = ImportTwoProducts();

            AssertShape(container);
            // P1 takes columns 1 to 6, so P2's chip column is 7, which gives Mon7, Drv7, 7, 8 and
            // values 74 to 76.
            var chip = ((List<SimulationResultDTO>)((Dictionary<string, object>)container.Results["P2"])["Chi"]).Single();
            Assert.Equal(("Mon7", "Drv7", 7, 8, "A"), (chip.MonitoringNodeName, chip.DrvNodeName, chip.MonitoringNode, chip.DrvNode, chip.Unit));
            Assert.Equal(new double[] { 74, 75, 76 }, chip.Values);
        }

        [Fact]
        public void TtmFractionsAreReadUnderACommaDecimalCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so the test checks that reading 4.5
            // does not depend on the current culture. The finally block restores the culture for
            // other tests.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            try
            {
                var container = new TTMImportService().Import(WriteTtm(Repeat("P1"), Header(Kinds), 0.5));

                Assert.Equal(new[] { 4.5, 5.5, 6.5 }, ((SimulationResultDTO)container.Results["Time"]).Values);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        internal static string WriteTtmp(string extension)
        {
            // Time is entry 0 and gets values 4, 5 and 6; the entry at index i gets i+4 to i+6.
            var results = new List<SimulationResult> { new SimulationResult("Time [ms]", "ms", "P1", "Ch1", "Time;-;-;0;0;ms") };
            foreach (var product in new[] { "P1", "P2" })
                results.AddRange(Kinds.Select((kind, k) => new SimulationResult(kind, "u", product, "Ch1", $"B;M{k};D{k};{k};{k};A")));
            for (var i = 0; i < results.Count; i++)
                results[i].Values.AddRange(new double[] { i + 4, i + 5, i + 6 });

            var path = TempFile(extension);
            // The file holds the model types, which the import must map to the same DTO shape a
            // workbook gives.
            using (var stream = File.Create(path)) Serializer.Serialize(stream, new SimulationResultOverview("Scenario A", results));
            return path;
        }

        [Fact]
        public void TtmpFileIsShapedLikeTheWorkbook()
        {
            AssertShape(new TTMImportService().Import(WriteTtmp(".ttmp")));
        }

        [Fact]
        public void FileTheExtensionsImporterCannotReadIsReadByTheInvertedOne()
        {
            // A .ttmp payload under a .ttm name; the test expects the import still to succeed with
            // the same shape.
            AssertShape(new TTMImportService().Import(WriteTtmp(".ttm")));
        }

        [Fact]
        public void UnknownExtensionIsRefused()
        {
            var path = TempFile(".csv");
            File.WriteAllText(path, "Time;1");

            // .csv matches neither format, so the import throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => new TTMImportService().Import(path));
        }

        [Fact]
        public void HeaderWithTwoDifferentChannelsIsDropped()
        {
            // The eighth column names two channels, Ch1 and Ch2; the test expects it dropped,
            // leaving P1 one chip curve.
            var headers = Header(Kinds.Concat(new[] { "Chip Temp Ch1 Ch2" }).ToArray());
            // Repeat gives seven entries for six kinds, and the added P1 covers the eighth column.
            var container = new TTMImportService().Import(WriteTtm(Repeat("P1").Concat(new[] { "P1" }).ToArray(), headers));

            var chip = (List<SimulationResultDTO>)((Dictionary<string, object>)container.Results["P1"])["Chi"];
            Assert.Equal("Chip Temp Ch1 Ch1", chip.Single().Name);
        }

        [Fact]
        public void EmptyProductCellCarriesThePreviousProductOver()
        {
            // Empty product cells take the last product seen, so columns 2 to 6 become P1 and
            // columns 8 to 12 become P2.
            var products = new[] { null, "P1", null, null, null, null, null, "P2", null, null, null, null, "P2" };
            var container = new TTMImportService().Import(WriteTtm(products, Header(Kinds.Concat(Kinds).ToArray())));

            Assert.Equal(new[] { "P1", "P2", "Time" }, container.Results.Keys.OrderBy(k => k));
            Assert.Equal(6, ((Dictionary<string, object>)container.Results["P1"]).Count);
        }

        [Fact]
        public void ProductMissingACurveKindFailsTheImport()
        {
            // P1 gets only five kinds, with Drop Voltage missing, so the import throws
            // InvalidOperationException.
            var path = WriteTtm(Repeat("P1").Take(6).ToArray(), Header(Kinds.Take(5).ToArray()));

            Assert.Throws<InvalidOperationException>(() => new TTMImportService().Import(path));
        }
    }
}
