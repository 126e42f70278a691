/*
 * Splits one connection point into separate Grasshopper outputs. SolveInstance reads the wrapped
 * connection from input 0 and writes its reference node id as text and its location point. It then
 * asks the connection for its connected members, plates, bolt grids, welds and cuts. Each item is
 * wrapped in the matching GH_Idea goo type before outputs 2 to 6 are set. Nothing is kept between
 * solutions, so each call works only from the current input.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace VeltaLio.Components.OpenModelCreate;

public class IomConnectionPointDeconstruct_OBSOLETE : GH_Component
{
    public IomConnectionPointDeconstruct_OBSOLETE()
        : base("Deconstruct Connection Point (IOM)", "DecCon", "Deconstruct an IOM Model Connection Point", "IDEA StatiCa", "  Open Model Create")
    { }

    protected override void RegisterInputParams(GH_InputParamManager pManager)
    {
        pManager.AddGenericParameter("Connection Point", "M", "IOM Connection Point to Deconstruct", GH_ParamAccess.item);
    }

    /// <summary>
    /// Hidden exposure keeps the component off the toolbar tab, while saved definitions that
    /// contain it still load it.
    /// </summary>
    public override GH_Exposure Exposure => GH_Exposure.hidden;

    protected override void RegisterOutputParams(GH_OutputParamManager pManager)
    {
        pManager.AddTextParameter("Node Reference", "N", "Identifier of the Connection Point Node Reference in the Model", GH_ParamAccess.item);
        pManager.AddPointParameter("Location", "L", "Location of the Connection Point", GH_ParamAccess.item);
        pManager.AddGenericParameter("Connected Members", "M", "List of Connected Members with Associated Member Data", GH_ParamAccess.item);
        pManager.AddGenericParameter("Plates", "J", "List of Plates in the Connection", GH_ParamAccess.list);
        pManager.AddGenericParameter("Bolt Grids", "M", "List of Bolt Grids in the Connection", GH_ParamAccess.list);
        pManager.AddGenericParameter("Welds", "W", "List of Welds in the Connection", GH_ParamAccess.list);
        pManager.AddGenericParameter("Cuts", "C", "List of Cuts in the Connection", GH_ParamAccess.list);
    }

    protected override void SolveInstance(IGH_DataAccess DA)
    {
        GH_IdeaConnectionPoint ghConnectionPoint = null;
        // Without a connection point the method returns before any output is set.
        if (!DA.GetData(0, ref ghConnectionPoint))
            return;
        PrideZa.IOM2Rhino.RhinoObjects.RhinoConnectionPoint connection = ghConnectionPoint.Value;

        // The output indices here follow the registration order in RegisterOutputParams, so
        // reordering either side sends data to the wrong output.
        DA.SetData(0, connection.ReferencePoint.Id.ToString());
        DA.SetData(1, connection.Location);

        List<PrideZa.IOM2Rhino.RhinoObjects.RhinoConnectedMember> members = connection.GetConnectedMembers();
        List<PrideZa.IOM2Rhino.RhinoObjects.RhinoPlate> plates = connection.GetPlates();
        List<PrideZa.IOM2Rhino.RhinoObjects.RhinoBoltGrid> boltGrids = connection.GetBoltsGrids();
        List<PrideZa.IOM2Rhino.RhinoObjects.RhinoWeld> welds = connection.GetWelds();
        List<PrideZa.IOM2Rhino.RhinoObjects.RhinoCut> cuts = connection.GetCuts();

        // ConvertAll wraps each library object one to one and keeps list order; an empty list
        // yields an empty output.
        DA.SetDataList(2, members.ConvertAll(x => new GH_IdeaConnectedMember(x)));
        DA.SetDataList(3, plates.ConvertAll(x => new GH_IdeaPlate(x)));
        DA.SetDataList(4, boltGrids.ConvertAll(x => new GH_IdeaBoltGrid(x)));
        DA.SetDataList(5, welds.ConvertAll(x => new GH_IdeaWeld(x)));
        DA.SetDataList(6, cuts.ConvertAll(x => new GH_IdeaCut(x)));

    }

    protected override Bitmap Icon => Resources.point_wrench;

    /// <summary>
    /// Grasshopper matches saved components by this id, so changing it stops existing definitions
    /// from finding this component.
    /// </summary>
    public override Guid ComponentGuid => new Guid("75E3E668-4559-4A1D-9143-A782A06A491C");
}
