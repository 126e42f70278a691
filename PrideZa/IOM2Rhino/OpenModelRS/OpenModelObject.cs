using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using IdeaRS.OpenModel;
using Newtonsoft.Json;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using Rhino;
using Rhino.DocObjects;

namespace PrideZa.IOM2Rhino.OpenModelRS
{
    /// <summary>
    /// What the storages need of every wrapped model object: its id, name and guid. The id is
    /// written through to the model object, so references made from it before SetIomObject runs
    /// carry the id.
    /// </summary>
    public abstract class OpenModelObject
    {
        private int _id;

        public int Id
        {
            get => _id;
            set
            {
                _id = value;
                if (GetIomData() is OpenElementId element)
                {
                    element.Id = value;
                }
            }
        }

        public string Name { get; set; }

        public Guid Guid { get; } = Guid.NewGuid();

        public abstract string DefaultPrefix();

        internal abstract object GetIomData();
    }

    /// <summary>
    /// Base of the Rhino-side objects that wrap one open model object: its id, name and a guid of its
    /// own, written into the wrapped object by SetIomObject before the object goes to a model or to
    /// text.
    /// </summary>
    public abstract class OpenModelObject<T> : OpenModelObject, IBakeToRhino where T : class
    {
        protected internal T _iomObject;

        protected internal RhinoConnectionPoint _connectionPoint;

        /// <summary>
        /// Set for objects read from a model; such objects may keep their model object unchanged.
        /// </summary>
        protected bool _isImported;

        public T IomObject => _iomObject;

        protected OpenModelObject()
        {
        }

        protected OpenModelObject(string name)
        {
            Name = name;
        }

        protected OpenModelObject(string name, int id)
        {
            Name = name;
            Id = id;
        }

        /// <summary>
        /// Wraps an object read from a model; the id is taken from it.
        /// </summary>
        protected OpenModelObject(T iomObject, string name)
        {
            _iomObject = iomObject;
            Name = name;
            Id = (GetIomData() as OpenElementId)?.Id ?? 0;
            _isImported = true;
        }

        public override string DefaultPrefix()
        {
            return typeof(T).Name;
        }

        /// <summary>
        /// A shallow copy: the copy shares the wrapped object and the referenced objects.
        /// </summary>
        public virtual object Duplicate()
        {
            return MemberwiseClone();
        }

        public virtual string GetLayerName()
        {
            return "Model";
        }

        public virtual Color GetLayerColor()
        {
            return Color.Black;
        }

        public ObjectAttributes GetObjectAttributes(RhinoDoc doc)
        {
            return new ObjectAttributes();
        }

        public virtual void BakeToRhino(RhinoDoc doc, RhinoImportOptions options)
        {
        }

        /// <summary>
        /// Writes the Rhino-side values into the wrapped object.
        /// </summary>
        internal virtual void SetIomObject()
        {
        }

        /// <summary>
        /// Writes the object and adds it to the model list of its type.
        /// </summary>
        public virtual void AddToOpenModel(OpenModel model)
        {
            SetIomObject();
            ValidateToIomModel(model);
            model.AddObject(GetIomData());
        }

        /// <summary>
        /// Fails when the model already holds another object of the same type under this id, since
        /// references between model objects go by type and id.
        /// </summary>
        protected void ValidateToIomModel(OpenModel model)
        {
            if (GetIomData() is OpenElementId element)
            {
                object existing = model.GetObject(new ReferenceElement() { TypeName = element.GetType().Name, Id = element.Id });
                if (existing != null && existing != element)
                {
                    throw new InvalidOperationException($"The model already holds a {element.GetType().Name} with Id {element.Id}.");
                }
            }
        }

        public string SerializeXML()
        {
            SetIomObject();
            object data = GetIomData();
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializer(data.GetType()).Serialize(writer, data);
                return writer.ToString();
            }
        }

        public string SerializeJson()
        {
            SetIomObject();
            return JsonConvert.SerializeObject(GetIomData(), Formatting.Indented);
        }

        /// <summary>
        /// The model object itself; the cut wrappers hand out the cut they hold.
        /// </summary>
        internal override object GetIomData()
        {
            switch (_iomObject)
            {
                case CutWrapper cut:
                    return cut.Cut;
                case CutDataWrapper cutData:
                    return cutData.CutData;
                default:
                    return _iomObject;
            }
        }

        public override string ToString()
        {
            return $"{(GetIomData()?.GetType() ?? typeof(T)).Name} [{DefaultPrefix()}] (Id={Id}, Name={Name})";
        }
    }
}
