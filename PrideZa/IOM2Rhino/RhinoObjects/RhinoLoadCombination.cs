/*
 * Represents a load combination as a list of weighted items, each pointing through ILoading to a
 * load case or another combination. SetIomObject turns the items into IOM CombiItems numbered by
 * position. Each reference goes into the load-case or combination slot according to the loading's
 * type.
 */
using System.Collections.Generic;
using IdeaRS.OpenModel;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.OpenModelRS;
using ILoading = PrideZa.IOM2Rhino.Interfaces.ILoading;

namespace PrideZa.IOM2Rhino.RhinoObjects;

public class RhinoLoadCombination : OpenModelObject<IOM.Loading.CombiInput>, ILoading
{
    public ReferenceElement ReferenceElement => new() { TypeName = "LoadCombi", Id = Id };

    public List<RhinoLoadCombinationItem> Items = new();

    public string Description = "";

    /// <summary>
    /// The given item list is used as is, not copied.
    /// </summary>
    public RhinoLoadCombination(IOM.Loading.CombiInput loadCombo, List<RhinoLoadCombinationItem> comboItems) : base(loadCombo, loadCombo.Name)
    {
        Items = comboItems;
        Description = loadCombo.Description;
    }

    public RhinoLoadCombination(int id, string name, List<RhinoLoadCombinationItem> items, string description): base(name, id)
    {
        // Combinations created in Rhino use the CombiInputEC type.
        _iomObject = new IOM.Loading.CombiInputEC();
        Items = items;
        Description = description;
    }


    internal override void SetIomObject()
    {
        _iomObject.Id = Id;
        _iomObject.Name = Name;

        _iomObject.Items = new List<IOM.Loading.CombiItem>();

        //  Loadcase and subcombinations
        List<IOM.Loading.CombiItem> comboItems = new List<IOM.Loading.CombiItem>();
        for (int i = 0; i < Items.Count; i++)
        {
            RhinoLoadCombinationItem item = Items[i];
            // Ids follow list order, so reordering Items renumbers them. Example: items [case A ×
            // 1.35, combination B × 1.0] give item 0 with LoadCase set to A's "LoadCase" reference
            // and item 1 with Combination set to B's "LoadCombi" reference.
            IOM.Loading.CombiItem comboItem = new() { Id = i, Coeff = item.Coeff };
            // Only a RhinoLoadCase goes to the load-case slot; every other ILoading is written as
            // a combination.
            if (item.Loading is RhinoLoadCase)
            {
                comboItem.LoadCase = item.Loading.ReferenceElement;
            }
            else
            {
                comboItem.Combination = item.Loading.ReferenceElement;
            }

            comboItems.Add(comboItem);
        }

        _iomObject.Items = comboItems;

        _iomObject.Description = Description;
    }

    public override string DefaultPrefix()
    {
        return "LoadCombination";
    }

    public override object Duplicate()
    {
        // Keeps the Id and passes the same Items list, so the copy and the original share their
        // items.
        return new RhinoLoadCombination(Id, Name, Items, Description);
    }
}

public class RhinoLoadCombinationItem
{
    /// <summary>
    /// SetIomObject numbers items by position and does not read this Id.
    /// </summary>
    public int Id;

    public ILoading Loading { get; set; }

    /// <summary>
    /// Stays 1 for items made with the parameterless constructor.
    /// </summary>
    public double Coeff = 1;

    public RhinoLoadCombinationItem()
    {

    }

    public RhinoLoadCombinationItem(ILoading loading, double coeff)
    {
        Loading = loading;
        Coeff = coeff;
    }
}
