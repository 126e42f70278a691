/*
 * Builds a plate object from a perimeter curve, optional opening curves, thickness, material,
 * position mode and name, and outputs it wrapped as plate goo. The perimeter is first turned into
 * a PolyCurve in one of three ways: used as is, rebuilt segment by segment from a polyline, or
 * approximated by arcs and lines. Its plane is then found with TryGetPlane. Openings are converted
 * the same way. Planarity failures only raise error messages; the plate is still constructed
 * afterwards. When the negative toggle is set, the finished plate is passed to a negative-volume
 * plate constructor and that result replaces it.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.RhinoObjects;
using System;
using System.Collections.Generic;
using Rhino;
using PrideZa.Grasshopper;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCreatePlate : GH_Component
    {
        public IomCreatePlate() : base("Create Plate (IOM)", "Plate", "Create an IOM Plate Data which can be Applied to an IOM Connection Data", "IDEA StatiCa", "  Open Model Create") { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Perimeter", "J", "List of Plates in the Connection", GH_ParamAccess.item);
            pManager.AddCurveParameter("Openings", "O", "List of Openings in the Plate (NOT INCLUDING BOLT OPENINGS)", GH_ParamAccess.list);
            pManager.AddNumberParameter("Thickness", "T", "Thickness of Plate", GH_ParamAccess.item, 0.010);
            pManager.AddBooleanParameter("Is Negative", "N", "Toggle to Create a Negative Volume Plate", GH_ParamAccess.item, false); ;
            pManager.AddGenericParameter("Material", "M", "Material to be used by Plate. (Material Should Be avaliable in IOM Model!)", GH_ParamAccess.item);
            // ListEnums writes the enum's names and values into the description, and
            // WithNamedValues attaches them to this integer input so users pick from named
            // options. The default 0 is later cast to the enum.
            pManager.AddIntegerParameter("Position", "Pos", Tools.ListEnums(typeof(RhinoPlate.PerimeterInputPosition), out var names, out var values), GH_ParamAccess.item, 0);
            pManager.WithNamedValues(names, values);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            // Only openings and name are optional. Thickness, negative toggle and position fall
            // back to their registered defaults.
            pManager[1].Optional = pManager[6].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Plate", "P", "Open Model Plate Data to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve curve = null;
            PolyCurve outline = null;
            List<Curve> openingCurves = new List<Curve>();
            List<PolyCurve> penetrationsToAdd = new List<PolyCurve>();
            
            // Without a perimeter curve no plate is produced and the output stays empty.
            if (DA.GetData(0, ref curve))
            {
                // Get Penetrations
                DA.GetDataList(1, openingCurves);
                // Ensure Curves are Planar
                Plane outlinePlane = Plane.Unset;
                
                // Convert Input Curve To IOM RhinoPlate specific type

                if (curve is PolyCurve rhinoPolyCurve)
                {
                    // The input instance is reused directly rather than copied into a new
                    // PolyCurve.
                    outline = rhinoPolyCurve;
                    // Ensure Plate Prrimeter square and flat
                    if (!outline.TryGetPlane(out outlinePlane))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Perimeter Curve is Not Planar. Ensure Curves are Planar");
                    }
                }
                else if (curve is PolylineCurve polylineCurve)
                {
                    outline = new PolyCurve();
                    // A polyline with n points gives n − 1 line segments. For example, a closed
                    // rectangle stored as 5 points (last equal to first) becomes 4 LineCurves.
                    for (int i = 0; i < polylineCurve.PointCount - 1; i++)
                    {
                        LineCurve line = new LineCurve(polylineCurve.Point(i), polylineCurve.Point(i + 1));
                        outline.Append(line);
                    }
                    // This branch uses an explicit 0.001 tolerance, while the other two branches
                    // use the TryGetPlane default.
                    if (!outline.TryGetPlane(out outlinePlane, 0.001))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Perimeter Curve is Not Planar. Ensure Curves are Planar");
                    }
                }
                else
                {
                    // Arguments are tolerance 0.1, angle tolerance 0.1 (radians), minimum segment
                    // length 0.025 and maximum segment length 1, all in model units. Arcs and
                    // circles therefore come back as short arc and line pieces.
                    outline = curve.ToArcsAndLines(0.1, 0.1, 0.025, 1);
                    if (!outline.TryGetPlane(out outlinePlane))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Perimeter Curve is Not Planar. Ensure Curves are Planar");
                    }
                }

                // Openings are converted per curve. A PolyCurve is kept as is and every other type
                // is approximated with the same arc-and-line settings as the perimeter.
                foreach (Curve pen in openingCurves)
                {
                    // Convert Input Curve To IOM RhinoPlate specific type
                    if (pen is PolyCurve rhinoPolyCurveOnly)
                    {
                        penetrationsToAdd.Add(rhinoPolyCurveOnly);
                    }
                    else
                    {
                        penetrationsToAdd.Add(pen.ToArcsAndLines(0.1, 0.1, 0.025, 1));
                    }
                    // Planarity is tested on the original opening curve, not on the converted one,
                    // and a failure only adds a message.
                    if (!pen.IsPlanar())
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve is Not Planar. Ensure Curves are Planar");
                    }
                }

                //Get Thickness
                double thickness = 0.010;
                // These locals keep their initial values when the matching GetData call finds
                // nothing. Thickness starts at 0.010, the same as the input default.
                string name = "";
                bool isNeg = false;
                GH_IdeaMaterial material = null;
                //Get Thickness
                DA.GetData(2, ref thickness);
                DA.GetData(3, ref isNeg);
                DA.GetData(4, ref material);
                //Get position
                int position = 0;
                DA.GetData(5, ref position);
                DA.GetData(6, ref name);
                //Create Plate
                RhinoPlate plate = new RhinoPlate(outline, penetrationsToAdd, outlinePlane, (RhinoPlate.PerimeterInputPosition)position, thickness, material.Value, "", name);
                if (isNeg)
                {
                    // The negative-volume plate is built from the finished plate, so it carries
                    // the same outline, openings, plane and thickness.
                    plate = new RhinoNegativeVolumePlate(plate);
                }
                //Set Output Data to Parameter 0
                DA.SetData(0, new GH_IdeaPlate(plate));
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.plate_add;
        public override Guid ComponentGuid => new Guid("{1aeabd0c-b24c-4b1b-a1f4-1d54b007b923}");
    }
}
