/*
 * Base for fastener grids in a connection: a base plane, fastener positions in Rhino coordinates,
 * a length and the connected plates or members they join. Grids made in Rhino store all of these
 * directly. Imported grids leave plane and positions unset, and the BasePlane and Positions
 * getters fill both from the IOM grid on first use, each conversion writing both fields.
 * SetIomObject writes plane axes, length and positions back and expands connected members into IOM
 * references according to their cross-section.
 */
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using System.Collections.Generic;
using PrideZa.IOM2Rhino.OpenModelRS;
using Rhino.Geometry;
using Convert = PrideZa.IOM2Rhino.Convert;
using PrideZa.IOM2Rhino.Interfaces;

namespace PrideZa.IOM2Rhino.RhinoObjects;

public abstract class RhinoFastenerGrid<T> : OpenModelObject<T> where T : FastenerGridBase, new()
{
    /// <summary>
    /// A default Plane is not valid, so for imported grids the first read converts the IOM grid,
    /// and that conversion also replaces Positions.
    /// </summary>
    public Plane BasePlane
    {
        get
        {
            if (!_basePlane.IsValid)
            {
                Positions = Convert.ToRhino(_iomObject, out _basePlane);
            }
            return _basePlane;
        }
        private set
        {
            _basePlane = value;
        }
    }
   
    /// <summary>
    /// Null only for imported grids; the first read converts the IOM grid and also sets the base
    /// plane.
    /// </summary>
    public List<Point3d> Positions
    {
        get
        {
            if (_positions == null)
            {
                _positions = Convert.ToRhino(_iomObject, out _basePlane);
            }

            return _positions;
        }
        private set => _positions = value;
    }

    public List<IConnectedPart> ConnectedParts
    {
        get => _connectedParts;
        private set => _connectedParts = value;
    }
    
    /// <summary>
    /// Stored straight in the IOM object, so it can only be set once _iomObject exists.
    /// </summary>
    public double Length
    {
        get => _iomObject.Length;
        private set => _iomObject.Length = value;
    }
    
    private List<Point3d> _positions = new();
    
    private List<IConnectedPart> _connectedParts = new();
    
    private Plane _basePlane;

    protected RhinoFastenerGrid(RhinoConnectionPoint connectionPoint,
        List<Point3d> positions,
        Plane basePlane,
        List<IConnectedPart> connectedParts, string name, double length) : base(name, 0)
    {
        // BasePlane and Positions are set before _iomObject exists; their setters only touch
        // backing fields, so this order is allowed. Without a plane, it is taken through the
        // first three positions.
        _connectionPoint = connectionPoint;
        // Example: positions (0,0,0), (1,0,0), (0,1,0) with an invalid plane give a plane at the
        // origin with X along +X and normal +Z. With fewer than three positions an invalid plane
        // is kept, and the BasePlane getter will later rebuild plane and positions from
        // _iomObject.
        BasePlane = basePlane.IsValid || positions.Count < 3 ? basePlane : new Plane(positions[0], positions[1] - positions[0], positions[2] - positions[0]);
        _iomObject = new T();
        Positions = positions;
        ConnectedParts = connectedParts;
        // Must come after _iomObject is created, because the Length setter writes into it.
        Length = length;
    }

    /// <summary>
    /// Imported grids read their plane and positions lazily from the model data.
    /// </summary>
    protected RhinoFastenerGrid(T iomGrid, RhinoConnectionPoint connectionPoint) : base(iomGrid, iomGrid.Name)
    {
        _connectionPoint = connectionPoint;
        // Setting null makes the first Positions read convert the IOM grid.
        Positions = null;
        ConnectedParts = GetConnectedParts(iomGrid, connectionPoint);
    }

