/*
 * Ties an IOM 1D element to one RhinoSegment3D, which supplies its centreline and local coordinate
 * system. An element is read from an open model, built from a line and a direction, or wrapped
 * around an existing segment. On export the element and its segment are both added to the model.
 * SetIomObject gives the segment the element's Id before referencing it.
 */
using System.Drawing;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino;
using Rhino.Geometry;
using IOMLineSegment3D = IdeaRS.OpenModel.Geometry3D.LineSegment3D;
using IOMSegment3D = IdeaRS.OpenModel.Geometry3D.Segment3D;
using IOMOpenModel = IdeaRS.OpenModel.OpenModel;
using IOMElement1D = IdeaRS.OpenModel.Model.Element1D;
using PrideZa.IOM2Rhino.Factories;

namespace PrideZa.IOM2Rhino.RhinoObjects;

public class RhinoElement : OpenModelObject<IOMElement1D>
/// <summary>
/// Class containing elements centeline curve and IOM 
/// </summary>
{
    public override string DefaultPrefix() => "Element";

    public override string GetLayerName() => base.GetLayerName() + "::Element1D";

    public override Color GetLayerColor() => Color.Green;
    
    internal RhinoSegment3D _segment;
    
    /// <summary>
    /// The IOM segment is cast with `as`, so any segment that is not a LineSegment3D reaches
    /// RhinoSegment3D as null.
    /// </summary>
    internal RhinoElement(IOMElement1D iomElement, IOMSegment3D segment, IOMOpenModel model,
        PointStorage pointStorage) : base(iomElement, iomElement.Name)
    {
        _segment = new RhinoSegment3D(segment as IOMLineSegment3D, model, pointStorage);
    }

    /// <summary>
    /// Starts with id 0 and a new IOM element; the local axis direction is handed to the segment.
    /// </summary>
    public RhinoElement(LineCurve centreLine, Vector3d lCSDirection, string name) : base(name, 0)
    {
        _iomObject = new();
        _segment = new RhinoSegment3D(centreLine, lCSDirection);
    }

    public RhinoElement(RhinoSegment3D segment, string name, int id = 0) : base(name, id)
    {
        _iomObject = new();
        _segment = segment;
    }

    public LineCurve Centreline => _segment.Centreline;

    public Plane CoordinateSystem => _segment.CoordinateSystem;

    public override void AddToOpenModel(IOMOpenModel model)
    {
        // Both the element and its segment are added, since the element holds only a reference to
        // the segment.
        base.AddToOpenModel(model);
        _segment.AddToOpenModel(model);
    }

    public override void BakeToRhino(Rhino.RhinoDoc doc, RhinoImportOptions options)
    {
        // Only the centreline curve is baked; the options are not used here.
        doc.Objects.AddCurve(Centreline, GetObjectAttributes(doc));
    }

    internal override void SetIomObject()
    {
        _iomObject.Name = Name;
        _iomObject.Id = Id;
        // Segment and element end up sharing the same Id, which is set before the segment
        // reference is taken.
        setSegmentId();
        _iomObject.Segment = new IdeaRS.OpenModel.ReferenceElement(_segment.IomObject);
    }

    private void setSegmentId()
    {
        _segment.Id = Id;
    }

    /// <summary>
    /// The copy gets a segment of its own between the same points and resets the id to 0.
    /// </summary>
    public override object Duplicate()
    {
        var segment = (RhinoSegment3D)_segment.Duplicate();
        // Gives the copied segment a new IOM line segment, so the copy's segment data is written
        // there.
        segment._iomObject = new IOMLineSegment3D();
        return new RhinoElement(segment, Name, 0);
    }
}
