/*
 * Builds one 1D member from a line or polyline, a cross section and optional element ids.
 * SolveInstance splits the curve into straight LineCurve segments, requires a cross section, and
 * reads the LCS vector, type and name. It accepts the id list only if the list is empty or has one
 * id per segment. RhinoMember receives the segments, section, vector, type, ids and name, and the
 * result is wrapped in GH_IdeaMember1d for output 0.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel.Model;
using PrideZa.Grasshopper;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using PrideZa.IOM2Rhino.RhinoObjects;
using Rhino.Geometry;

namespace VeltaLio.Components.OpenModelCreate;

[Obsolete("This component has been obsoleted. Please use the non-obsolete version of this component. This version will be removed in a future release.")]
public class IomCreateMember1D_OBSOLETE_V2 : GH_Component
{
    public IomCreateMember1D_OBSOLETE_V2()
        : base("Create Member 1D (IOM)", "Member1D", "Create a 1D Member", "IDEA StatiCa", "  Open Model Create")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddCurveParameter("Line or Polyline", "L", "Provide a Line or Polyline to Create Member Elements. If a polyline is provide 1 member will consist of multiple elements", GH_ParamAccess.item);
        pManager.AddGenericParameter("Cross Section", "C", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
        pManager.AddVectorParameter("LCS Vector", "V", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
        pManager.AddIntegerParameter("Alignment", "A", "Alignment. XXX Not Implemented", GH_ParamAccess.item);
        pManager.AddPlaneParameter("Offset A", "OA", "Vector offset at Start. XXX Not Implemented", GH_ParamAccess.item);
        pManager.AddPlaneParameter("Offset B", "OB", "Vector offset at End. XXX Not Implemented", GH_ParamAccess.item);

        pManager.AddIntegerParameter("Type", "T", Tools.ListEnums(typeof(Member1DType), out string[] member1DNames, out int[] member1DVals), GH_ParamAccess.item, 0);
        pManager[6].AddNamedValuesFromEnum(member1DNames, member1DVals);

        pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);

        // Ids use list access, so the whole list arrives in one SolveInstance call rather than one
        // id per call.
        pManager.AddIntegerParameter("Element Ids", "E", "[Optional] the Ids to be assigned to elements that make up the Memmber. Use this when you want to relate results that are provided on elements in the source app. Id list must match the number and order of the input polyline.", GH_ParamAccess.list);

        // Curve, cross section and type (indices 0, 1 and 6) stay required, while the id list at
        // index 8 is optional.
        pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[7].Optional = pManager[8].Optional = true;
    }

    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Member1D", "M", "Open Model Member1D", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        Curve memberCurve = null;
        Vector3d orientationVector = Vector3d.Unset;
        int memberType = 0;
        List<int> elementIDs = new List<int>();
        string name = "";

        if (!DA.GetData(0, ref memberCurve))
            return;

        List<LineCurve> memberCurves = new List<LineCurve>();

        // The curve must be straight within a tolerance of 0.001; otherwise an error is reported
        // and no member is built.
        if (memberCurve.IsLinear(0.001))
        {
            if (memberCurve.IsPolyline())
            {
                memberCurve.TryGetPolyline(out var memberPoly);
                if (memberPoly.IsValid)
                {
                    // Consecutive polyline points form the segments, so 5 points give 4 LineCurves
                    // in curve order.
                    for (int i = 0; i < memberPoly.Count - 1; i++)
                    {
                        Point3d p1 = memberPoly[i];
                        Point3d p2 = memberPoly[i + 1];

                        memberCurves.Add(new LineCurve(p1, p2));
                    }
                }
            }
            else
            {
                // A straight curve that is not a polyline gives a single segment from its start
                // point to its end point.
                memberCurves.Add(new LineCurve(memberCurve.PointAtStart, memberCurve.PointAtEnd));
            }
        }
        else
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve input must be linear. Either line-like curve or linear Polyline");
            return;
        }

        GH_IdeaCrossSection crossSection = null;
        if (!DA.GetData(1, ref crossSection))
            return;

        // The return values are ignored here, so unsupplied inputs keep Vector3d.Unset, the type
        // default of 0 and the empty name.
        DA.GetData(2, ref orientationVector);
        DA.GetData(6, ref memberType);
        DA.GetData(7, ref name);

        // Missing or empty ids skip the count check and reach RhinoMember as an empty list.
        if (DA.GetDataList(8, elementIDs))
        {
            if (elementIDs.Count > 0)
            {
                // A mismatch is reported and no member is created.
                if (memberCurves.Count != elementIDs.Count)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Number of Polyline segments does not match number of Element Ids provided.");
                    return;
                }
            }
        }

        // The count check above ensures that a non-empty id list has exactly one id for each
        // segment in memberCurves.
        RhinoMember member = new RhinoMember(memberCurves, crossSection.Value, orientationVector, (Member1DType)memberType, elementIDs, name);

        DA.SetData(0, new GH_IdeaMember1d(member));
    }
    
    protected override Bitmap Icon => Resources.member_add;
    /// <summary>
    /// Grasshopper matches saved instances by this id, so it must not change.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{1745FED4-0B6C-482A-BC08-74DE5B1AC2D9}");

}
