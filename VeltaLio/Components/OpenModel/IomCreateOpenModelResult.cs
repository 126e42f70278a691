/*
 * Grasshopper component that creates a new open model result. It combines an optional reference
 * model with three settings: whether forces are given at element or member positions, whether
 * positions are absolute or relative, and which local result system applies. The wrapped result is
 * the starting point that loading results are later added to.
 */
using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Result;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Rhino.Geometry.Collections;
using Rhino.Runtime;

namespace VeltaLio.Components.OpenModel
{
    public class IomCreateOpenModelResult : GH_Component
    {
        public IomCreateOpenModelResult() : base("Create Open Model Result (IOM)", "IOMResults", "Construct IOM Model Results From a List of Member or Element Results", "IDEA StatiCa", "   Open Model")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Ref (IOM)", "OpenModel", "Reference Open Model for Mapping Member and Load Case References", GH_ParamAccess.item);
            pManager.AddBooleanParameter("By Element", "E", "Loads are provided at Element Positions not by Member PositionsThis is only relavant if Members are built up by multiple elements", GH_ParamAccess.item, false);
            pManager.AddIntegerParameter("Absolute Pos", "A", "Position Interpretation", GH_ParamAccess.item, 1);
            // The integer list {0, 1} is passed with the enum type to the named-value helper; the
            // input defaults to 1.
            pManager[2].AddNamedValuesFromEnum(typeof(AbsoluteRelative), new List<int> {0, 1});
            pManager.AddIntegerParameter("Principle", "P","Principle", GH_ParamAccess.item, 0);
            pManager[3].AddNamedValuesFromEnum(typeof(ResultLocalSystemType), new List<int> { 0,3});

            // Only the model is optional; when it is missing, model stays null and null is passed
            // to the result constructor.
            pManager[0].Optional = true;
        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Result", "R", "Open Model Result (IOM)", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaModel modelGoo = null;
            RhinoModel model = null;
            DA.GetData(0, ref modelGoo);
            if (modelGoo != null)
            {
                model = modelGoo.Value;
            }

            bool byElement = false;
            int localSystem = 0;
            // These initial values match the registered defaults: byElement false, position
            // interpretation 1 and local system 0.
            int relativeTo = 1;


            DA.GetData(1, ref byElement);
            DA.GetData(2, ref relativeTo);
            DA.GetData(3, ref localSystem);

            // The local system argument comes from input 3 (Principle) and the absolute/relative
            // argument from input 2 (Absolute Pos), the reverse of their input order.
            RhinoModelResult result = new RhinoModelResult(model, byElement, (ResultLocalSystemType)localSystem, (AbsoluteRelative)relativeTo);

            DA.SetData(0, new GH_IdeaModelResult(result));
        }


        protected override System.Drawing.Bitmap Icon => 
            Resources.document_iom_result;

        public override Guid ComponentGuid => new Guid("{c2af7988-0717-42de-90de-fed3722911f7}");
    }

}
