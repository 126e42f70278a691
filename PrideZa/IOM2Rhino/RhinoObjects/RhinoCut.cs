/*
 * Represents a beam-by-beam cut inside a connection. One cutting object trims a modified object,
 * and the cut carries a method, orientation, cut part, offset, member extension and an optional
 * weld. Imported cuts resolve their two references against the owning connection point. Cuts built
 * in code take both objects directly. SetIomObject later writes all of this back into the wrapped
 * IOM cut.
 */
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino;
using Rhino.Geometry;


namespace PrideZa.IOM2Rhino.RhinoObjects;

public class RhinoCut : OpenModelObject<CutWrapper>
{
    /// <summary>
    /// Weld settings reach the IOM cut only when IsWelded is true.
    /// </summary>
    public RhinoWeld.RhinoWeldProperty WeldProperty { get; set; }
    public CutMethod CutMethod { get; set; }
    public CutOrientation CutOrientation { get; set; }
    public CutPart CutPart { get; set; }

    public bool ExtendBeforeCut { get; set; }

    private Plane _cutPlane = new Plane();

    private ICuttingObject _cuttingObject;

    private string _cuttingObjectGuid;

    private ICuttingObject _modifiedObject;

    private string _modifiedObjectGuid;

    public double Offset = 0;

    public bool IsWelded = false;

    /// <summary>
    /// The connection point must be stored before processCut runs, because resolving both
    /// references goes through it.
    /// </summary>
    public RhinoCut(CutBeamByBeamData iomCut, RhinoConnectionPoint conPoint) : base(
        new CutWrapper(iomCut), iomCut.Name)
    {
        _connectionPoint = conPoint;
        processCut();
    }

    /// <summary>
    /// Resolves the cutter and the modified object, then copies the remaining cut settings out of
    /// the wrapped IOM data. A reference whose TypeName is exactly "BeamData" is looked up among
    /// the connection point's connected members by Id; any other type name is treated as a plate.
    /// The weld property is built from thickness and weld type even when the cut is not welded.
    /// </summary>
    private void processCut()
    {
        ReferenceElement cuttingRef = _iomObject.CuttingObject;
        ReferenceElement modifiedRef = _iomObject.ModifiedObject;
        if (cuttingRef.TypeName == "BeamData")
            _cuttingObject = GetReferenceObjectConnectedMember(cuttingRef);
        else
            _cuttingObject = GetReferenceObjectPlate(cuttingRef);

        if (modifiedRef.TypeName == "BeamData")
            _modifiedObject = GetReferenceObjectConnectedMember(modifiedRef);
        else
            _modifiedObject = GetReferenceObjectPlate(modifiedRef);

        Offset = _iomObject.Offset;
        IsWelded = IomObject.IsWeld;
        WeldProperty = new RhinoWeld.RhinoWeldProperty(_iomObject.WeldThickness, null, _iomObject.WeldType);
        CutMethod = _iomObject.Method;
        CutOrientation = _iomObject.Orientation;
        CutPart = _iomObject.CutPart;
        ExtendBeforeCut = _iomObject.ExtendMember;
    }

    /// <summary>
    /// Builds a cut from objects already in Rhino, with id 0 and an empty IOM cut that SetIomObject
    /// fills later. Both cutter and modified object must be non-null, because their OriginalModelId
    /// is read here.
    /// </summary>
    public RhinoCut(ICuttingObject modifiedObject, ICuttingObject cutter, CutMethod method, bool extendMember,
        CutOrientation orientation,
        CutPart cutPart, double offset, bool isWelded, RhinoWeld.RhinoWeldProperty weldprop, string name) : base(name, 0)
    {
        _iomObject = new CutWrapper(new CutBeamByBeamData());
        _cuttingObject = cutter;
        _cuttingObjectGuid = cutter.OriginalModelId;
        _modifiedObject = modifiedObject;
        _modifiedObjectGuid = modifiedObject.OriginalModelId;
        Offset = offset;
        IsWelded = isWelded;
        WeldProperty = weldprop;
        CutMethod = method;
        CutOrientation = orientation;
        CutPart = cutPart;
        ExtendBeforeCut = extendMember;
    }

    public override string GetLayerName()
    {
        return base.GetLayerName() + "::CutBeamByBeam";
    }

    public ICuttingObject CuttingObject
    {
        get => _cuttingObject;
        set => _cuttingObject = value;
    }

    public ICuttingObject ModifedObject
    {
        get => _modifiedObject;
        set => _modifiedObject = value;
    }
        
    private RhinoConnectedMember GetReferenceObjectConnectedMember(ReferenceElement connectedMemberRef)
    {
        return _connectionPoint._connectedMembers.GetById(connectedMemberRef.Id);
    }
    private RhinoPlate GetReferenceObjectPlate(ReferenceElement element)
    {
        return _connectionPoint.GetPlate(element.Id);
    }

    /// <summary>
    /// References are rebuilt on every call from the current objects' IOM type name and ObjectId,
    /// so replacing CuttingObject or ModifedObject takes effect at the next write.
    /// </summary>
    internal override void SetIomObject()
    {
        _iomObject.CuttingObject = new ReferenceElement()
        {
            TypeName = CuttingObject.GetIOMType().Name, Id = CuttingObject.ObjectId()
        };

        _iomObject.ModifiedObject = new ReferenceElement()
        {
            TypeName = ModifedObject.GetIOMType().Name, Id = ModifedObject.ObjectId()
        };
        
        _iomObject.Offset = Offset;
        _iomObject.Name = Name;
        // Weld thickness and type are written only for welded cuts; otherwise the wrapper keeps
        // whatever weld values it already held.
        _iomObject.IsWeld = IsWelded;
        if (IsWelded)
        {
            _iomObject.WeldThickness = WeldProperty.Thickness;
            _iomObject.WeldType = WeldProperty.GetIOMWeldType();
        }

        _iomObject.Method = CutMethod;
        _iomObject.Orientation = CutOrientation;
        _iomObject.CutPart = CutPart;

        _iomObject.ExtendMember = ExtendBeforeCut;
    }

    public override string DefaultPrefix()
    {
        return "Cut";
    }

    /// <summary>
    /// The copy goes through the code-side constructor, so it refers to the same cutter and
    /// modified object, gets id 0 and starts with a new IOM cut.
    /// </summary>
    public override object Duplicate()
    {
        return new RhinoCut(_modifiedObject, _cuttingObject, CutMethod, ExtendBeforeCut, CutOrientation, CutPart, Offset,
            IsWelded, WeldProperty, Name);
    }
}
