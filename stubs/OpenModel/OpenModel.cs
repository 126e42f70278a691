// Stand-in for the IdeaRS.OpenModel root types: the open model, its container, references and XML persistence.
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using IdeaRS.OpenModel.Concrete;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Geometry3D;
using IdeaRS.OpenModel.Loading;
using IdeaRS.OpenModel.Material;
using IdeaRS.OpenModel.Model;
using IdeaRS.OpenModel.Result;
using Newtonsoft.Json;

namespace IdeaRS.OpenModel
{
	/// <summary>Country whose code and libraries the model follows.</summary>
	public enum CountryCode
	{
		None = 0,
		ECEN = 1,
		American = 2,
		Canada = 3,
		Australia = 4,
		India = 5,
		China = 6,
		UnitedKingdom = 7,
	}

	/// <summary>Base of every model object that is found by its id.</summary>
	public abstract class OpenElementId
	{
		public int Id { get; set; }
	}

	/// <summary>Points at a model object by its type name and id; Element holds the object once known.</summary>
	public class ReferenceElement
	{
		public ReferenceElement()
		{
		}

		public ReferenceElement(OpenElementId element)
		{
			Element = element;
			TypeName = element?.GetType().Name;
			Id = element?.Id ?? 0;
		}

		public string TypeName { get; set; }

		public int Id { get; set; }

		[XmlIgnore]
		[JsonIgnore]
		[System.Runtime.Serialization.IgnoreDataMember]
		public object Element { get; set; }

		public override string ToString() => $"{TypeName} {Id}";
	}

	/// <summary>Settings the model was made with.</summary>
	public class OriginSettings
	{
		public CountryCode CountryCode { get; set; }
	}

	/// <summary>
	/// The structural model: one list per object type. References between objects are by type name
	/// and id; after loading, every reference gets the object it points at.
	/// </summary>
	public class OpenModel
	{
		public OriginSettings OriginSettings { get; set; } = new OriginSettings();

		public List<MatSteel> MatSteel { get; set; } = new List<MatSteel>();
		public List<MatConcrete> MatConcrete { get; set; } = new List<MatConcrete>();
		public List<MatReinforcement> MatReinforcement { get; set; } = new List<MatReinforcement>();
		public List<MatWelding> MatWelding { get; set; } = new List<MatWelding>();
		public List<MaterialBoltGrade> MatBoltGrade { get; set; } = new List<MaterialBoltGrade>();
		public List<BoltAssembly> BoltAssembly { get; set; } = new List<BoltAssembly>();
		public List<Pin> Pin { get; set; } = new List<Pin>();
		public List<IdeaRS.OpenModel.CrossSection.CrossSection> CrossSection { get; set; } = new List<IdeaRS.OpenModel.CrossSection.CrossSection>();
		public List<ReinforcedCrossSection> ReinforcedCrossSection { get; set; } = new List<ReinforcedCrossSection>();
		public List<Point3D> Point3D { get; set; } = new List<Point3D>();
		public List<LineSegment3D> LineSegment3D { get; set; } = new List<LineSegment3D>();
		public List<Element1D> Element1D { get; set; } = new List<Element1D>();
		public List<Member1D> Member1D { get; set; } = new List<Member1D>();
		public List<ConnectionPoint> ConnectionPoint { get; set; } = new List<ConnectionPoint>();
		public List<LoadGroup> LoadGroup { get; set; } = new List<LoadGroup>();
		public List<LoadCase> LoadCase { get; set; } = new List<LoadCase>();
		public List<CombiInput> CombiInput { get; set; } = new List<CombiInput>();
		public List<CheckMember1D> CheckMember1D { get; set; } = new List<CheckMember1D>();
		public List<StandardCheckSection> StandardCheckSection { get; set; } = new List<StandardCheckSection>();
		public List<ConcreteMemberDataEc2> ConcreteMemberData { get; set; } = new List<ConcreteMemberDataEc2>();
		public List<ConcreteSetupEc2> ConcreteSetup { get; set; } = new List<ConcreteSetupEc2>();
		public ProjectDataConcrete ProjectDataConcrete { get; set; }
		public List<ConnectionData> Connections { get; set; } = new List<ConnectionData>();

		/// <summary>The object lists, in declaration order.</summary>
		private IEnumerable<IList> Lists()
		{
			foreach (PropertyInfo p in typeof(OpenModel).GetProperties())
			{
				if (p.GetValue(this) is IList list && p.Name != nameof(Connections))
				{
					yield return list;
				}
			}
		}

