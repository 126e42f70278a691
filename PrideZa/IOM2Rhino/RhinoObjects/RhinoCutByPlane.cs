/*
 * Holds a planar cut on a connected member: a Rhino plane plus an offset and a cut orientation,
 * converted to and from the IOM CutData point-and-normal form.
 */
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.OpenModelRS;
using System;
using static PrideZa.IOM2Rhino.Convert;

namespace PrideZa.IOM2Rhino.RhinoObjects;

public class RhinoCutByPlane : OpenModelObject<CutDataWrapper>
{
    public RhinoConnectedMember ConnectedMember { get; }

    private Rhino.Geometry.Plane _cutPlane;

    public double Offset = 0;

    public CutOrientation CutOrientation;

    /// <summary>
    /// Imported cuts rebuild the plane from the stored point and normal and get an empty name;
    /// ConnectedMember stays null on this path.
    /// </summary>
    public RhinoCutByPlane(CutData cutData) : base(new CutDataWrapper(cutData), "")
    {
        _cutPlane = new Rhino.Geometry.Plane(Convert.ToRhino(cutData.PlanePoint), Convert.ToRhino(cutData.NormalVector));

        Offset = cutData.Offset;
        CutOrientation = cutData.Direction;
    }

    public RhinoCutByPlane(RhinoConnectedMember connectedMember, Rhino.Geometry.Plane plane, double offset,
        CutOrientation cutOrientation = default)
    {
        _iomObject = new CutDataWrapper(new CutData());
        ConnectedMember = connectedMember;
        _cutPlane = plane;
        Offset = offset;
        CutOrientation = cutOrientation;
    }

    public Rhino.Geometry.Plane Plane
    {
        get { return _cutPlane; }
    }

    /// <summary>
    /// Only the plane's origin and normal are stored, so its in-plane X and Y axes are not kept;
    /// reading the data back builds the plane again from the normal alone.
    /// </summary>
    internal override void SetIomObject()
    {
        _iomObject.NormalVector = Convert.FromRhino(_cutPlane.Normal);
        _iomObject.PlanePoint = Convert.FromRhino(_cutPlane.Origin);
        _iomObject.Direction = CutOrientation;
        _iomObject.Offset = Offset;
    }
}
