/*
 * Writes a temp folder with a parameter file for detail 144 and a template file, then runs
 * definitions through DefinitionRunner and checks the printed lines. The first test chains
 * Parameter Mapper into TeklaToIdea and IdeaToTekla, feeding the IDEA keys and values back to
 * recover the original attributes, and uses Template Mapper to split member ids by detail. The
 * other two tests expect warnings for a missing mapping file and for a template name that the file
 * lacks.
 */
using System;
using System.IO;
using Host;
using Xunit;

namespace Tests
{
    /// <summary>Job 31: Parameter Mapper, TeklaToIdea, IdeaToTekla and Template Mapper on mapping files made here.</summary>
    public class TeklaTests
    {
        private static string BaseDirectory => AppDomain.CurrentDomain.BaseDirectory;

        private static string MakeFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), $"tekla-{Guid.NewGuid():N}");
            Directory.CreateDirectory(Path.Combine(folder, "parameters"));
            // Maps attribute names to parameter names; the file name matches the detail "144" set
            // in the definition.
            File.WriteAllText(Path.Combine(folder, "parameters", "144.json"), "{\"PLATE_T\": \"PlateThickness\", \"BOLT_D\": \"BoltDiameter\"}");
            // EndPlate lists detail 144 for COLUMN and BEAM parts and detail 1002 for STIFFENER.
            File.WriteAllText(Path.Combine(folder, "templates.json"),
                "{\"EndPlate\": [{\"Detail\": \"144\", \"Parts\": [\"COLUMN\", \"BEAM\"]}, {\"Detail\": \"1002\", \"Parts\": [\"STIFFENER\"]}]}");
            return folder;
        }

        /// <summary>
        /// Member Group and Member Ids both have four entries, so the groups line up with ids 11 to
        /// 14.
        /// </summary>
        private static string TemplateMapper(string mappingFile, string groups) =>
            $"t = Template Mapper\nt.Mapping File path = \"{mappingFile}\"\nt.Template Name = \"EndPlate\"\n"
            + $"t.Member Group = {groups}\nt.Member Ids = [11, 12, 13, 14]\n";

        [Fact]
        public void AttributesGoToParametersAndBackAndTemplateMembersToDetails()
        {
            string folder = MakeFolder();
            try
            {
                // Atts holds name=value pairs separated by ";".
                string definition =
                    $"p = Parameter Mapper\np.WorkingDirectory = \"{Path.Combine(folder, "parameters")}\"\n"
                    + "to = TeklaToIdea\nto.Parameter Mapper <- p.ParameterMapper\nto.Tekla Detail = \"144\"\nto.Atts = \"PLATE_T=20;BOLT_D=16\"\n"
                    + "back = IdeaToTekla\nback.Parameter Mapper <- p.ParameterMapper\nback.Detail = \"144\"\n"
                    + "back.IDEA Keys <- to.Idea Key\nback.IDEA Values <- to.Idea Value\n"
                    + TemplateMapper(Path.Combine(folder, "templates.json"), "[\"BEAM\", \"COLUMN\", \"STIFFENER\", \"BEAM\"]");
                string output = DefinitionRunner.Run(definition, BaseDirectory);

                Assert.Contains("Idea Key {0}[0]: PlateThickness", output);
                Assert.Contains("Idea Key {0}[1]: BoltDiameter", output);
                Assert.Contains("Tekla Key {0}[0]: PLATE_T", output);
                Assert.Contains("Tekla Value {0}[0]: 20", output);
                Assert.Contains("Tekla Key {0}[1]: BOLT_D", output);
                Assert.Contains("Tekla Value {0}[1]: 16", output);

                Assert.Contains("Details {0}[0]: 144", output);
                Assert.Contains("Details {0}[1]: 1002", output);
                // With groups BEAM, COLUMN, STIFFENER, BEAM on ids 11 to 14, detail 144 gets 12
                // (COLUMN), then 11 and 14 (BEAM), following its Parts order, and detail 1002 gets
                // 13.
                Assert.Contains("Member Ids {0;0}[0]: 12", output);
                Assert.Contains("Member Ids {0;0}[1]: 11", output);
                Assert.Contains("Member Ids {0;0}[2]: 14", output);
                Assert.Contains("Member Ids {0;1}[0]: 13", output);
            }
            finally
            {
                // Recursive delete removes the parameters subfolder and both JSON files, even
                // after a failed assert.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void MissingMappingFileShowsWarning()
        {
            string missing = Path.Combine(Path.GetTempPath(), $"missing-{Guid.NewGuid():N}.json");
            string output = DefinitionRunner.Run(TemplateMapper(missing, "[\"BEAM\", \"COLUMN\", \"BEAM\", \"BEAM\"]"), BaseDirectory);
            Assert.Contains("Warning: Mapping file not found at: " + missing, output);
            // When the file is missing, Details comes out empty.
            Assert.Contains("Details: (no data)", output);
        }

        [Fact]
        public void TemplateMissingFromMappingFileShowsWarning()
        {
            string folder = MakeFolder();
            try
            {
                // The file exists, so swapping in FinPlate, a name it does not contain, makes the
                // failure come from the mapping step.
                string definition = TemplateMapper(Path.Combine(folder, "templates.json"), "[\"BEAM\", \"COLUMN\", \"BEAM\", \"BEAM\"]").Replace("\"EndPlate\"", "\"FinPlate\"");
                string output = DefinitionRunner.Run(definition, BaseDirectory);
                Assert.Contains("Warning: Error during mapping: ", output);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
