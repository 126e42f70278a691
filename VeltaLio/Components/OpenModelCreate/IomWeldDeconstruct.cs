/*
 * Grasshopper component that splits one wrapped weld into its line, the two parts it joins, its
 * weld property and its name. The weld returns its parts as the IConnectedPart interface. Each
 * part is tested by type and put into plate or connected-member goo, so downstream components get
 * the matching wrapper.
 */
using Grasshopper.Kernel;
using System;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino.Interfaces;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomWeldDeconstruct : GH_Component
    {
        public IomWeldDeconstruct()
          : base("Deconstruct Weld (IOM)", "WelddDec",
              "Deconstruct Weld Data",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary | GH_Exposure.obscure;
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Weld", "W", "Weld Data to be deconstructed", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddCurveParameter("Line", "L", "List of lines to Create Weld", GH_ParamAccess.item);
            pManager.AddGenericParameter("Part 1", "1", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
            pManager.AddGenericParameter("Part 2", "2", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weld Prop", "W", "Weld Property", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);


        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaWeld w = null;
            if (DA.GetData(0, ref w))
            {
                DA.SetData(0, w.Value.Line);

                IConnectedPart p1 = w.Value.PartOne;
                IConnectedPart p2 = w.Value.PartTwo;

                IGH_ConnectedPart ghp1 = null;
                // Only plates and connected members are recognised; any other part type leaves
                // ghp1 null, and output 1 then receives null.
                if(p1 is RhinoPlate p1Plate)
                {
                    ghp1 = new GH_IdeaPlate(p1Plate);
                }
                else if(p1 is RhinoConnectedMember p1Conn)
                {
                    ghp1 = new GH_IdeaConnectedMember(p1Conn);
                }
                // The second part gets the same test, on its own, so one part output can be filled
                // while the other is null.
                IGH_ConnectedPart ghp2 = null;
                if (p2 is RhinoPlate p2Plate)
                {
                    ghp2 = new GH_IdeaPlate(p2Plate);
                }
                else if (p2 is RhinoConnectedMember p2Conn)
                {
                    ghp2 = new GH_IdeaConnectedMember(p2Conn);
                }
                

                DA.SetData(1, ghp1);
                DA.SetData(2, ghp2);
                // The weld property goes into a new goo, and the name on output 4 comes from the
                // goo w, not from w.Value.
                DA.SetData(3,new GH_IdeaWeldProp(w.Value.WeldProperty));
                DA.SetData(4, w.Name);
            }
            
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.weld_deconstruct;


        /// <summary>
        /// Saved definitions find the component by this GUID, so it has to stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{92b4cb91-3b00-4f74-9497-6e03b1a3a2f9}");
    }


}
