/*
 * Looks up a cross-section shape by name in the shared CrossSectionDatabase and outputs it as a
 * shape wrapper, together with a flag saying whether the lookup succeeded. If the name is found,
 * the shape is built from the database entry. If not, it is built from the name alone, and the
 * Found output warns that geometry will be missing. The shape output feeds the Shape input of the
 * Create Cross-section node.
 */
using Grasshopper.Kernel;
using System;
using System.Drawing;
using PrideZa.IOM2Rhino.Libraries;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomShapeByName : GH_Component
    {
        public IomShapeByName()
          : base("Shape By Name (IOM)", "LibraryShape", "Create a Cross-Section Shape by Name", "IDEA StatiCa", "  Materials")
        {
        }
        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Cross-Section. Provide Name which corresponds to that in IDEA StatiCa Library", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Shape", "S", "The Cross-section Shape to be provided to a cross-section component", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Found", "F", "True if the cross-section was found in the Material database. If not found, geometry will not be avaliable for the section and conversion will be neccesary.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            bool found = false;

            DA.GetData(0, ref name);

            // Instance is a single shared database object, so every copy of this node searches the
            // same library.
            CrossSectionDatabase lib = CrossSectionDatabase.Instance;
            DatabaseShape dbShape = null;
            RhinoCrossSectionShapeByName rhShape = null;

            // TryGetItemByName returns whether the name matched and fills dbShape only in that
            // case; found is then copied straight to the second output.
            found = lib.TryGetItemByName(name, out dbShape);
            if (found)
            {
                // A shape built from the database entry carries the library data for that name.
                rhShape = new RhinoCrossSectionShapeByName(dbShape);
            }
            else
            {
                // The fallback keeps just the name, so the node still outputs a usable shape
                // wrapper when the lookup fails.
                rhShape = new RhinoCrossSectionShapeByName(name);
            }

            DA.SetData(0, new GH_IdeaCrossSectionShape(rhShape));
            DA.SetData(1, found);
        }

        protected override Bitmap Icon => VeltaLio.Properties.Resources.cross_section_name;
        public override Guid ComponentGuid => new Guid("{26053b6a-8080-4a2f-b108-7f2d2d9ce827}");
    }
}
