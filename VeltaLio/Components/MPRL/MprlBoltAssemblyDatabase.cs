/*
 * Grasshopper component that searches a shared bolt assembly database. It always lists the bolt
 * grades for the chosen country code. Only when a grade is also supplied does it list that grade's
 * items, filtered by an optional query string. The country code drives both outputs, so it is read
 * first and reused for the item lookup.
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
  public class MprlBoltAssemblyDatabase : GH_Component
  {
    public MprlBoltAssemblyDatabase() : base("Bolt Assembly DB", "BoltsDB", "Bolt Assembly database search", "IDEA StatiCa", "  Materials")
    {
    }

    public override GH_Exposure Exposure
    {
      get { return GH_Exposure.septenary; }
    }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
      pManager.AddIntegerParameter("Country code", "C", "Country code", GH_ParamAccess.item, 1);
      // Named values let the user pick a country from the enum while the input stays an integer
      // defaulting to 1; SolveInstance casts it straight back to CountryCode for both database
      // calls.
      pManager[0].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.CountryCode));

      pManager.AddTextParameter("Bolt grade", "G", "Grade to provide items from", GH_ParamAccess.item);
      pManager.AddTextParameter("Query", "Q", "Dynamic linq query for filtering of items within a group. Query parameters=Diameter", GH_ParamAccess.item, "");

      // Grade and query are optional so the grades output can be produced with only a country code
      // connected.
      pManager[1].Optional = pManager[2].Optional = true;
    }

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
      pManager.AddTextParameter("Bolt grades", "G", "Bolt grades avaliable for a particular bolt assembly database.", GH_ParamAccess.list);
      pManager.AddTextParameter("Items", "I", "List of items in a particular group, use the custom query to filter.", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
      int countryCode = 0;
      string group = "";
      string queryString = "";
      DA.GetData(0, ref countryCode);
      BoltAssemblyDatabase db = BoltAssemblyDatabase.Instance;
      DA.SetDataList(0, db.GetCountryBoltGrades((IdeaRS.OpenModel.CountryCode)countryCode));

      // GetData returns false when the grade input has no data, so the solve ends here and the
      // items output is never set; the query keeps its registered empty-string default when
      // unconnected.
      if (DA.GetData(1, ref group))
      {
        DA.GetData(2, ref queryString);

        List<string> items = db.GetGroupItems((IdeaRS.OpenModel.CountryCode)countryCode, group, queryString);
        if (items.Count == 0)
        {
          // An empty result raises a warning rather than an error, so the empty list is still
          // written to the items output below.
          AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, $"No items avaliable for {group} with query {queryString}.");
        }
        DA.SetDataList(1, items);
      }
    }

    protected override System.Drawing.Bitmap Icon => Resources.bolt_assembly_database;

    public override Guid ComponentGuid => new Guid("{E59A6A50-2EDE-4BC1-9549-7B77B682AE41}");


  }
}
