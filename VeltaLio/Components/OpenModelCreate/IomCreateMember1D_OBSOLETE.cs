/*
 * Builds one 1D member from a line or polyline and a cross section, using only the curve, cross
 * section, LCS vector, type and name inputs. The curve is split into straight LineCurve segments,
 * one per polyline span. The cross section is then required, and the remaining inputs are read
 * before RhinoMember is constructed with an empty element id list. The member is wrapped in
 * GH_IdeaMember1d and set on the single output.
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

/// <summary>
/// The Obsolete attribute raises compiler warnings wherever this class is referenced; together with
/// hidden exposure it keeps the component off the toolbar while saved definitions still load it.
/// </summary>
[Obsolete("This component has been obsoleted. Please use the non-obsolete version of this component. This version will be removed in a future release.")]
public class IomCreateMember1D_OBSOLETE : GH_Component
{
    public IomCreateMember1D_OBSOLETE()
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

        // Only the curve, cross section and type (indices 0, 1 and 6) are required, and type also
        // registers a default of 0.
        pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = pManager[7].Optional = true;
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
        string name = "";

        if (!DA.GetData(0, ref memberCurve))
            return;

        List<LineCurve> memberCurves = new List<LineCurve>();

        // A non-linear curve logs an error and ends processing.
        if (memberCurve.IsLinear(0.001))
        {
            // A polyline of n points is split into n - 1 segments from consecutive point pairs; an
            // invalid polyline adds none.
            if (memberCurve.IsPolyline())
            {
                memberCurve.TryGetPolyline(out var memberPoly);
                if (memberPoly.IsValid)
                {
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
                // A linear curve that is not a polyline becomes one segment between its start and
                // end points.
                memberCurves.Add(new LineCurve(memberCurve.PointAtStart, memberCurve.PointAtEnd));
            }
        }
        else
        {
            AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Curve input must be linear. Either line-like curve or linear Polyline");
            return;
        }

        GH_IdeaCrossSection crossSection = null;
        // If the cross section input is missing, crossSection stays null and nothing is output.
        if (!DA.GetData(1, ref crossSection))
            return;

        DA.GetData(2, ref orientationVector);
        // Type and name are read from indices 6 and 7, which matches their registration order.
        DA.GetData(6, ref memberType);
        DA.GetData(7, ref name);

        // A new empty list is passed for element ids, so no ids are tied to the segments.
        RhinoMember member = new RhinoMember(memberCurves, crossSection.Value, orientationVector, (Member1DType)memberType, new List<int>(), name);

        DA.SetData(0, new GH_IdeaMember1d(member));
    }

    protected override Bitmap Icon => Resources.member_add;

    /// <summary>
    /// Grasshopper finds saved instances by this id, so it must stay unchanged.
    /// </summary>
    public override Guid ComponentGuid => new Guid("{1d4e98e0-fe73-4662-bb8d-84b4fd8a4fcc}");

}
