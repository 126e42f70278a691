// Stand-in for the connection service's helpers: the project file, template text, expressions and the name catalogue.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Material;
using Newtonsoft.Json;
using PrideZa.ConnectionApi;

namespace PrideZa.Api.Serialization
{
    /// <summary>The project file (.ideaCon) is the engine's project state as indented JSON.</summary>
    internal static class ProjectFile
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            Formatting = Formatting.Indented,
        };

        public static void Save(ProjectState project, string path) => File.WriteAllText(path, JsonConvert.SerializeObject(project, Settings), Encoding.UTF8);

        public static ProjectState Load(string path)
        {
            var project = JsonConvert.DeserializeObject<ProjectState>(File.ReadAllText(path), Settings);
            project.Model?.ResolveReferences();
            // JSON reads whole numbers back as Int64; settings keep the types they were made with.
            foreach (var key in project.Settings.Keys.ToList())
                if (project.Settings[key] is long number)
                    project.Settings[key] = (int)number;
            return project;
        }

        /// <summary>A copy through JSON, so callers never share objects with the engine's state.</summary>
        public static T Clone<T>(T value) => value == null ? default : JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, Settings), Settings);
    }
}

namespace PrideZa.ConnectionApi.Tool
{
    /// <summary>
    /// A template (.contemp) is plain text, one item per line; indented "name = value" lines belong to the item above:
    ///   template &lt;guid&gt; | name &lt;text&gt; | designcode &lt;text&gt;
    ///   member &lt;id&gt; bearing|connected &lt;name&gt;
    ///   operation &lt;id&gt; &lt;type&gt; &lt;name&gt;      (indented: its properties)
    ///   parameter &lt;key&gt; = &lt;expression&gt;       (indented: default, validation, unit, description, hidden)
    /// Lines starting with # are comments.
    /// </summary>
    internal static class TemplateText
    {
        public sealed class Template
        {
            public Guid Id;
            public string Name = "";
            public string DesignCode = "";
            public List<ConMemberRef> Members = new List<ConMemberRef>();
            public List<OperationState> Operations = new List<OperationState>();
            public List<ParameterState> Parameters = new List<ParameterState>();
        }

        public sealed class ConMemberRef
        {
            public int Id;
            public bool Bearing;
            public string Name;
        }

        public static string Write(Template template)
        {
            var text = new StringBuilder();
            text.AppendLine("# connection template");
            text.AppendLine($"template {template.Id}");
            text.AppendLine($"name {template.Name}");
            text.AppendLine($"designcode {template.DesignCode}");
            foreach (var member in template.Members)
                text.AppendLine($"member {member.Id} {(member.Bearing ? "bearing" : "connected")} {member.Name}");
            foreach (var operation in template.Operations)
            {
                text.AppendLine($"operation {operation.Id} {operation.Type} {operation.Name}");
                foreach (var property in operation.Properties)
                    text.AppendLine($"  {property.Key} = {property.Value}");
            }
            foreach (var parameter in template.Parameters)
            {
                text.AppendLine($"parameter {parameter.Key} = {parameter.Expression}");
                text.AppendLine($"  default = {parameter.DefaultExpression}");
                if (!string.IsNullOrEmpty(parameter.Validation)) text.AppendLine($"  validation = {parameter.Validation}");
                if (!string.IsNullOrEmpty(parameter.Unit)) text.AppendLine($"  unit = {parameter.Unit}");
                if (!string.IsNullOrEmpty(parameter.Description)) text.AppendLine($"  description = {parameter.Description}");
                if (parameter.Hidden) text.AppendLine("  hidden = true");
            }
            return text.ToString();
        }

        public static Template Parse(string text)
        {
            var template = new Template();
            OperationState operation = null;
            ParameterState parameter = null;
            string[] lines = (text ?? "").Replace("\r", "").Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i];
                string trimmed = line.Trim();
                if (trimmed.Length == 0 || trimmed.StartsWith("#"))
                    continue;
                if (char.IsWhiteSpace(line[0]))
                {
                    int equals = trimmed.IndexOf('=');
                    if (equals < 0 || (operation == null && parameter == null))
                        throw Error(i, line);
                    string name = trimmed.Substring(0, equals).Trim();
                    string value = trimmed.Substring(equals + 1).Trim();
                    if (operation != null)
                        operation.Properties[name] = value;
                    else
                        SetParameterProperty(parameter, name, value, i, line);
                    continue;
                }