		/// <summary>Adds the object to the list of its type (the list whose element type is closest).</summary>
		public void AddObject(object obj)
		{
			if (obj == null)
			{
				throw new ArgumentNullException(nameof(obj));
			}
			IList target = null;
			Type best = null;
			foreach (PropertyInfo p in typeof(OpenModel).GetProperties())
			{
				if (!p.PropertyType.IsGenericType || p.PropertyType.GetGenericTypeDefinition() != typeof(List<>))
				{
					continue;
				}
				Type itemType = p.PropertyType.GetGenericArguments()[0];
				if (itemType.IsInstanceOfType(obj) && (best == null || best.IsAssignableFrom(itemType)))
				{
					best = itemType;
					target = (IList)p.GetValue(this);
				}
			}
			if (target == null)
			{
				throw new ArgumentException($"The open model has no list for objects of type {obj.GetType().Name}.");
			}
			target.Add(obj);
		}

		/// <summary>Finds the object a reference points at: its Element, else by type name ("LoadCombi" names a combination) and id.</summary>
		public object GetObject(ReferenceElement reference)
		{
			if (reference == null)
			{
				return null;
			}
			if (reference.Element != null)
			{
				return reference.Element;
			}
			foreach (IList list in Lists())
			{
				foreach (object item in list)
				{
					if (item is OpenElementId e && e.Id == reference.Id && (item.GetType().Name == reference.TypeName || reference.TypeName == "LoadCombi" && item is CombiInput))
					{
						return item;
					}
				}
			}
			foreach (ConnectionData data in Connections)
			{
				object found = data.FindObject(reference);
				if (found != null)
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>Gives every reference in the model the object it points at, where that object is in the model.</summary>
		public void ResolveReferences()
		{
			var visited = new HashSet<object>(ReferenceEqualityComparer.Instance);
			Resolve(this, visited);
		}

		private void Resolve(object obj, HashSet<object> visited)
		{
			if (obj == null || obj is string || obj.GetType().IsPrimitive || obj.GetType().IsEnum || !visited.Add(obj))
			{
				return;
			}
			if (obj is ReferenceElement reference)
			{
				reference.Element ??= GetObject(reference);
				return;
			}
			if (obj is IEnumerable items)
			{
				foreach (object item in items)
				{
					Resolve(item, visited);
				}
				return;
			}
			if (obj.GetType().Assembly != typeof(OpenModel).Assembly)
			{
				return;
			}
			foreach (PropertyInfo p in obj.GetType().GetProperties())
			{
				if (p.GetIndexParameters().Length == 0 && !p.PropertyType.IsValueType && p.PropertyType != typeof(string) && p.Name != nameof(ReferenceElement.Element))
				{
					Resolve(p.GetValue(obj), visited);
				}
			}
		}

		public string ToXmlString() => Tools.ToXml(this);

		public bool SaveToXmlFile(string fileName)
		{
			File.WriteAllText(fileName, ToXmlString(), Encoding.UTF8);
			return true;
		}

		public static OpenModel LoadFromXmlFile(string fileName) => FromXmlString(File.ReadAllText(fileName));

		public static OpenModel FromXmlString(string xml)
		{
			OpenModel model = Tools.FromXml<OpenModel>(xml);
			model.ResolveReferences();
			return model;
		}
	}

	/// <summary>A model and its results in one document.</summary>
	public class OpenModelContainer
	{
		public OpenModel OpenModel { get; set; }

		public OpenModelResult OpenModelResult { get; set; }

		public string ToXmlString() => Tools.ToXml(this);

		public bool SaveToXmlFile(string fileName)
		{
			File.WriteAllText(fileName, ToXmlString(), Encoding.UTF8);
			return true;
		}
	}

	/// <summary>XML reading and writing of the model documents.</summary>
	public static class Tools
	{
		public static OpenModelContainer OpenModelContainerFromXml(string xml)
		{
			OpenModelContainer container = FromXml<OpenModelContainer>(xml);
			container.OpenModel?.ResolveReferences();
			return container;
		}

		internal static string ToXml<T>(T obj)
		{
			var serializer = new XmlSerializer(typeof(T));
			var settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false) };
			using (var stream = new MemoryStream())
			{
				using (XmlWriter writer = XmlWriter.Create(stream, settings))
				{
					serializer.Serialize(writer, obj);
				}
				return Encoding.UTF8.GetString(stream.ToArray());
			}
		}

		internal static T FromXml<T>(string xml)
		{
			var serializer = new XmlSerializer(typeof(T));
			using (var reader = new StringReader(xml))
			{
				return (T)serializer.Deserialize(reader);
			}
		}
	}

	internal sealed class ReferenceEqualityComparer : IEqualityComparer<object>
	{
		public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

		public new bool Equals(object x, object y) => ReferenceEquals(x, y);

		public int GetHashCode(object obj) => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(obj);
	}
}
