/*
 * Splits a connected member wrapper into its related 1D member, its cut planes and its plates. All
 * three values come straight from the wrapped object. Cut planes and plates are written only when
 * the guarding reference is non-null, so either output may stay empty while the member output is
 * still set.
 */
using Grasshopper.Kernel;
using VeltaLio.GHGoo;
using System;


namespace VeltaLio.Components.OpenModelCreate
{
    public class IomConnectedMemberDeconstruct : GH_Component
    {
        public IomConnectedMemberDeconstruct() : base("Deconstruct Connected Member (IOM)", "DecCM", "Deconstruct an IOM Connected Member", "IDEA StatiCa", "  Open Model Create") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connected Member", "CM", "IOM Connected Member", GH_ParamAccess.item);
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary | GH_Exposure.obscure;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Relating Member", "RM", "The Member1D Related to the Connected Member", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Cut Planes", "C", "Connect Member Cut Planes", GH_ParamAccess.list);
            pManager.AddGenericParameter("Plates", "M", "List of Connected Members with Associated Member Data", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaConnectedMember GHConnMemGoo = null;
            if (DA.GetData(0, ref GHConnMemGoo))
            {
                // The member is wrapped without a null check, so this output is written whenever
                // an input arrives.
                DA.SetData(0, new GH_IdeaMember1d(GHConnMemGoo.Value.Member));
                // Cut planes are emitted only when the member reference is set. Otherwise output 1
                // stays empty.
                if (GHConnMemGoo.Value.Member != null)
                    DA.SetDataList(1, GHConnMemGoo.Value.CutPlanes);
                if (GHConnMemGoo.Value.Plates != null)
                    DA.SetDataList(2, GHConnMemGoo.Value.Plates.ConvertAll(x => new GH_IdeaPlate(x)));
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.point_wrench_iom;
        public override Guid ComponentGuid => new Guid("312BFF78-C2FC-4422-8B54-AA37ED1C0D08");
    }
}
