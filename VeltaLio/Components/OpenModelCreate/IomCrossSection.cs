/*
 * Creates one cross-section from a shape wrapper and a material wrapper, plus two mirror flags, a
 * principal-axis flag and a name. The six inputs are read by index in registration order, and
 * RhinoCrossSectionFactory.CreateFromRhino builds the section from them. The result is wrapped as
 * GH_IdeaCrossSection, which the Cross-section Component node and the deconstruct node read.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Drawing;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCrossSection : GH_Component
    {
        public IomCrossSection()
          : base("Create Cross-section (IOM)", "CS", "Create an IOM Cross-section", "IDEA StatiCa", "  Materials")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Cross-Section", GH_ParamAccess.item);
            pManager.AddGenericParameter("Shape", "S", "The Cross-Section shape", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material of Cross-Section", GH_ParamAccess.item);
            // Both mirror flags and the principal-axis flag default to false, so an unwired flag
            // leaves the section unmirrored and unrotated.
            pManager.AddBooleanParameter("Mirror Y", "Y", "Mirror Y. If Applicable to Cross Section", GH_ParamAccess.item, false);
            // Mirror Z reuses the nickname "Y"; inputs are read by index in SolveInstance, so the
            // duplicate nickname does not change which value is read.
            pManager.AddBooleanParameter("Mirror Z", "Y", "Mirror Z. If Applicable to Cross Section", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("Principle Axis", "P", "Apply Cross-Section in Principle Axis to Member if Applicable", GH_ParamAccess.item, false);
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Cross Section", "C", "Open Model Cross Section", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The shape and material wrappers start as null and are filled only by GetData; the
            // booleans start at the same false values as the input defaults.
            GH_IdeaMaterial material = null;
            string name = "";
            GH_IdeaCrossSectionShape shape = null;
            bool mirrorY = false;
            bool mirrorZ = false;
            bool isPrinciple = false;

            DA.GetData(0, ref name);
            DA.GetData(1, ref shape);
            DA.GetData(2, ref material);
            DA.GetData(3, ref mirrorY);
            DA.GetData(4, ref mirrorZ);
            DA.GetData(5, ref isPrinciple);

            // The factory receives the unwrapped material and shape values first, then mirrorY,
            // mirrorZ, the principal flag and the name, in that order.
            PrideZa.IOM2Rhino.RhinoCrossSection CS = RhinoCrossSectionFactory.CreateFromRhino(material.Value, shape.Value, mirrorY, mirrorZ, isPrinciple, name);
            DA.SetData(0, new GH_IdeaCrossSection(CS));
        }

        protected override Bitmap Icon => VeltaLio.Properties.Resources.cross_section_add;
        public override Guid ComponentGuid => new Guid("{a950ba07-160b-40e7-b07e-f498bc572df6}");
    }
}
