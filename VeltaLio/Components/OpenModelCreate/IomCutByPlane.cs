/*
 * Creates a cut-by-plane object that ties a connected member to a cutting plane, an offset and a
 * cut orientation, and outputs it wrapped in goo. A result appears only when a member is supplied
 * and a plane is supplied that is valid. The offset and orientation are read only after a plane
 * has been found. Orientation arrives as an integer picked from the enum's named values and is
 * cast to CutOrientation.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects;
using System;
using PrideZa.Grasshopper;
using IdeaRS.OpenModel.Connection;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCutByPlane : GH_Component
    {
        public IomCutByPlane() : base("Cut By Plane (IOM)", "CPln", "Cut and IOM Connected Member By a Plane", "IDEA StatiCa", "  Open Model Create") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connected Member", "CM", "IOM Connected Member", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Cut Plane", "C", "Member or Plate which is used to base cutting of Member", GH_ParamAccess.item);
            pManager.AddNumberParameter("Offset", "O", "Cut Offset", GH_ParamAccess.item, 0);
            // ListEnums fills the description and the named value lists. Those lists are then
            // attached to this integer input so users choose orientation by name.
            pManager.AddIntegerParameter("Cut Orientation", "O", Tools.ListEnums(typeof(CutOrientation), out var names, out var values), GH_ParamAccess.item, 0);
            pManager.WithNamedValues(names, values);
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary | GH_Exposure.obscure;
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Cut By Plane", "CP", "The Connected Member to Add Cut planes and plates too", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaConnectedMember conMem = null;
            if (DA.GetData(0, ref conMem))
            {
                // Starts as Unset so that the IsValid test below fails if no plane is delivered.
                Plane cutting = Plane.Unset;
                double offset = 0;
                int orientation = 0;

                // With no plane input, offset and orientation are never read and the output stays
                // empty.
                if (DA.GetData(1, ref cutting))
                {
                    DA.GetData(2, ref offset);
                    DA.GetData(3, ref orientation);
                    // A plane with invalid origin or axes produces no output and raises no
                    // message.
                    if (cutting.IsValid)
                    {
                        // The wrapped member object itself is passed in rather than a copy. Offset
                        // defaults to 0 and orientation to enum value 0.
                        RhinoCutByPlane newCutPlane = new RhinoCutByPlane(conMem.Value, cutting, offset, (CutOrientation)orientation);
                        DA.SetData(0, new GH_IdeaCutByPlane(newCutPlane));
                    }
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cut_plane;
        public override Guid ComponentGuid => new Guid("{6ea800dc-e924-4fdc-a669-25ea914cd870}");
    }
}