                operation = null;
                parameter = null;
                string[] words = trimmed.Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
                string rest = words.Length > 1 ? trimmed.Substring(words[0].Length).Trim() : "";
                switch (words[0])
                {
                    case "template":
                        template.Id = Guid.Parse(rest);
                        break;
                    case "name":
                        template.Name = rest;
                        break;
                    case "designcode":
                        template.DesignCode = rest;
                        break;
                    case "member" when words.Length >= 3:
                        template.Members.Add(new ConMemberRef { Id = int.Parse(words[1]), Bearing = words[2] == "bearing", Name = words.Length > 3 ? words[3] : "" });
                        break;
                    case "operation" when words.Length >= 3:
                        operation = new OperationState { Id = int.Parse(words[1]), Type = words[2], Name = words.Length > 3 ? words[3] : words[2] };
                        template.Operations.Add(operation);
                        break;
                    case "parameter" when rest.Contains("="):
                        int equals = rest.IndexOf('=');
                        parameter = new ParameterState { Key = rest.Substring(0, equals).Trim(), Expression = rest.Substring(equals + 1).Trim() };
                        parameter.DefaultExpression = parameter.Expression;
                        template.Parameters.Add(parameter);
                        break;
                    default:
                        throw Error(i, line);
                }
            }
            if (template.Id == Guid.Empty)
                throw new FormatException("The text is not a connection template: it has no 'template <id>' line.");
            return template;
        }

        private static void SetParameterProperty(ParameterState parameter, string name, string value, int i, string line)
        {
            switch (name)
            {
                case "default": parameter.DefaultExpression = value; break;
                case "validation": parameter.Validation = value; break;
                case "unit": parameter.Unit = value; break;
                case "description": parameter.Description = value; break;
                case "hidden": parameter.Hidden = value == "true"; break;
                default: throw Error(i, line);
            }
        }

        private static FormatException Error(int index, string line) => new FormatException($"Connection template line {index + 1} is not understood: '{line.Trim()}'.");
    }

    /// <summary>
    /// Expressions: numbers, parameter keys, + - * / and parentheses, comparisons (&lt; &lt;= &gt; &gt;= == !=), &amp;&amp;, || and !;
    /// a comparison is 1 when true and 0 when false.
    /// </summary>
    internal sealed class Expression
    {
        private static readonly Regex Token = new Regex(@"\s*(\d+\.?\d*([eE][-+]?\d+)?|\.\d+|[A-Za-z_]\w*|<=|>=|==|!=|&&|\|\||[-+*/()<>!])", RegexOptions.Compiled);
        private static readonly Regex Identifier = new Regex(@"(?<![\w.])[A-Za-z_]\w*", RegexOptions.Compiled);
        private readonly List<string> tokens = new List<string>();
        private readonly Func<string, double> variable;
        private int position;

        private Expression(string text, Func<string, double> variable)
        {
            this.variable = variable;
            int at = 0;
            text = text ?? "";
            while (at < text.Length)
            {
                if (char.IsWhiteSpace(text[at])) { at++; continue; }
                var match = Token.Match(text, at);
                if (!match.Success || match.Index != at)
                    throw new FormatException($"Expression '{text}' cannot be read at '{text.Substring(at)}'.");
                tokens.Add(match.Groups[1].Value);
                at += match.Length;
            }
        }

        public static double Evaluate(string text, Func<string, double> variable)
        {
            var expression = new Expression(text, variable);
            if (expression.tokens.Count == 0)
                throw new FormatException("The expression is empty.");
            double value = expression.Or();
            if (expression.position < expression.tokens.Count)
                throw new FormatException($"Expression '{text}' has an unexpected '{expression.tokens[expression.position]}'.");
            return value;
        }

        /// <summary>The identifiers the expression names.</summary>
        public static IEnumerable<string> Identifiers(string text) => Identifier.Matches(text ?? "").Cast<Match>().Select(m => m.Value);

        public static string RenameIdentifiers(string text, IDictionary<string, string> names) =>
            Identifier.Replace(text ?? "", m => names.TryGetValue(m.Value, out var name) ? name : m.Value);

        private string Peek => position < tokens.Count ? tokens[position] : null;

        private bool Take(string token)
        {
            if (Peek != token) return false;
            position++;
            return true;
        }

        private double Or()
        {
            double value = And();
            while (Take("||")) { double right = And(); value = value != 0 || right != 0 ? 1 : 0; }
            return value;
        }

        private double And()
        {
            double value = Comparison();
            while (Take("&&")) { double right = Comparison(); value = value != 0 && right != 0 ? 1 : 0; }
            return value;
        }

        private double Comparison()
        {
            double value = Sum();
            while (true)
            {
                string op = Peek;
                if (op != "<" && op != "<=" && op != ">" && op != ">=" && op != "==" && op != "!=")
                    return value;
                position++;
                double right = Sum();
                bool result = op == "<" ? value < right : op == "<=" ? value <= right : op == ">" ? value > right
                    : op == ">=" ? value >= right : op == "==" ? value == right : value != right;
                value = result ? 1 : 0;
            }
        }

        private double Sum()
        {
            double value = Product();
            while (true)
            {
                if (Take("+")) value += Product();
                else if (Take("-")) value -= Product();
                else return value;
            }
        }

        private double Product()
        {
            double value = Unary();
            while (true)
            {
                if (Take("*")) value *= Unary();
                else if (Take("/")) value /= Unary();
                else return value;
            }
        }

        private double Unary()
        {
            if (Take("-")) return -Unary();
            if (Take("+")) return Unary();
            if (Take("!")) return Unary() == 0 ? 1 : 0;
            if (Take("("))
            {
                double value = Or();
                if (!Take(")")) throw new FormatException("A ')' is missing in the expression.");
                return value;
            }
            string token = Peek ?? throw new FormatException("The expression ends too early.");
            position++;
            if (char.IsDigit(token[0]) || token[0] == '.')
                return double.Parse(token, CultureInfo.InvariantCulture);
            if (char.IsLetter(token[0]) || token[0] == '_')
                return variable(token);
            throw new FormatException($"Unexpected '{token}' in the expression.");
        }
    }
}

