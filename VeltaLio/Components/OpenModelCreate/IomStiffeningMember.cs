/*
 * Grasshopper component that wraps one 1D member as a stiffening member for a connection point.
 * The member value is passed to RhinoStiffeningMember, and the result is wrapped in
 * GH_IdeaStiffeningMember for the single output.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomStiffeningMember : GH_Component
    {
        public IomStiffeningMember()
          : base("Stiffening Member (IOM)", "StiffMember",
              "Create an Stiffening Member from an IOM Member1D that can be added to a Connection Point",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        /// <summary>
        /// Fifth toolbar section, the same as the negative-volume component, but without the
        /// obscure flag, so it shows in the main panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Member 1D ", "M", "Member 1D to Convert to Added Member", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Added Member", "A", "Stiffening Member that can be applied to a Connection Point", GH_ParamAccess.item);
        }

        

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaMember1d m = null;
            // If the input is missing or is not a 1D member wrapper, GetData returns false and the
            // output stays empty.
            if (DA.GetData(0, ref m))
            {
                RhinoStiffeningMember st = new RhinoStiffeningMember(m.Value);
                DA.SetData(0, new GH_IdeaStiffeningMember(st));
            }
        }






        

        protected override System.Drawing.Bitmap Icon => Properties.Resources.stiffening_member_add;

        /// <summary>
        /// Saved definitions find the component by this GUID, so it has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{47c59cb4-02b1-4700-9ec0-c958c2e8532c}");
    }


}
