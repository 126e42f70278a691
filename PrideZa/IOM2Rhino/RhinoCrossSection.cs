using System.Collections.Generic;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// A cross-section of the model: its material and its outlines, drawn in Plane with X along the
    /// member's local Y axis and Y along its local Z axis.
    /// </summary>
    public abstract class RhinoCrossSection : OpenModelObject<IdeaRS.OpenModel.CrossSection.CrossSection>
    {
        public RhinoMaterial Material { get; set; }

        public abstract List<PolyCurve> Outlines { get; }

        public virtual Plane Plane => Plane.WorldXY;

        protected RhinoCrossSection(IdeaRS.OpenModel.CrossSection.CrossSection crossSection, RhinoMaterial material) : base(crossSection, crossSection.Name)
        {
            Material = material;
        }

        protected RhinoCrossSection(string name, RhinoMaterial material) : base(name, 0)
        {
            Material = material;
        }

        public override void BakeToRhino(RhinoDoc doc, RhinoImportOptions options)
        {
            foreach (PolyCurve outline in Outlines)
            {
                doc.Objects.AddCurve(outline, GetObjectAttributes(doc));
            }
        }

        public override string DefaultPrefix()
        {
            return "CrossSection";
        }
    }
}
