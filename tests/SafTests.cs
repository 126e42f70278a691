/*
 * Builds a small structural-model workbook in a temp file with ClosedXML, runs a text definition
 * through DefinitionRunner that wires a conversion component into an XML inspector, and checks the
 * printed output. The first test converts the workbook, reads back the mapping that the component
 * printed and feeds it in again, and requires the same inspector text. It then runs the component
 * named by the GUID and checks that section parameters are absent. The second test points at a
 * file that does not exist and expects an error line naming it.
 */
using System;
using System.IO;
using System.Linq;
using ClosedXML.Excel;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>Job 14: Convert SAF File (and its obsolete version) on a SAF workbook made here.</summary>
    public class SafTests
    {
        private static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Two steel members on three nodes, one material, one I-section.</summary>
        private static string MakeWorkbook()
        {
            // The "N" format gives 32 hex digits with no dashes, so each run writes its own file.
            string path = Path.Combine(Path.GetTempPath(), $"saf-{Guid.NewGuid():N}.xlsx");
            using (var workbook = new XLWorkbook())
            {
                Fill(workbook.AddWorksheet("StructuralMaterial"), new[] { "Name", "Type" }, new[] { "S355", "Steel" });
                Fill(workbook.AddWorksheet("StructuralCrossSection"), new[] { "Name", "Material", "Shape", "Profile" }, new[] { "CS1", "S355", "I section", "IPE200" });
                // Nodes are N1 (0,0,0), N2 (6,0,0) and N3 (6,0,4), so B1 runs 6 along X and C1
                // rises 4 along Z from N2.
                Fill(workbook.AddWorksheet("StructuralPointConnection"), new[] { "Name", "Coordinate X [m]", "Coordinate Y [m]", "Coordinate Z [m]" },
                    new object[] { "N1", 0, 0, 0 }, new object[] { "N2", 6, 0, 0 }, new object[] { "N3", 6, 0, 4 });
                // The Nodes cell joins node names with ";", and "Cross section" refers to the CS1
                // row by name.
                Fill(workbook.AddWorksheet("StructuralCurveMember"), new[] { "Name", "Type", "Cross section", "Nodes" },
                    new[] { "B1", "Beam", "CS1", "N1;N2" }, new[] { "C1", "Column", "CS1", "N2;N3" });
                workbook.SaveAs(path);
            }
            return path;
        }

        /// <summary>
        /// Each inner array is one row, with the header first; ClosedXML cells are one-based, hence
        /// the +1 on both indexes.
        /// </summary>
        private static void Fill(IXLWorksheet sheet, params object[][] rows)
        {
            for (int r = 0; r < rows.Length; r++)
                for (int c = 0; c < rows[r].Length; c++)
                    sheet.Cell(r + 1, c + 1).Value = XLCellValue.FromObject(rows[r][c]);
        }

        /// <summary>
        /// Quotes inside the mapping are escaped so that it stays one quoted value in the
        /// definition; the inspector x takes its model from s.Open Model.
        /// </summary>
        private static string Run(string component, string path, string mapping = null)
        {
            string definition = $"s = {component}\ns.Filepath = \"{path}\"\n"
                + (mapping == null ? "" : $"s.Mapping = \"{mapping.Replace("\"", "\\\"")}\"\n")
                + "x = Inspect XML (IOM)\nx.Open Model Object <- s.Open Model\n";
            return DefinitionRunner.Run(definition, BaseDirectory);
        }

        /// <summary>
        /// Trims "\r" so CRLF output matches, and returns null when no line starts with start.
        /// </summary>
        private static string Line(string output, string start) =>
            output.Split('\n').Select(l => l.TrimEnd('\r')).FirstOrDefault(l => l.TrimStart().StartsWith(start))?.Trim();

        [Fact]
        public void ConvertsWorkbookAndTakesItsMappingBack()
        {
            string path = MakeWorkbook();
            try
            {
                string output = Run("Convert SAF File (IOM)", path);
                Assert.Contains("<Name>B1</Name>", output);
                Assert.Contains("<Name>C1</Name>", output);
                Assert.Contains("IPE200", output);
                Assert.Contains("<Name>S355</Name>", output);
                // Keeps the output from the first "x = " on, so only that part is compared below.
                string xml = output.Substring(output.IndexOf("x = ", StringComparison.Ordinal));

                // If no mapping line is printed, Line returns null and Substring throws, which
                // fails the test.
                string mapping = Line(output, "Mapping {0}[0]: ").Substring("Mapping {0}[0]: ".Length);
                string again = Run("Convert SAF File (IOM)", path, mapping);
                Assert.Equal(xml, again.Substring(again.IndexOf("x = ", StringComparison.Ordinal)));

                // The obsolete version maps no sections to the library, so it has the same members
                // and section name but not the library's section dimensions.
                string obsolete = Run("AB7080BB-D074-46F5-A138-8F76092008F0", path);
                Assert.Contains("<Name>C1</Name>", obsolete);
                Assert.Contains("IPE200", obsolete);
                Assert.DoesNotContain("<ParameterDouble>", obsolete);
                // Checking the tag in the first run shows that its absence above is meaningful.
                Assert.Contains("<ParameterDouble>", xml);
            }
            finally
            {
                // Runs even when an assert throws, so the temp workbook is always removed.
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingFileShowsError()
        {
            string path = Path.Combine(Path.GetTempPath(), $"missing-{Guid.NewGuid():N}.xlsx");
            string output = Run("Convert SAF File (IOM)", path);
            Assert.Contains(path, Line(output, "Error:"));
        }
    }
}
