// Stand-in for the SAF to IOM converter: reads a SAF workbook (.xlsx) into an open model and empty results.
using ClosedXML.Excel;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Geometry3D;
using IdeaRS.OpenModel.Material;
using IdeaRS.OpenModel.Model;
using IdeaRS.OpenModel.Result;

namespace IdeaRS.OpenModel
{
	/// <summary>Country code, the SAF workbook to read and the stream the IOM XML is written to.</summary>
	public class SafConvertInput
	{
		public SafConvertInput(CountryCode countryCode, Stream input, Stream output)
		{
			CountryCode = countryCode;
			Input = input;
			Output = output;
		}

		public CountryCode CountryCode { get; }
		public Stream Input { get; }
		public Stream Output { get; }
	}
}

namespace SAF2IOM
{
	public class SafConvertResult
	{
		public OpenModel Model { get; set; }
		public OpenModelResult Results { get; set; }
	}

	/// <summary>
	/// Reads the SAF sheets StructuralMaterial, StructuralCrossSection, StructuralPointConnection and
	/// StructuralCurveMember (first row: column headers, units in brackets are ignored). Each curve
	/// member becomes a Member1D with one Element1D and LineSegment3D per pair of consecutive nodes.
	/// </summary>
	public class SAF2IOMConverter
	{
		public SafConvertResult Convert(SafConvertInput input)
		{
			var model = new OpenModel { OriginSettings = new OriginSettings { CountryCode = input.CountryCode } };
			using (var workbook = new XLWorkbook(input.Input))
			{
				var materials = ReadMaterials(workbook, model);
				var sections = ReadCrossSections(workbook, model, materials);
				var points = ReadPoints(workbook, model);
				ReadMembers(workbook, model, sections, points);
			}
			var result = new SafConvertResult { Model = model, Results = new OpenModelResult() };
			if (input.Output != null)
			{
				byte[] xml = System.Text.Encoding.UTF8.GetBytes(new OpenModelContainer { OpenModel = model, OpenModelResult = result.Results }.ToXmlString());
				input.Output.Write(xml, 0, xml.Length);
			}
			return result;
		}

		private static Dictionary<string, Material> ReadMaterials(XLWorkbook workbook, OpenModel model)
		{
			var materials = new Dictionary<string, Material>();
			foreach (var row in Rows(workbook, "StructuralMaterial"))
			{
				string name = row.Get("Name");
				string type = row.Get("Type").ToLowerInvariant();
				Material material = type.StartsWith("concrete") ? new MatConcrete()
					: type.StartsWith("reinforcement") ? new MatReinforcement()
					: (Material)new MatSteel();
				material.Name = name;
				material.Id = materials.Count + 1;
				materials[name] = material;
				model.AddObject(material);
			}
			return materials;
		}

		private static Dictionary<string, IdeaRS.OpenModel.CrossSection.CrossSection> ReadCrossSections(XLWorkbook workbook, OpenModel model, Dictionary<string, Material> materials)
		{
			var sections = new Dictionary<string, IdeaRS.OpenModel.CrossSection.CrossSection>();
			foreach (var row in Rows(workbook, "StructuralCrossSection"))
			{
				string name = row.Get("Name");
				string profile = row.Get("Profile");
				var section = new CrossSectionParameter
				{
					Id = sections.Count + 1,
					// The profile name (e.g. IPE200) is what a section library knows.
					Name = string.IsNullOrEmpty(profile) ? name : profile,
					CrossSectionType = ShapeType(row.Get("Shape")),
				};
				if (materials.TryGetValue(row.Get("Material"), out Material material))
				{
					section.Material = new ReferenceElement(material);
				}
				sections[name] = section;
				model.AddObject(section);
			}
			return sections;
		}

		private static CrossSectionType ShapeType(string shape)
		{
			shape = shape.ToLowerInvariant();
			if (shape.StartsWith("i")) return CrossSectionType.RolledI;
			if (shape.StartsWith("l")) return CrossSectionType.RolledAngle;
			if (shape.StartsWith("u") || shape.StartsWith("c")) return CrossSectionType.RolledChannel;
			if (shape.StartsWith("t")) return CrossSectionType.RolledTee;
			if (shape.StartsWith("rectangular hollow") || shape.StartsWith("rhs")) return CrossSectionType.RolledRectangularHollow;
			if (shape.StartsWith("circular hollow") || shape.StartsWith("chs")) return CrossSectionType.RolledTube;
			return CrossSectionType.Unknown;
		}

		private static Dictionary<string, Point3D> ReadPoints(XLWorkbook workbook, OpenModel model)
		{
			var points = new Dictionary<string, Point3D>();
			foreach (var row in Rows(workbook, "StructuralPointConnection"))
			{
				var point = new Point3D
				{
					Id = points.Count + 1,
					Name = row.Get("Name"),
					X = row.GetDouble("Coordinate X"),
					Y = row.GetDouble("Coordinate Y"),
					Z = row.GetDouble("Coordinate Z"),
				};
				points[point.Name] = point;
				model.AddObject(point);
			}
			return points;
		}

