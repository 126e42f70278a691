/*
 * Turns Grasshopper inputs into one cut definition for a connection. The modified part and the
 * cutting part are unwrapped from their goo wrappers into ICuttingObject values, then the cut
 * method, extend flag, orientation, part selection, offset, optional weld property and name are
 * read and passed to a RhinoCut, which is output inside a GH_IdeaCut. Inputs are registered in a
 * fixed order and read back in SolveInstance by the same numeric indices, so inserting or moving a
 * parameter means updating the indices in both methods. An unsupported modified or cutting object
 * ends the solve with a warning and no output.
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
    public class IomCreateCut : GH_Component
    {
        public IomCreateCut()
          : base("Create Cut (IOM)", "Cut",
            "Create a Cut between a Connection Parts",
            "IDEA StatiCa", "  Open Model Create")
        {
        }

        /// <summary>
        /// Shows the component in the quinary exposure group of its panel, while the older cut
        /// component below is hidden.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Modified Object", "M", "Member or Plate to be Modified by the Cut.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Cutting Object", "C", "Member or Plate which is used to base cutting of Member", GH_ParamAccess.item);

            // ToGhEnum returns the enum's names and values, which are attached as named values to
            // the parameter just added at index 2, so the list offered to the user follows
            // CutMethod.
            pManager.AddIntegerParameter("Cut Method", "M", GrasshopperExtensions.ToGhEnum<CutMethod>(out string[] methodName, out int[] methodValue), GH_ParamAccess.item, 0);
            pManager[2].AddNamedValuesFromEnum(methodName, methodValue);

            pManager.AddBooleanParameter("Extend Member", "E", "Add an extend functionn working with the cut", GH_ParamAccess.item, false);

            pManager.AddIntegerParameter("Cut Orientation", "O", GrasshopperExtensions.ToGhEnum<CutOrientation>(out string[] orientationName, out int[] orientationValue), GH_ParamAccess.item, 0);
            pManager[4].AddNamedValuesFromEnum(orientationName, orientationValue);

            // Method and orientation default to 0, but the part selection defaults to CutPart.All.
            pManager.AddIntegerParameter("Cut Part", "P", GrasshopperExtensions.ToGhEnum<CutPart>(out string[] partName, out int[] partValue), GH_ParamAccess.item, (int)CutPart.All);
            pManager[5].AddNamedValuesFromEnum(partName, partValue);

            pManager.AddNumberParameter("Offset", "O", "Cut Offset", GH_ParamAccess.item, 0);

            pManager.AddGenericParameter("Weld Prop", "P", " Optional Weld Property to be applied to Weld", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name of Cut", GH_ParamAccess.item, "");

            // Only the weld property at index 7 is optional; the two objects must be supplied and
            // every other input has a default.
            pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.Register_GenericParam("Cut", "C", "Member or Plate Cut To Be provided into Connection Component");
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo? modifiedObject = null;
            IGH_Goo? cuttingObject = null;

            // If either read fails the variable stays null, and null matches none of the type
            // patterns below, so it lands in the warning branch.
            DA.GetData(0, ref modifiedObject);
            DA.GetData(1, ref cuttingObject);

            ICuttingObject? modifiedRhino;
            // The modified object may be a plate, connected member or stiffening member; the
            // cutting object additionally accepts a negative volume member.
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
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide Plate or Connected Member");
                return;
            }

            // The integer is cast to the enum as it is, with no range check; left untouched the
            // input gives 0.
            int cutMethodValue = 0;
            DA.GetData(2, ref cutMethodValue);
            CutMethod cutMethod = (CutMethod)cutMethodValue;

            bool extend = false;
            DA.GetData(3, ref extend);

            int cutOrientationValue = 0;
            DA.GetData(4, ref cutOrientationValue);
            CutOrientation cutOrientation = (CutOrientation)cutOrientationValue;

            int cutPartValue = 0;
            DA.GetData(5, ref cutPartValue);
            CutPart cutPart = (CutPart)cutPartValue;

            double offset = 0;
            DA.GetData(6, ref offset);

            RhinoWeldProperty? weldProperty = null;
            bool setWelding = false;
            GH_IdeaWeldProp? iomWeldProp = null;
            // GetData returns true only when a value was read from this optional input, so
            // setWelding records whether a weld property was supplied at all.
            if (DA.GetData(7, ref iomWeldProp))
            {
                setWelding = true;
                weldProperty = iomWeldProp.Value;
            }

            string name = "";
            DA.GetData(8, ref name);

            // The cut is built only after both objects resolved, so output 0 is set only on this
            // path and each early return leaves it empty.
            RhinoCut rhinoObject = new(modifiedRhino, cuttingRhino, cutMethod, extend, cutOrientation, cutPart, offset, setWelding, weldProperty, name);
            DA.SetData(0, new GH_IdeaCut(rhinoObject));
        }

        /// <summary>
        /// Grasshopper identifies the component type by this Guid, so it has to stay fixed and
        /// differ from the obsolete cut component's Guid.
        /// </summary>
        public override Guid ComponentGuid => new("{48f3fdea-ea18-4bfe-b04f-56b44e62aee6}");

        protected override System.Drawing.Bitmap Icon => Properties.Resources.cut_add;
    }
}
