/*
 * Splits a cut wrapper into the object being modified and the object doing the cut, and sends them
 * to outputs 0 and 1. Each side goes through the same type switch. A plate is wrapped as plate goo
 * and a connected member as connected-member goo. Any other type adds an error message and leaves
 * that output empty. The two sides are handled independently, so one can succeed while the other
 * reports an error.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Exceptions;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using System;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCutDeconstruct : GH_Component
    {
        public IomCutDeconstruct() : base("Deconstruct Cut (IOM)", "DecCon", "Deconstruct an IOM Cut", "IDEA StatiCa", "  Open Model Create") { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Cut", "C", "IOM Cut to Deconstruct", GH_ParamAccess.item);
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary | GH_Exposure.obscure;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Modified Object", "M", "Object which is being Modified by Cut", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cutting Object", "C", "Object which is Cut", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaCut cutGoo = null;
            if (DA.GetData(0, ref cutGoo))
            {
                // Both ends are typed as ICuttingObject, so the concrete type must be tested
                // before the object can be wrapped.
                ICuttingObject cuttingObject = cutGoo.Value.CuttingObject;
                ICuttingObject modifiedObject = cutGoo.Value.ModifedObject;
                // Plate is tested before connected member. Any other implementation falls through
                // to the error branch, and processing then continues with the cutting object.
                if (modifiedObject is RhinoPlate modifiedPlate)
                {
                    DA.SetData(0, new GH_IdeaPlate(modifiedPlate));
                }
                else if (modifiedObject is RhinoConnectedMember modifiedMember)
                {
                    DA.SetData(0, new GH_IdeaConnectedMember(modifiedMember));
                }
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cutting Object not supported");

                // Same dispatch as for the modified object, but the result goes to output 1.
                if (cuttingObject is RhinoPlate cuttingPlate)
                    DA.SetData(1, new GH_IdeaPlate(cuttingPlate));
                else if (cuttingObject is RhinoConnectedMember cuttingMember)
                    DA.SetData(1, new GH_IdeaConnectedMember(cuttingMember));
                else
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Cutting Object not supported");
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cut_wrench;
        public override Guid ComponentGuid => new Guid("4566FBB2-F75A-42FE-8A9D-EDE679760383");
    }
}
