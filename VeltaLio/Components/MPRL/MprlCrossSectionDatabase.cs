/*
 * Grasshopper component that searches a shared cross-section database. For the selected section
 * type it always outputs the group names. When a group name is also given, it outputs that group's
 * items, filtered by an optional query over dimensions such as D, B and t. It follows the same
 * flow as the bolt assembly lookup, with the section type enum in place of the country code.
 */
using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino.Libraries;
using VeltaLio.Properties;
using Rhino.Geometry.Collections;
using Rhino.Runtime;

namespace VeltaLio.Components.MPRL
{
  public class MprlCrossSectionDatabase : GH_Component
  {
    public MprlCrossSectionDatabase() : base("Cross-section DB", "CssDB", "Cross-section database search", "IDEA StatiCa", "  Materials")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.septenary; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Type", "T", "Cross-section types", GH_ParamAccess.item, 0);
      // Type is an integer defaulting to 0 with named values from CrossSectionDBTypes; it is cast
      // back to that enum for both the groups call and the items call.
      pManager[0].AddNamedValuesFromEnum(typeof(CrossSectionDBTypes));

      pManager.AddTextParameter("Group", "G", "Type group to provide items from", GH_ParamAccess.item);
      pManager.AddTextParameter("Query", "Q", "Dynamic linq query for filtering of items within a group. Query parameters= D (Height), B (width), t (thickness - RHS/CHS/SHS/Angle), tw (web thick - I/Channel), tf (flange thick - I/Channel) ", GH_ParamAccess.item, "");

      pManager[1].Optional = pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Groups", "G", "Groups of cross-sections avaliable in the cross section database.", GH_ParamAccess.list);
      pManager.AddTextParameter("Items", "I", "List of items in a particular group, use the custom query to filter.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int typeInt = 0;
      string group = "";
      string queryString = "";

      CrossSectionDatabase db = CrossSectionDatabase.Instance;
      DA.GetData(0, ref typeInt);
      DA.SetDataList(0, db.GetListOfGroups((CrossSectionDBTypes)typeInt));

      // Without a group the solve ends after the groups output, so items stay unset; with one, the
      // same type and the query text, empty by default, select and filter the items.
      if (DA.GetData(1, ref group))
      {
        DA.GetData(2, ref queryString);

        List<string> items = db.GetGroupItems((CrossSectionDBTypes)typeInt, group, queryString);
        if (items.Count == 0)
        {
          // An empty result only raises a warning, so the empty list is still written to the items
          // output.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"No items avaliable for {group} with query {queryString}.");
        }
        DA.SetDataList(1, items);
      }
    }

    protected override System.Drawing.Bitmap Icon => Resources.cross_section_database;

    public override Guid ComponentGuid => new Guid("{F716F9CC-2E74-470B-9C3A-8F9714910486}");


  }
}