namespace PrideZa.Public
{
    /// <summary>
    /// Library items added by name. A bolt assembly "M&lt;d&gt; &lt;grade&gt;" (e.g. "M16 8.8") has diameter d mm, head across flats 1.5 d,
    /// head height 0.63 d, nut 0.8 d, hole d + 2 mm (d + 3 mm above M24) and tensile stress area 0.78 pi d^2/4; its grade is the
    /// bolt grade material named "&lt;grade&gt;". A cross-section's type comes from the letters its name starts with.
    /// Strengths: a material's strength in MPa is the first number of its name of at least 100 (235 when there is none);
    /// a bolt grade "a.b" has fub = 100 a MPa.
    /// </summary>
    internal static class Catalogue
    {
        /// <summary>Rows of a catalogue file (the plug-in's cross_sections.csv or bolt_assemblies.csv), by column name.</summary>
        private static List<Dictionary<string, string>> Rows(string file)
        {
            using var reader = new StreamReader(typeof(Catalogue).Assembly.GetManifestResourceStream(file));
            string[] header = reader.ReadLine().Split(',');
            var rows = new List<Dictionary<string, string>>();
            for (string line; (line = reader.ReadLine()) != null;)
                if (line.Trim().Length > 0)
                    rows.Add(header.Zip(line.Split(','), (k, v) => (k, v)).ToDictionary(x => x.k, x => x.v));
            return rows;
        }

        private static double Number(string text) => double.Parse(text, CultureInfo.InvariantCulture);

        private static Dictionary<string, string> Row(string file, string name) =>
            Rows(file).FirstOrDefault(r => string.Equals(r["Name"], (name ?? "").Replace(" ", ""), StringComparison.OrdinalIgnoreCase)
                || string.Equals(r["Name"], name?.Trim(), StringComparison.OrdinalIgnoreCase))
            ?? throw new ArgumentException($"'{name}' is not in the catalogue.");

        public static BoltAssembly BoltAssembly(string name)
        {
            var row = Row("bolt_assemblies.csv", name);
            return new BoltAssembly
            {
                Name = row["Name"],
                Diameter = Number(row["Diameter"]),
                HeadDiameter = Number(row["HeadDiameter"]),
                DiagonalHeadDiameter = Number(row["DiagonalHeadDiameter"]),
                HeadHeight = Number(row["HeadHeight"]),
                NutThickness = Number(row["NutThickness"]),
                BoreHole = Number(row["BoreHole"]),
                TensileStressArea = Number(row["TensileStressArea"]),
            };
        }

        /// <summary>A catalogue section: its type and its dimensions.</summary>
        public static (CrossSectionType Type, List<IdeaRS.OpenModel.Parameters.ParameterDouble> Parameters) Section(string name)
        {
            var row = Row("cross_sections.csv", name);
            var type = row["Type"] == "I" ? CrossSectionType.RolledI : row["Type"] == "RHS" ? CrossSectionType.RolledRectangularHollow : CrossSectionType.RolledTube;
            return (type, row.Skip(3).Where(x => x.Value.Length > 0)
                .Select(x => new IdeaRS.OpenModel.Parameters.ParameterDouble { Name = x.Key, Value = Number(x.Value) }).ToList());
        }

        public static string BoltGradeName(string boltAssemblyName)
        {
            var match = Regex.Match(boltAssemblyName ?? "", @"\b(\d+\.\d)\b");
            return match.Success ? match.Groups[1].Value : "8.8";
        }

        /// <summary>Strength in Pa from a material name.</summary>
        public static double Strength(string materialName, double fallbackMPa)
        {
            foreach (Match match in Regex.Matches(materialName ?? "", @"\d+"))
                if (int.Parse(match.Value) >= 100)
                    return int.Parse(match.Value) * 1e6;
            return fallbackMPa * 1e6;
        }

        /// <summary>Ultimate strength fub in Pa of a bolt grade "a.b".</summary>
        public static double BoltStrength(string gradeName)
        {
            var match = Regex.Match(gradeName ?? "", @"(\d+)\.\d");
            return (match.Success ? int.Parse(match.Groups[1].Value) : 8) * 100e6;
        }
    }
}
