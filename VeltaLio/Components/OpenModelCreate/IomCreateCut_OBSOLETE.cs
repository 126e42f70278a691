/*
 * Builds the same kind of cut as the current cut component, but from a shorter input list with no
 * extend flag and no name. SolveInstance unwraps the modified and cutting parts into
 * ICuttingObject values, reads method, orientation, part, offset and an optional weld property,
 * and outputs a GH_IdeaCut around a RhinoCut. Because extend and name are absent, every index from
 * orientation onwards is one lower than in the current component, and the reads below use those
 * shifted numbers.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using static PrideZa.IOM2Rhino.RhinoObjects.RhinoWeld;
using VeltaLio.GHGoo;
using System;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCreateCut_OBSOLETE : GH_Component
    {
        public IomCreateCut_OBSOLETE()
          : base("Create Cut (IOM)", "Cut",
            "Create a Cut between a Connection Parts",
            "IDEA StatiCa", "  Open Model Create")
        {
        }

        /// <summary>
        /// Hidden exposure keeps the component off the toolbar, while its registered type and Guid
        /// remain.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Modified Object", "M", "Member or Plate to be Modified by the Cut.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cutting Object", "C", "Member or Plate which is used to base cutting of Member", GH_ParamAccess.item);

            pManager.AddIntegerParameter("Cut Method", "M", GrasshopperExtensions.ToGhEnum<CutMethod>(out string[] methodName, out int[] methodValue), GH_ParamAccess.item, 0);
            pManager[2].AddNamedValuesFromEnum(methodName, methodValue);

            // Orientation takes index 3 here, where the current component has the extend flag.
            pManager.AddIntegerParameter("Cut Orientation", "O", GrasshopperExtensions.ToGhEnum<CutOrientation>(out string[] orientationName, out int[] orientationValue), GH_ParamAccess.item, 0);
            pManager[3].AddNamedValuesFromEnum(orientationName, orientationValue);

            pManager.AddIntegerParameter("Cut Part", "P", GrasshopperExtensions.ToGhEnum<CutPart>(out string[] partName, out int[] partValue), GH_ParamAccess.item, (int)CutPart.All);
            pManager[4].AddNamedValuesFromEnum(partName, partValue);

            pManager.AddNumberParameter("Offset", "O", "Cut Offset", GH_ParamAccess.item, 0);

            pManager.AddGenericParameter("Weld Prop", "P", " Optional Weld Property to be applied to Weld", GH_ParamAccess.item);

            // Index 6 is the weld property, the only optional input in this component.
            pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Cut", "C", "Member or Plate Cut To Be provided into Connection Component");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo? modifiedObject = null;
            IGH_Goo? cuttingObject = null;

            // A failed read leaves null, which no type pattern below matches, so that input ends
            // in a warning.
            DA.GetData(0, ref modifiedObject);
            DA.GetData(1, ref cuttingObject);

            ICuttingObject? modifiedRhino;
            if (modifiedObject is GH_IdeaPlate modifiedGhPlate)
            {
                modifiedRhino = modifiedGhPlate.Value;
            }
            else if (modifiedObject is GH_IdeaConnectedMember modifiedGhConnectedMember)
            {
                modifiedRhino = modifiedGhConnectedMember.Value;
            }
            else if (modifiedObject is GH_IdeaStiffeningMember modifiedGhStiffeningMember)
            {
                modifiedRhino = modifiedGhStiffeningMember.Value;
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide Plate or Connected Member");
                return;
            }

            // The cutting side also accepts a negative volume member, which the modified side does
            // not.
            ICuttingObject? cuttingRhino;
            if (cuttingObject is GH_IdeaPlate cuttingGhPlate)
            {
                cuttingRhino = cuttingGhPlate.Value;
            }
            else if (cuttingObject is GH_IdeaConnectedMember cuttingGhConnectedMember)
            {
                cuttingRhino = cuttingGhConnectedMember.Value;
            }
            else if (cuttingObject is GH_IdeaStiffeningMember cuttingGhStiffeningMember)
            {
                cuttingRhino = cuttingGhStiffeningMember.Value;
            }
            else if (cuttingObject is GH_IdeaNegativeVolumeMember cuttingGhNegativeVolumeMember)
            {
                cuttingRhino = cuttingGhNegativeVolumeMember.Value;
            }
            else
            {
                // This is the same message as for the modified object, so the warning text alone
                // does not tell which input was rejected.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide Plate or Connected Member");
                return;
            }

            int cutMethodValue = 0;
            DA.GetData(2, ref cutMethodValue);
            CutMethod cutMethod = (CutMethod)cutMethodValue;

            int cutOrientationValue = 0;
            // Read from index 3 to follow this component's own registration order.
            DA.GetData(3, ref cutOrientationValue);
            CutOrientation cutOrientation = (CutOrientation)cutOrientationValue;

            int cutPartValue = 0;
            DA.GetData(4, ref cutPartValue);
            CutPart cutPart = (CutPart)cutPartValue;

            double offset = 0;
            DA.GetData(5, ref offset);

            RhinoWeldProperty? weldProperty = null;
            bool setWelding = false;
            GH_IdeaWeldProp? iomWeldProp = null;
            // A true return means a weld property was supplied, which is what the welding flag
            // records.
            if (DA.GetData(6, ref iomWeldProp))
            {
                setWelding = true;
                weldProperty = iomWeldProp.Value;
            }

            // Extend is fixed to false and the name to an empty string, since this component takes
            // neither as input.
            RhinoCut rhinoObject = new(modifiedRhino, cuttingRhino, cutMethod, false, cutOrientation, cutPart, offset, setWelding, weldProperty, "");
            DA.SetData(0, new GH_IdeaCut(rhinoObject));
        }

        /// <summary>
        /// Differs from the current cut component's Guid, which keeps the two registered as
        /// separate component types.
        /// </summary>
        public override Guid ComponentGuid => new("{3369418f-ef5b-4234-b726-427eb165cb80}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cut_add;
    }
}
