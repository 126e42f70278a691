/*
 * Grasshopper component that splits a GH_IdeaMember1d into its name, id, cross-section, centreline
 * and local coordinate system. When no member arrives the solve sets nothing, so all five outputs
 * stay empty.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.Public;
using VeltaLio.GHGoo;
using System;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomDeconstructMember1D : GH_Component
    {
        public IomDeconstructMember1D()
          : base("Deconstruct Member1D (IOM)", "DecM1D",
              "Deconstruct Member 1D",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Member 1D", "M", "IOM Member 1D", GH_ParamAccess.item);
        }

        /// <summary>
        /// Fourth group of the panel, shared with the modify member component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quarternary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Member. Empty string if Unassigned", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Id", "I", "Id of Member. Zero is Unassigned to Model", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cross Section", "S", "Cross-Section assigned to Member", GH_ParamAccess.item);
            pManager.AddCurveParameter("Centreline", "C", "Elements which make up Member", GH_ParamAccess.list);
            pManager.AddPlaneParameter("LCS", "C", "Local Co-ordinate System of Member", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaMember1d member = null;
            // All five values are read straight from member.Value on each solve.
            if (DA.GetData(0, ref member))
            {
                DA.SetData(0, member.Value.Name);
                DA.SetData(1, member.Value.Id);
                // Only the cross-section is wrapped again, as GH_IdeaCrossSection, the same type
                // the modify component reads from its Cross Section input.
                DA.SetData(2, new GH_IdeaCrossSection(member.Value.CrossSection));
                DA.SetData(3, member.Value.Centreline);
                DA.SetData(4, member.Value.LCS);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.member_wrench;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("5ADB9488-F76F-457A-A11C-5CB16F424F60"); }
        }
    }
}
