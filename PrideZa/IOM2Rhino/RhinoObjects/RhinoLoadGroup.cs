/*
 * Wraps an IOM load group: its relation, its group type and four partial factors, each defaulting
 * to 1. Groups are read from an IOM load group or built from values, and SetIomObject copies every
 * field back. Load cases refer to a group through its IOM object.
 */
using PrideZa.IOM2Rhino.OpenModelRS;

namespace PrideZa.IOM2Rhino.RhinoObjects;

public class RhinoLoadGroup : OpenModelObject<IOM.Loading.LoadGroup>
{
    public IOM.Loading.Relation Relation;

    public IOM.Loading.LoadGroupType LoadGroupType;

    /// <summary>
    /// These stay at 1 unless a constructor supplies other values; the parameterless constructor
    /// leaves all four at 1.
    /// </summary>
    public double GammaQ = 1;
    public double Dzeta = 1;
    public double GammaGinf = 1;
    public double GammaGSup = 1;

    public RhinoLoadGroup()
    {
    }

    public RhinoLoadGroup(int id, string name, IOM.Loading.Relation relation, IOM.Loading.LoadGroupType type, double gammaQ = 1, double dzeta = 1, double gammaGinf = 1, double gammaGSup = 1) : base(name, id)
    {
        // Groups built here use the LoadGroupEC type.
        _iomObject = new IOM.Loading.LoadGroupEC();
        Relation = relation;
        LoadGroupType = type;
        GammaQ = gammaQ;
        Dzeta = dzeta;
        GammaGinf = gammaGinf;
        GammaGSup = gammaGSup;
    }

    public RhinoLoadGroup(IOM.Loading.LoadGroup loadgroup) : base(loadgroup, loadgroup.Name)
    {
        Relation = loadgroup.Relation;
        LoadGroupType = loadgroup.GroupType;
        GammaQ = loadgroup.GammaQ;
        GammaGinf = loadgroup.GammaGInf;
        GammaGSup = loadgroup.GammaGSup;
        Dzeta = loadgroup.Dzeta;
    }

    internal override void SetIomObject()
    {
        _iomObject.Id = Id;
        _iomObject.Name = Name;
        _iomObject.GroupType = LoadGroupType;
        _iomObject.Relation = Relation;
        _iomObject.GammaQ = GammaQ;
        _iomObject.Dzeta = Dzeta;
        _iomObject.GammaGInf = GammaGinf;
        _iomObject.GammaGSup = GammaGSup;
    }

    public override string DefaultPrefix()
    {
        return "LoadGroup";
    }

    public override object Duplicate()
    {
        // The copy keeps the same Id as the original.
        return new RhinoLoadGroup(Id, Name, Relation, LoadGroupType, GammaQ, Dzeta, GammaGinf, GammaGSup);
    }
}
