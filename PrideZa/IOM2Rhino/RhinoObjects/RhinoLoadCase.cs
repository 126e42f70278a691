/*
 * Wraps an IOM load case, linking it to a RhinoLoadGroup and holding its type, sub-type, variable
 * type and description. It is read from an IOM load case or built from values. SetIomObject copies
 * the fields back and references the group through the group's IOM object. As an ILoading it can
 * appear in load combinations, where its ReferenceElement identifies it.
 */
using System;
using IdeaRS.OpenModel;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.OpenModelRS;
using ILoading = PrideZa.IOM2Rhino.Interfaces.ILoading;


namespace PrideZa.IOM2Rhino.RhinoObjects;

public class RhinoLoadCase : OpenModelObject<IOM.Loading.LoadCase>, ILoading
{
    public RhinoLoadGroup LoadGroup;

    public IOM.Loading.LoadCaseType LoadCaseType;

    /// <summary>
    /// Built anew on each read from the current Id, so it follows any later Id change.
    /// </summary>
    public ReferenceElement ReferenceElement => new() { TypeName = "LoadCase", Id = Id };

    /// <summary>
    /// These defaults are overwritten by both constructors.
    /// </summary>
    public IOM.Loading.LoadCaseSubType LoadCaseSubType = IOM.Loading.LoadCaseSubType.Accidental;

    public IOM.Loading.VariableType VariableType = IOM.Loading.VariableType.Exclusive;

    public string Description = "";


    public RhinoLoadCase(IOM.Loading.LoadCase loadCase, RhinoLoadGroup loadGroup) : base(loadCase, loadCase.Name)
    {
        LoadGroup = loadGroup;
        LoadCaseType = loadCase.LoadType;
        LoadCaseSubType = loadCase.Type;
        VariableType = loadCase.Variable;
        Description = loadCase.Description;
    }

    public RhinoLoadCase(int id,
        string name,
        RhinoLoadGroup loadGroup,
        IOM.Loading.LoadCaseType type,
        IOM.Loading.LoadCaseSubType subType,
        IOM.Loading.VariableType variableType,
        string description) : base(name, id)
    {
        _iomObject = new IOM.Loading.LoadCase();

        LoadGroup = loadGroup;
        LoadCaseType = type;
        LoadCaseSubType = subType;
        VariableType = variableType;
        Description = description;
    }

    /// <summary>
    /// LoadGroup must be set and its IOM object present, since the group reference is built from
    /// it.
    /// </summary>
    internal override void SetIomObject()
    {
        _iomObject.Id = Id;
        _iomObject.Name = Name;
        _iomObject.LoadGroup = new ReferenceElement(LoadGroup.IomObject);
        _iomObject.LoadType = LoadCaseType;
        _iomObject.Type = LoadCaseSubType;
        _iomObject.Variable = VariableType;
        _iomObject.Description = Description;
    }

    public override string DefaultPrefix()
    {
        return "LoadCase";
    }

    public override object Duplicate()
    {
        // The copy keeps the same Id and the same LoadGroup object.
        return new RhinoLoadCase(Id, Name, LoadGroup, LoadCaseType, LoadCaseSubType, VariableType, Description);
    }
}
