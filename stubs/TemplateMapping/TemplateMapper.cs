// Stand-in for the Tekla template-mapping library: assigns a connection template's members to Tekla details.
using Newtonsoft.Json;

namespace TemplateMapping
{
    /// <summary>
    /// Reads a mapping file: a JSON object of template name to its details, each detail naming the
    /// member groups (part identifiers) it takes, e.g.
    /// {"EndPlate": [{"Detail": "144", "Parts": ["COLUMN", "BEAM"]}]}.
    /// </summary>
    public class TemplateMapper
    {
        private readonly Dictionary<string, List<DetailMapping>> templates;

        public TemplateMapper(string mappingFile)
        {
            templates = JsonConvert.DeserializeObject<Dictionary<string, List<DetailMapping>>>(File.ReadAllText(mappingFile));
        }

        /// <summary>
        /// Returns the template's details and, for each, the ids of the members whose identifier is
        /// one of the detail's parts (in the order of its parts, then of the members).
        /// </summary>
        public (List<string>, List<List<int>>) MapDetails(string templateName, List<int> memberIds, List<string> partIdentifiers)
        {
            if (!templates.TryGetValue(templateName, out var details))
                throw new KeyNotFoundException("Template " + templateName + " is not in the mapping file.");
            if (memberIds.Count != partIdentifiers.Count)
                throw new ArgumentException("Each member id needs one member group identifier.");

            var groups = details.ConvertAll(d => d.Parts.SelectMany(part => memberIds.Where((id, i) => partIdentifiers[i] == part)).ToList());
            return (details.ConvertAll(d => d.Detail), groups);
        }

        private class DetailMapping
        {
            public string Detail { get; set; }
            public List<string> Parts { get; set; } = new List<string>();
        }
    }
}
