// The host's part of the start (what Grasshopper does on loading a plug-in), as a console program: lists the plug-in's components or solves a small text definition.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;

namespace Host
{
    /// <summary>Loads the plug-in from a folder, runs its priority load once, and lists or solves.</summary>
    public static class DefinitionRunner
    {
        public const string PluginFileName = "VeltaLio.dll";

        /// <summary>
        /// Assemblies whose priority loads have already run. It is static, so it spans every
        /// LoadPlugin call in the process (List and Run each make one), and it is read and changed
        /// only under its own lock.
        /// </summary>
        private static readonly HashSet<Assembly> priorityLoaded = new HashSet<Assembly>();

        /// <summary>The plug-in assembly of the folder (the one already loaded, if any), its priority load done.</summary>
        public static Assembly LoadPlugin(string baseDirectory)
        {
            // The path is made full so that its directory can be compared with the base directory
            // below. GetDirectoryName returns no trailing separator, which is why the base
            // directory is trimmed of one before the comparison.
            string path = Path.GetFullPath(Path.Combine(baseDirectory, PluginFileName));
            string name = Path.GetFileNameWithoutExtension(PluginFileName);
            // The plug-in already loaded (e.g. by a test that references it) is the one to use; from the host's own
            // folder it is loaded by name, so that later references to it resolve to the same assembly.
            Assembly plugin = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name)
                ?? (Path.GetDirectoryName(path) == Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory).TrimEnd(Path.DirectorySeparatorChar)
                    ? Assembly.Load(name)
                    : Assembly.LoadFrom(path));
            // The lock is held across both the check and the PriorityLoad calls. So two threads
            // loading at once cannot both run them, and a second caller returns only after the
            // first has finished.
            lock (priorityLoaded)
            {
                // Add returns false for an assembly already in the set, so a repeated call skips
                // the loads. The assembly is recorded before they run, so if a PriorityLoad
                // throws, later calls do not try them again.
                if (priorityLoaded.Add(plugin))
                {
                    foreach (var type in PublicTypes(plugin).Where(t => typeof(GH_AssemblyPriority).IsAssignableFrom(t) && !t.IsAbstract))
                        ((GH_AssemblyPriority)Activator.CreateInstance(type)).PriorityLoad();
                }
            }
            return plugin;
        }

        private static IEnumerable<Type> PublicTypes(Assembly assembly)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // When some types fail to load, GetTypes throws instead of returning. The
                // exception's Types array holds the types that did load, with null in place of
                // each that did not, so the rest can still be listed and run.
                types = ex.Types.Where(t => t != null).ToArray();
            }
            // IsPublic is false for nested types, so only public top-level types are considered.
            return types.Where(t => t.IsPublic);
        }

        /// <summary>One new instance of every public non-abstract component type; a type that fails to construct is reported in failures.</summary>
        public static List<GH_Component> CreateComponents(Assembly plugin, List<string> failures = null)
        {
            var components = new List<GH_Component>();
            // GetConstructor(Type.EmptyTypes) finds only a public parameterless constructor, so
            // types without one are skipped without being reported in failures.
            foreach (var type in PublicTypes(plugin).Where(t => typeof(GH_Component).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null))
            {
                try
                {
                    components.Add((GH_Component)Activator.CreateInstance(type));
                }
                catch (TargetInvocationException ex)
                {
                    // Activator wraps an exception thrown inside the constructor in
                    // TargetInvocationException, and only its inner message is kept. With no
                    // failures list, as Run calls it, such types are simply left out.
                    failures?.Add($"{type.FullName}: {ex.InnerException?.Message}");
                }
            }
            return components;
        }

        /// <summary>The plug-in's name and version, then each component: name, nickname, category/subcategory, exposure, guid.</summary>
        public static string List(string baseDirectory)
        {
            var plugin = LoadPlugin(baseDirectory);
            var text = new StringBuilder();
            foreach (var type in PublicTypes(plugin).Where(t => typeof(GH_AssemblyInfo).IsAssignableFrom(t) && !t.IsAbstract))
            {
                var info = (GH_AssemblyInfo)Activator.CreateInstance(type);
                text.AppendLine($"{info.Name} {info.Version}");
            }
            var failures = new List<string>();
            foreach (var component in CreateComponents(plugin, failures).OrderBy(c => c.Category).ThenBy(c => c.SubCategory).ThenBy(c => c.Name))
                text.AppendLine($"{component.Name} | {component.NickName} | {component.Category}/{component.SubCategory} | {component.Exposure} | {component.ComponentGuid}");
            foreach (var failure in failures)
                text.AppendLine($"Failed to create {failure}");
            return text.ToString();
        }

        /// <summary>
        /// Builds a document from the definition, solves it and returns, for each component in definition order, its
        /// output values (per branch and item) and its runtime messages. filePath becomes the document's file path.
        /// </summary>
        public static string Run(string definitionText, string baseDirectory, string filePath = null)
        {
            var plugin = LoadPlugin(baseDirectory);
            // The catalogue instances are only looked up by name, nickname or guid. Each
            // definition line makes a new instance of the found type, so two variables naming the
            // same component get separate objects.
            var catalogue = CreateComponents(plugin);
            // Components that read the document's file path see this one; SaveContainerToDisk, for
            // example, names its files after it. With null they see no path.
            var document = new GH_Document { FilePath = filePath };
            var components = new List<(string Variable, GH_Component Component)>();

            string[] lines = definitionText.Replace("\r\n", "\n").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = StripComment(lines[n]).Trim();
                if (line.Length == 0)
                    continue;
                try
                {
                    int wire = line.IndexOf("<-", StringComparison.Ordinal);
                    int equals = line.IndexOf('=');
                    // '<-' marks a wire only when it comes before any '='. So 'a.X <- b.Y' wires
                    // output Y of b into input X of a, while 'a.T = "<-"' is a value, because '='
                    // comes first.
                    if (wire >= 0 && (equals < 0 || wire < equals))
                    {
                        var input = FindParam(components, line.Substring(0, wire), true);
                        var output = FindParam(components, line.Substring(wire + 2), false);
                        input.AddSource(output);
                    }
                    else if (equals > 0 && !line.Substring(0, equals).Contains("."))
                    {
                        // A left side without a dot is a variable, as in 'm = Model'. Because
                        // equals must be above 0, a line that starts with '=' falls through to the
                        // error below.
                        string variable = line.Substring(0, equals).Trim();
                        // A variable may be defined only once, since FindParam takes the first
                        // component with that name.
                        if (components.Any(c => c.Variable == variable))
                            throw new FormatException($"'{variable}' is already defined");
                        var component = (GH_Component)Activator.CreateInstance(FindComponent(catalogue, line.Substring(equals + 1).Trim()).GetType());
                        components.Add((variable, component));
                        document.AddObject(component, false);
                    }
                    else if (equals > 0)
                    {
                        var input = FindParam(components, line.Substring(0, equals), true);
                        // Everything after the first '=' must be one literal. For 'b.Size = [1,
                        // 2.5]' it gives a list of an int and a double.
                        var literal = new LiteralParser(line.Substring(equals + 1)).ParseAll();
                        // An input that is not a persistent parameter makes this cast throw
                        // InvalidCastException, which is not turned into a line error. A false
                        // return becomes the error below.
                        if (!((IGH_PersistentParam)input).SetPersistentData(literal))
                            throw new FormatException($"the value does not fit input '{input.Name}'");
                    }
                    else
                    {
                        throw new FormatException("expected 'x = component', 'x.Input = value' or 'x.Input <- y.Output'");
                    }
                }
                catch (Exception ex) when (ex is FormatException || ex is KeyNotFoundException)
                {
                    throw new FormatException($"Line {n + 1}: {ex.Message}", ex);
                }
            }

            // The document is solved once, after every line has been read. So the order of wires
            // and values in the text does not matter, as long as each variable is defined before a
            // line uses it.
            document.NewSolution(true);

            var text = new StringBuilder();
            foreach (var (variable, component) in components)
            {
                text.AppendLine($"{variable} = {component.Name}");
                if (!string.IsNullOrEmpty(component.Message))
                    text.AppendLine($"  Message: {component.Message}");
                foreach (var output in component.Params.Output)
                {
                    var data = output.VolatileData;
                    // '(no data)' appears only when the whole output holds no item. An output made
                    // only of empty branches prints this line once and then nothing per branch.
                    if (data.DataCount == 0)
                        text.AppendLine($"  {output.Name}: (no data)");
                    foreach (var path in data.Paths)
                    {
                        var branch = data.get_Branch(path);
                        for (int i = 0; i < branch.Count; i++)
                            text.AppendLine($"  {output.Name} {path}[{i}]: {branch[i]?.ToString() ?? "<null>"}");
                    }
                }
                foreach (var level in new[] { GH_RuntimeMessageLevel.Error, GH_RuntimeMessageLevel.Warning, GH_RuntimeMessageLevel.Remark })
                    foreach (var message in component.RuntimeMessages(level))
                        text.AppendLine($"  {level}: {message}");
            }
            return text.ToString();
        }

        /// <summary>
        /// A '#' starts a comment only outside double quotes, and a quote right after a backslash
        /// neither opens nor closes a text. So 'x.T = "a#b" # note' keeps 'x.T = "a#b" '.
        /// </summary>
        private static string StripComment(string line)
        {
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                if (line[i] == '"' && (i == 0 || line[i - 1] != '\\'))
                    quoted = !quoted;
                else if (line[i] == '#' && !quoted)
                    return line.Substring(0, i);
            }
            return line;
        }

        /// <summary>By name, then nickname, then guid; among several, an exact name first, then a visible one over a hidden one.</summary>
        private static GH_Component FindComponent(List<GH_Component> catalogue, string key)
        {
            // After name, nickname and guid, a last pass matches the name ignoring case. So
            // 'model' finds 'Model' only when nothing matched exactly.
            var found = catalogue.Where(c => c.Name == key).ToList();
            if (found.Count == 0)
                found = catalogue.Where(c => c.NickName == key).ToList();
            if (found.Count == 0 && Guid.TryParse(key, out var guid))
                found = catalogue.Where(c => c.ComponentGuid == guid).ToList();
            if (found.Count == 0)
                found = catalogue.Where(c => string.Equals(c.Name, key, StringComparison.OrdinalIgnoreCase)).ToList();
            if (found.Count == 0)
                throw new KeyNotFoundException($"no component '{key}'");
            // When every match is hidden, the first of them is used.
            return found.FirstOrDefault(c => (c.Exposure & GH_Exposure.hidden) == 0) ?? found[0];
        }

        /// <summary>"x.Param": an input (by name, then nickname) or an output of the component x.</summary>
        private static IGH_Param FindParam(List<(string Variable, GH_Component Component)> components, string reference, bool input)
        {
            reference = reference.Trim();
            // The split is at the first dot, so 'x.A.B' names parameter 'A.B' of x. A missing dot,
            // or one at the start, is a format error.
            int dot = reference.IndexOf('.');
            if (dot <= 0)
                throw new FormatException($"expected 'variable.{(input ? "Input" : "Output")}' but found '{reference}'");
            string variable = reference.Substring(0, dot).Trim();
            string name = reference.Substring(dot + 1).Trim();
            // FirstOrDefault on the tuple list returns a default tuple when no variable matches.
            // Its Component is null, which is what raises the not-defined error.
            var component = components.FirstOrDefault(c => c.Variable == variable).Component
                ?? throw new KeyNotFoundException($"'{variable}' is not defined");
            var list = input ? component.Params.Input : component.Params.Output;
            // All parameters are searched by name before any by nickname, so a name match on a
            // later input wins over a nickname match on an earlier one.
            return list.FirstOrDefault(p => p.Name == name) ?? list.FirstOrDefault(p => p.NickName == name)
                ?? throw new KeyNotFoundException($"'{component.Name}' has no {(input ? "input" : "output")} '{name}'");
        }

        /// <summary>
        /// Literals: numbers, "text", true/false, [lists], pt(x,y,z), vec(x,y,z), line(x1,y1,z1, x2,y2,z2),
        /// polyline(x,y,z, ...), plane(ox,oy,oz, xx,xy,xz, yx,yy,yz) and plane(ox,oy,oz) (world XY at the origin given).
        /// </summary>
        private class LiteralParser
        {
            private readonly string text;
            private int pos;

            public LiteralParser(string text)
            {
                this.text = text;
            }

            /// <summary>
            /// The text must hold exactly one value, with only whitespace after it. '1 2' fails
            /// with unexpected '2'.
            /// </summary>
            public object ParseAll()
            {
                object value = Parse();
                Skip();
                if (pos < text.Length)
                    throw new FormatException($"unexpected '{text.Substring(pos)}'");
                return value;
            }

            private void Skip()
            {
                while (pos < text.Length && char.IsWhiteSpace(text[pos]))
                    pos++;
            }

            private bool Take(char c)
            {
                Skip();
                if (pos < text.Length && text[pos] == c)
                {
                    pos++;
                    return true;
                }
                return false;
            }

            private object Parse()
            {
                Skip();
                if (pos >= text.Length)
                    throw new FormatException("missing value");
                char c = text[pos];
                if (c == '"')
                    return ParseString();
                if (c == '[')
                {
                    pos++;
                    var list = new List<object>();
                    if (Take(']'))
                        return list;
                    // Elements are parsed recursively, so lists nest and may mix kinds. A trailing
                    // comma, as in '[1,]', makes Parse meet ']' and fail with an unknown value.
                    do list.Add(Parse()); while (Take(','));
                    if (!Take(']'))
                        throw new FormatException("missing ']'");
                    return list;
                }
                if (char.IsDigit(c) || c == '-' || c == '+' || c == '.')
                    return ParseNumber();
                int start = pos;
                while (pos < text.Length && char.IsLetter(text[pos]))
                    pos++;
                string word = text.Substring(start, pos - start);
                // Only lowercase true and false are booleans. 'True' falls through and, having no
                // '(' after it, is an unknown value.
                if (word == "true" || word == "false")
                    return word == "true";
                if (!Take('('))
                    throw new FormatException($"unknown value '{text.Substring(start)}'");
                var numbers = new List<double>();
                if (!Take(')'))
                {
                    // Arguments must be plain numbers, not nested values. ParseNumber's int or
                    // double is turned into a double here.
                    do numbers.Add(Convert.ToDouble(ParseNumber(), CultureInfo.InvariantCulture)); while (Take(','));
                    if (!Take(')'))
                        throw new FormatException("missing ')'");
                }
                return Geometry(word, numbers);
            }

            private static object Geometry(string word, List<double> v)
            {
                Point3d P(int i) => new Point3d(v[i], v[i + 1], v[i + 2]);
                Vector3d V(int i) => new Vector3d(v[i], v[i + 1], v[i + 2]);
                switch (word)
                {
                    case "pt" when v.Count == 3: return P(0);
                    case "vec" when v.Count == 3: return V(0);
                    case "line" when v.Count == 6: return new LineCurve(P(0), P(3));
                    // A polyline needs at least two points and whole triples. 'polyline(0,0,0,
                    // 1,0,0, 1,1,0)' has 9 numbers and gives 3 vertices, while 8 numbers would
                    // fail.
                    case "polyline" when v.Count >= 6 && v.Count % 3 == 0:
                        return new PolylineCurve(Enumerable.Range(0, v.Count / 3).Select(i => P(3 * i)));
                    case "plane" when v.Count == 9: return new Plane(P(0), V(3), V(6));
                    case "plane" when v.Count == 3:
                        // Plane is a struct, so WorldXY gives a copy here, and setting its origin
                        // leaves the world plane itself unchanged.
                        var plane = Plane.WorldXY;
                        plane.Origin = P(0);
                        return plane;
                    default: throw new FormatException($"unknown value '{word}' with {v.Count} numbers");
                }
            }

            private string ParseString()
            {
                var sb = new StringBuilder();
                pos++;
                while (pos < text.Length && text[pos] != '"')
                {
                    // A backslash makes the next character literal. So backslash-quote gives a
                    // quote and backslash-n gives the letter n, not a newline.
                    if (text[pos] == '\\' && pos + 1 < text.Length)
                        pos++;
                    sb.Append(text[pos++]);
                }
                // A backslash as the last character is kept as it is. The loop then ends without a
                // closing quote, which is reported here.
                if (pos >= text.Length)
                    throw new FormatException("missing closing '\"'");
                pos++;
                return sb.ToString();
            }

            private object ParseNumber()
            {
                Skip();
                int start = pos;
                // Digits and the characters + - . e E are collected greedily, then int is tried
                // before double. '3' is an int, while '3.5', '1e3' and a whole number too large
                // for int are doubles. A run like '1-2', or an empty one as in 'pt(a)', is a bad
                // number.
                while (pos < text.Length && (char.IsDigit(text[pos]) || "+-.eE".IndexOf(text[pos]) >= 0))
                    pos++;
                string s = text.Substring(start, pos - start);
                if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
                    return i;
                if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d))
                    return d;
                throw new FormatException($"bad number '{s}'");
            }
        }
    }

    public static class Program
    {
        /// <summary>
        /// The exit code is 0 after listing or running, and 2 when the definition has a format or
        /// lookup error, whose message goes to standard error. It is 1 for any other arguments, a
        /// missing file included; other exceptions are not caught here.
        /// </summary>
        public static int Main(string[] args)
        {
            string baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            if (args.Length == 1 && args[0] == "--list")
            {
                Console.Write(DefinitionRunner.List(baseDirectory));
                return 0;
            }
            // Any single argument naming an existing file is run as a definition, and its full
            // path becomes the document's file path.
            if (args.Length == 1 && File.Exists(args[0]))
            {
                try
                {
                    Console.Write(DefinitionRunner.Run(File.ReadAllText(args[0]), baseDirectory, Path.GetFullPath(args[0])));
                    return 0;
                }
                catch (FormatException ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    return 2;
                }
            }
            Console.Error.WriteLine("Usage: Host.exe --list | Host.exe <definition file>");
            return 1;
        }
    }
}
