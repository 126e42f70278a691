/*
 * Grasshopper component that turns one wrapped 1D member into a negative-volume member that can be
 * applied to a connection point. The member value goes into the RhinoNegativeVolumeMember
 * constructor, and the result is wrapped for the single output.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomNegativeVolume : GH_Component
    {
        public IomNegativeVolume()
          : base("Negative Volume (IOM)", "NegVolumeMember",
              "Create a Negative Volumne Member from a Member1D that can be added to a Connection Point",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Member 1D", "O", "Member 1D to Convert to a Negative Volume", GH_ParamAccess.item);
        }
        /// <summary>
        /// Fifth toolbar section, with the obscure flag so it is kept out of the main ribbon panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary | GH_Exposure.obscure;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Added Member", "A", "Negative Volume that can be applied to a Connection Point", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            GH_IdeaMember1d member = null;
            // A missing input, or one that is not a 1D member wrapper, produces no output instead
            // of an error.
            if (DA.GetData(0, ref member))
            {
                DA.SetData(0, new GH_IdeaNegativeVolumeMember(new RhinoNegativeVolumeMember(member.Value)));
            }
        }






        

        protected override System.Drawing.Bitmap Icon => Properties.Resources.negative_add;

        /// <summary>
        /// Saved definitions find the component by this GUID, so it has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{1b456033-39ae-492c-92b1-fcfe229d27a9}");
    }


}