    /// <summary>
    /// References typed exactly "PlateData" become plates; every other type name is resolved as a
    /// connected member through its beam data Id.
    /// </summary>
    protected static List<IConnectedPart> GetConnectedParts(FastenerGridBase grid, RhinoConnectionPoint connectionPoint)
    {
        List<IConnectedPart> connectedParts = new();
        foreach (ReferenceElement refElem in grid.ConnectedParts)
        {
            if (refElem.TypeName == "PlateData")
            {
                connectedParts.Add(connectionPoint.GetPlate(refElem.Id));
            }
            else
            {
                connectedParts.Add(connectionPoint.GetConnectedMemberByBeamDataId(refElem.Id));
            }
        }

        return connectedParts;
    }

    internal override void SetIomObject()
    {
        _iomObject.Id = Id;
        _iomObject.Name = Name;
        // Reading BasePlane and Positions here can trigger the lazy conversion for imported grids.
        _iomObject.Origin = BasePlane.Origin.FromRhino();
        _iomObject.AxisX = BasePlane.XAxis.FromRhino();
        _iomObject.AxisY = BasePlane.YAxis.FromRhino();
        _iomObject.AxisZ = BasePlane.ZAxis.FromRhino();
        _iomObject.Length = Length;
        _iomObject.Positions = Positions.ConvertAll(x => x.FromRhino());

       // calculate connected parts
       Dictionary<int, int> modelIdsOccurence = new();
        foreach (IConnectedPart connectedPart in ConnectedParts)
        {
            if (connectedPart is RhinoConnectedMember connectedMember)
            {
                int memberId = connectedMember.ElementId();

                if (!modelIdsOccurence.ContainsKey(memberId))
                    modelIdsOccurence[memberId] = 0;

                modelIdsOccurence[memberId] += 1;
            }
        }

        List<ReferenceElement> referenceConnectedParts = new();
        HashSet<int> handledIds = new();
        foreach (IConnectedPart connectedPart in ConnectedParts)
        {
            string typeName = connectedPart.GetIOMType().Name; 
            int elementId = connectedPart.ElementId();
            if (connectedPart is RhinoConnectedMember member)
            {
                // A member listed more than once gets one reference per listing, whatever its
                // section: the same member listed twice gives two references.
                if (modelIdsOccurence[elementId] > 1)
                {
                    referenceConnectedParts.Add(new ReferenceElement()
                        { TypeName = typeName, Id = elementId });
                }
                else if (!handledIds.Contains(elementId))
                {
                    int subelemCount = GetSubElementCountForCrossSection(member);
                    for(int i = 0; i < subelemCount; i++)
                        referenceConnectedParts.Add(new ReferenceElement()
                        { TypeName = typeName, Id = elementId });

                    handledIds.Add(elementId);
                }
            }
            else
            {
                // Each plate entry gives exactly one reference.
                referenceConnectedParts.Add(new ReferenceElement() { TypeName = typeName, Id = elementId });
            }
        }

        _iomObject.ConnectedParts = referenceConnectedParts;


    }

    /// <summary>
    /// Members that have no member, no cross-section or a non-parametric cross-section count as one
    /// sub-element.
    /// </summary>
    static int GetSubElementCountForCrossSection(RhinoConnectedMember connectedMember)
    {
        if (connectedMember.Member?.CrossSection is RhinoCrossSectionParameteric parametric)
            return GetSubElementCountForType(parametric.CrossSectionType);
        return 1;
    }

    /// <summary>
    /// Sub-element counts by section family; any type not listed counts as 1.
    /// </summary>
    private static int GetSubElementCountForType(IdeaRS.OpenModel.CrossSection.CrossSectionType type)
    {
        switch (type)
        {
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.RolledI:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.WeldedI:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.AsymmetricI:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.HaunchedI:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.TaperedI:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.CastellatedI:
                return 3;
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.RolledChannel:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.WeldedChannel:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.ColdFormedChannel:
                return 3;
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.RolledAngle:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.WeldedTee:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.ColdFormedAngle:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.RolledTee:
                return 2;
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.WeldedBox:
            case IdeaRS.OpenModel.CrossSection.CrossSectionType.WeldedRectangularHollow:
                return 4;               
            default:
                return 1;
        }

    }
}
