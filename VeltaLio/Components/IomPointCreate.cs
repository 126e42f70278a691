/*
 * Grasshopper component that builds a RhinoConnectionPoint from an origin point, a list of wrapped
 * Member1D items and an optional name. It outputs the point wrapped as GH_IdeaConnectionPoint and
 * the point's connected members, each wrapped as GH_IdeaConnectedMember. Outputs are set only when
 * both the point and the member list are read.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.GHGoo.ConnectionModels;
using PrideZa.IOM2Rhino.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using System.Collections.Generic;
using System;
using Grasshopper.Kernel.Types;
using VeltaLio.Properties;
using System.Linq;

namespace VeltaLio.Components
{
    public class IomPointCreate : GH_Component
    {
        public IomPointCreate() : base("Create Connection Point (IOM)", "CP", "Create a Connection Point From a List of Member 1D's", "IDEA StatiCa", "  Open Model Create") { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Centre Point", "L", "Origin of Connection Point", GH_ParamAccess.item);
            pManager.AddGenericParameter("Member1Ds", "M", "Member 1D's to be apart of the Connection Point", GH_ParamAccess.list);
            pManager.AddGenericParameter("Name", "N", "Optional Name", GH_ParamAccess.item);
            // Only the name may be left unconnected; the point and member list are required.
            pManager[2].Optional = true;
        }
        /// <summary>
        /// Secondary exposure places the component in the second toolbar group of its panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection Point", "CP", "Connection Point", GH_ParamAccess.item);
            pManager.AddGenericParameter("Connected Members", "CM", "Connected Members in the Connection Point", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_IdeaMember1d> members1D = new List<GH_IdeaMember1d>();
            Rhino.Geometry.Point3d centre = Rhino.Geometry.Point3d.Unset;
            // If the point or the member list is missing, nothing is set and the outputs stay
            // empty.
            if (DA.GetData(0, ref centre)) {
                var rhinoPoint = new RhinoPoint(centre);
                if (DA.GetDataList(1, members1D)) {
                    string name = "";
                    // The return value is ignored, so an unconnected name keeps the empty string.
                    DA.GetData(2, ref name);
                    // Each goo is unwrapped through Value so that the connection point receives
                    // the underlying member objects.
                    var conPoint = new RhinoConnectionPoint(rhinoPoint, members1D.Select(x => x.Value).ToList(), name);
                    DA.SetData(0, new GH_IdeaConnectionPoint(conPoint));
                    // The connected members come from the new connection point itself, not from
                    // the input list.
                    DA.SetDataList(1, conPoint.GetConnectedMembers().ConvertAll(x => { return new GH_IdeaConnectedMember(x); }));
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => Resources.point_add;

        public override Guid ComponentGuid
        {
            get { return new Guid("{ea70a19e-27ed-4b33-a632-d272f74c5992}"); }
        }
    }
}
