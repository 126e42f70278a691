/*
 * Grasshopper component that outputs a changed copy of an existing GH_IdeaMember1d, optionally
 * with a new cross-section and name. It duplicates the member and overwrites only the fields whose
 * inputs carry values. The copy goes out wrapped in a new GH_IdeaMember1d, and with no member
 * input the component outputs nothing.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.Public;
using VeltaLio.GHGoo;
using System;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomModifyMember1D : GH_Component
    {
        public IomModifyMember1D()
          : base("Modify Member 1D (IOM)", "MemberMod",
              "Modify an existing Member1D",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Member 1D", "L", "Provide a Line or Polyline to Create Member Elements. If a polyline is provide 1 member will consist of multiple elements", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cross Section", "C", "Cross Section to Apply to Member", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item, "");
            // Cross Section is optional. Name has an empty default, which the solve treats as
            // keeping the current name.
            pManager.Param(1).Optional = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Member1D", "M", "Open Model Member1D", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var name = "";
            GH_IdeaMember1d member1D = null;
            if (DA.GetData(0, ref member1D))
            {
                GH_IdeaCrossSection section = null;
                DA.GetData(1, ref section);

                // Edits go to the object returned by Duplicate, not to the incoming
                // member1D.Value. The explicit cast throws InvalidCastException if Duplicate
                // returns anything other than a RhinoMember.
                var newMem = (RhinoMember)member1D.Value.Duplicate();
                // A missing Cross Section leaves section null, so the duplicate keeps its existing
                // section.
                if (section != null)
                {
                    newMem.CrossSection = section.Value;
                }
                DA.GetData(2, ref name);
                // A null or empty name keeps the duplicated name: the default "" leaves it as it
                // is, while "B1" replaces it.
                if (!string.IsNullOrEmpty(name))
                {
                    newMem.Name = name;
                }

                DA.SetData(0, new GH_IdeaMember1d(newMem));
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.member_edit;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{be682650-9597-43cf-8c20-3f379cdb24ed}"); }
        }
    }
}
