/*
 * Builds one 1D member from a line or polyline and a cross section. SolveInstance first turns the
 * curve into a list of straight LineCurve segments, one per polyline span. It then reads the cross
 * section and the optional orientation, insertion point, offsets, offset reference, type and name
 * inputs, and checks any element ids against the segment count before passing everything to the
 * RhinoMember constructor. The integer inputs for insertion point, offset reference and type are
 * cast to library enums whose names and values appear on the parameters. The result is wrapped in
 * GH_IdeaMember1d for output 0.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel.Model;
using PrideZa.Grasshopper;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace VeltaLio.Components.OpenModelCreate;

public class IomCreateMember1D : GH_Component
{
    public IomCreateMember1D()
        : base("Create Member 1D (IOM)", "Member1D", "Create a 1D Member", "IDEA StatiCa", "  Open Model Create")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddCurveParameter("Line or Polyline", "L", "Provide a Line or Polyline to Create Member Elements. If a polyline is provided, 1 member will consist of multiple elements", GH_ParamAccess.item);
        pManager.AddGenericParameter("Cross Section", "C", "Cross Section to apply to the Member", GH_ParamAccess.item);
        pManager.AddVectorParameter("LCS Vector", "V", "Local Coordinate System orientation vector", GH_ParamAccess.item);


        // ListEnums returns the text used as this parameter's description and fills the name and
        // value arrays that the next line attaches to the input at index 3.
        pManager.AddIntegerParameter("Insertion Point", "IP", Tools.ListEnums(typeof(InsertionPoints), out string[] member1DPointsNames, out int[] member1DPointsVals), GH_ParamAccess.item, 0);
        
        pManager[3].AddNamedValuesFromEnum(member1DPointsNames, member1DPointsVals);

        pManager.AddVectorParameter("Offset Begin", "OA", "Eccentricity vector offset at the start of the member", GH_ParamAccess.item, Vector3d.Zero);

        pManager.AddVectorParameter("Offset End", "OB", "Eccentricity vector offset at the end of the member", GH_ParamAccess.item, Vector3d.Zero);

        pManager.AddIntegerParameter("Offset Reference", "OR", Tools.ListEnums(typeof(EccentricityReference), out string[] offsetReferenceNames, out int[] offsetReferenceVals), GH_ParamAccess.item, 0);

        pManager[6].AddNamedValuesFromEnum(offsetReferenceNames, offsetReferenceVals);


        pManager.AddIntegerParameter("Type", "T", Tools.ListEnums(typeof(Member1DType), out string[] member1DNames, out int[] member1DVals), GH_ParamAccess.item, 0);
        pManager[7].AddNamedValuesFromEnum(member1DNames, member1DVals);

        pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);

        pManager.AddIntegerParameter("Element Ids", "E", "[Optional] the Ids to be assigned to elements that make up the Member. Use this when you want to relate results that are provided on elements in the source app. Id list must match the number and order of the input polyline.", GH_ParamAccess.list);

        // Curve, cross section and type (indices 0, 1 and 7) are not marked optional; inputs 3 to
        // 7 also register default values of zero or Vector3d.Zero.
        pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[6].Optional = pManager[8].Optional = pManager[9].Optional = true;
    }

    public override GH_Exposure Exposure => GH_Exposure.secondary;

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddGenericParameter("Member1D", "M", "Open Model Member1D", GH_ParamAccess.item);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        Curve memberCurve = null;
        // Vector3d.Unset remains the orientation when no LCS vector is supplied and is passed
        // unchanged to RhinoMember.
        Vector3d orientationVector = Vector3d.Unset;
        int insertionPoint = 0;
        Vector3d offsetA = Vector3d.Zero;
        Vector3d offsetB = Vector3d.Zero;
        int offsetReference = 0;
        int memberType = 0;
        List<int> elementIDs = new List<int>();
        string name = "";

        if (!DA.GetData(0, ref memberCurve))
            return;

        List<LineCurve> memberCurves = new List<LineCurve>();

        // The curve must lie on a straight line within a tolerance of 0.001 before any segments
        // are built.
        if (memberCurve.IsLinear(0.001))
        {
            if (memberCurve.IsPolyline())
            {
                memberCurve.TryGetPolyline(out var memberPoly);
                if (memberPoly.IsValid)
                {
                    // A polyline of n points gives n - 1 segments, so 4 points give 3 LineCurves
                    // built from consecutive point pairs; an invalid polyline adds none.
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
                // A linear curve that is not a polyline becomes a single segment that uses only
                // its start and end points.
                memberCurves.Add(new LineCurve(memberCurve.PointAtStart, memberCurve.PointAtEnd));
            }
        }
        else
        {
            // Reports the error and returns, so no member is built from an empty segment list.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve input must be linear. Either line-like curve or linear Polyline");
            return;
        }

        GH_IdeaCrossSection crossSection = null;
        if (!DA.GetData(1, ref crossSection))
            return;

        // The GetData results for optional inputs are ignored, so an unsupplied input keeps its
        // registered default or the local value set above.
        DA.GetData(2, ref orientationVector);
        DA.GetData(3, ref insertionPoint);
        DA.GetData(4, ref offsetA);
        DA.GetData(5, ref offsetB);
        DA.GetData(6, ref offsetReference);
        DA.GetData(7, ref memberType);
        DA.GetData(8, ref name);

        // An empty Element Ids input skips the count check. A mismatched count raises an error
        // and no member is built.
        if (DA.GetDataList(9, elementIDs))
        {
            if (elementIDs.Count > 0)
            {
                // Ids pair with segments by count: a 4-point polyline gives 3 segments and needs
                // exactly 3 ids.
                if (memberCurves.Count != elementIDs.Count)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Number of Polyline segments does not match number of Element Ids provided.");
                    return;
                }
            }
        }
        
        // The integer inputs are cast straight to the enum types, so each chosen named value maps
        // to the enum member with that number; elementIDs may be empty here.
        RhinoMember member = new RhinoMember(memberCurves, crossSection.Value, orientationVector, (Member1DType)memberType, elementIDs, name,(IdeaRS.OpenModel.Model.InsertionPoints)insertionPoint,offsetA,offsetB,(IdeaRS.OpenModel.Model.EccentricityReference)offsetReference);

        DA.SetData(0, new GH_IdeaMember1d(member));
    }

    protected override Bitmap Icon => Resources.member_add;

    /// <summary>
    /// Grasshopper matches saved components by this id, so changing it breaks loading of existing
    /// definitions.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{A3B7E2F1-5C9D-4A8E-B6D2-1F0E3C7A9B54}");
    


}
