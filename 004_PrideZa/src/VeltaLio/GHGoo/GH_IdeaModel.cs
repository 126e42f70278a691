using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using PrideZa.IOM2Rhino;
using VeltaLio.GHGoo.Interfaces;
using GH_IO.Serialization;


namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a whole model, which can be exported as XML or JSON.
    /// </summary>
    public class GH_IdeaModel : GH_Goo<RhinoModel>, IGH_XmlOutputObject
    {
        public GH_IdeaModel() { }

        public GH_IdeaModel(RhinoModel model) : base(model) { }

        /// <summary>
        /// Shallow copy: both wrappers share one model object.
        /// </summary>
        public GH_IdeaModel(GH_IdeaModel ghModel) : base(ghModel.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaModel(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IDEAModel";

        public override string TypeName => "PrideZaModel";

        /// <summary>
        /// Read always fails and Write stores nothing, so the model is not kept in saved documents.
        /// </summary>
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
        /// <summary>
        /// Json selects JSON output. Otherwise the model is returned as XML.
        /// </summary>
        public string GetXmlString(bool Json = false)
        {
            if (Json)
                return Value.DeserializeJson();
            else
            {
                return Value.DeserializeXML();
            }
        }
    }
}
