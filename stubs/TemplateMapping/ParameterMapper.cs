// Stand-in for the Tekla template-mapping library: maps a Tekla detail's macro attributes to connection-template parameters and back.
using System.Globalization;
using Newtonsoft.Json;

namespace TemplateMapping
{
    /// <summary>
    /// Holds the parameter mappings of a working directory: one JSON file per Tekla detail, named
    /// "&lt;detail&gt;.json", holding an object of Tekla attribute name to template parameter key,
    /// e.g. {"PLATE_T": "PlateThickness", "BOLT_D": "BoltDiameter"}.
    /// Attribute text holds one "name=value" pair per line (or separated by ';').
    /// </summary>
    public class ParameterMapper
    {
        private readonly Dictionary<string, Dictionary<string, string>> mappings = new Dictionary<string, Dictionary<string, string>>();

        public ParameterMapper(string workDir)
        {
            foreach (string file in Directory.GetFiles(workDir, "*.json"))
            {
                mappings[Path.GetFileNameWithoutExtension(file)] = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(file));
            }
        }

        /// <summary>
        /// Turns the detail's attribute text into template parameters; attributes the detail's
        /// mapping does not name are left out. Values stay as their text.
        /// </summary>
        public List<KeyValuePair<string, object>> ToIdea(string detail, string attributes)
        {
            Dictionary<string, string> mapping = GetMapping(detail);
            var parameters = new List<KeyValuePair<string, object>>();
            foreach (string line in attributes.Split(new[] { '\r', '\n', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = line.IndexOf('=');
                if (equals < 0)
                    continue;
                string name = line.Substring(0, equals).Trim();
                if (mapping.TryGetValue(name, out string key))
                    parameters.Add(new KeyValuePair<string, object>(key, line.Substring(equals + 1).Trim()));
            }
            return parameters;
        }

        /// <summary>
        /// Turns template parameters back into the detail's attributes (name and value text);
        /// parameters the detail's mapping does not name are left out.
        /// </summary>
        public List<KeyValuePair<string, string>> FromIdea(string detail, List<KeyValuePair<string, object>> parameters)
        {
            Dictionary<string, string> mapping = GetMapping(detail);
            var attributes = new List<KeyValuePair<string, string>>();
            foreach (var parameter in parameters)
            {
                foreach (var pair in mapping.Where(m => m.Value == parameter.Key))
                    attributes.Add(new KeyValuePair<string, string>(pair.Key, Convert.ToString(parameter.Value, CultureInfo.InvariantCulture)));
            }
            return attributes;
        }

        private Dictionary<string, string> GetMapping(string detail)
        {
            if (!mappings.TryGetValue(detail, out var mapping))
                throw new KeyNotFoundException("No parameter mapping for detail " + detail + ".");
            return mapping;
        }
    }
}