		private static void ReadMembers(XLWorkbook workbook, OpenModel model, Dictionary<string, IdeaRS.OpenModel.CrossSection.CrossSection> sections, Dictionary<string, Point3D> points)
		{
			foreach (var row in Rows(workbook, "StructuralCurveMember"))
			{
				string name = row.Get("Name");
				if (!sections.TryGetValue(row.Get("Cross section"), out var section))
				{
					throw new InvalidDataException($"Member {name}: cross-section '{row.Get("Cross section")}' is not in StructuralCrossSection.");
				}
				var nodeNames = row.Get("Nodes").Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(x => x.Trim()).ToList();
				if (nodeNames.Count < 2)
				{
					nodeNames = new List<string> { row.Get("Begin node"), row.Get("End node") };
				}
				var nodes = nodeNames.Select(x => points.TryGetValue(x, out Point3D p) ? p
					: throw new InvalidDataException($"Member {name}: node '{x}' is not in StructuralPointConnection.")).ToList();

				var member = new Member1D
				{
					Id = model.Member1D.Count + 1,
					Name = name,
					Member1DType = MemberType(row.Get("Type")),
					CrossSection = new ReferenceElement(section),
					EccentricityBegin = new Vector3D(0, 0, 0),
					EccentricityEnd = new Vector3D(0, 0, 0),
				};
				for (int i = 0; i + 1 < nodes.Count; i++)
				{
					var segment = new LineSegment3D
					{
						Id = model.LineSegment3D.Count + 1,
						StartPoint = new ReferenceElement(nodes[i]),
						EndPoint = new ReferenceElement(nodes[i + 1]),
						LocalCoordinateSystem = Axes(nodes[i], nodes[i + 1]),
					};
					model.AddObject(segment);
					var element = new Element1D
					{
						Id = model.Element1D.Count + 1,
						Name = nodes.Count == 2 ? name : $"{name}.{i + 1}",
						Segment = new ReferenceElement(segment),
						CrossSectionBegin = new ReferenceElement(section),
						CrossSectionEnd = new ReferenceElement(section),
					};
					model.AddObject(element);
					member.Elements1D.Add(new ReferenceElement(element));
				}
				model.AddObject(member);
			}
		}

		private static Member1DType MemberType(string type)
		{
			type = type.ToLowerInvariant();
			if (type.StartsWith("column")) return Member1DType.Column;
			if (type.Contains("bracing")) return type.Contains("vertical") ? Member1DType.VerticalBracing : Member1DType.HorizontalBracing;
			if (type.StartsWith("truss")) return Member1DType.Truss;
			if (type.StartsWith("rib")) return Member1DType.Rib;
			return Member1DType.Beam;
		}

		/// <summary>x along the segment, y horizontal (global Y for a vertical segment), z = x × y.</summary>
		private static CoordSystem Axes(Point3D a, Point3D b)
		{
			double[] x = Unit(new[] { b.X - a.X, b.Y - a.Y, b.Z - a.Z });
			double[] y = Math.Abs(x[2]) > 0.999999 ? new double[] { 0, 1, 0 } : Unit(new[] { -x[1], x[0], 0.0 });
			double[] z = { x[1] * y[2] - x[2] * y[1], x[2] * y[0] - x[0] * y[2], x[0] * y[1] - x[1] * y[0] };
			return new CoordSystem { VecX = new Vector3D(x[0], x[1], x[2]), VecY = new Vector3D(y[0], y[1], y[2]), VecZ = new Vector3D(z[0], z[1], z[2]) };
		}

		private static double[] Unit(double[] v)
		{
			double length = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
			if (length == 0)
			{
				throw new InvalidDataException("A member segment has zero length.");
			}
			return v.Select(c => c / length).ToArray();
		}

		/// <summary>The data rows of a sheet (none when the sheet is missing), read by column header.</summary>
		private static IEnumerable<SafRow> Rows(XLWorkbook workbook, string sheetName)
		{
			if (!workbook.TryGetWorksheet(sheetName, out IXLWorksheet sheet) || sheet.LastRowUsed() == null)
			{
				yield break;
			}
			var header = sheet.Row(1);
			var columns = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
			foreach (var cell in header.CellsUsed())
			{
				string title = cell.GetString();
				int bracket = title.IndexOf('[');
				title = (bracket >= 0 ? title.Substring(0, bracket) : title).Trim();
				if (!columns.ContainsKey(title))
				{
					columns[title] = cell.Address.ColumnNumber;
				}
			}
			int last = sheet.LastRowUsed().RowNumber();
			for (int r = 2; r <= last; r++)
			{
				var row = new SafRow(sheet.Row(r), columns);
				if (!string.IsNullOrWhiteSpace(row.Get("Name")))
				{
					yield return row;
				}
			}
		}

		private sealed class SafRow
		{
			private readonly IXLRow _row;
			private readonly Dictionary<string, int> _columns;

			public SafRow(IXLRow row, Dictionary<string, int> columns)
			{
				_row = row;
				_columns = columns;
			}

			public string Get(string column) => _columns.TryGetValue(column, out int c) ? _row.Cell(c).GetString().Trim() : "";

			public double GetDouble(string column)
			{
				if (!_columns.TryGetValue(column, out int c))
				{
					throw new InvalidDataException($"The column '{column}' is missing.");
				}
				var cell = _row.Cell(c);
				return cell.DataType == XLDataType.Number ? cell.GetDouble()
					: double.Parse(cell.GetString().Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
			}
		}
	}
}
