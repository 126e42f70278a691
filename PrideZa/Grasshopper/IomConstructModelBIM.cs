using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Commands;
using Rhino.Display;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using PrideZa.Plugin;
using PrideZa.IOM2Rhino;
using VeltaLio.GHGoo;

namespace PrideZa.Grasshopper
{
    /// <summary>
    /// Component to construct a BIM Model from an IOM Model and IOM Model Results
    /// </summary>
    public class IomConstructModelBIM : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the IomConstructModelBIM class.
        /// </summary>
        public IomConstructModelBIM()
          : base("Construct Model BIM (IOM)", "BIM",
              "Construct a Project from a IOM Model and IOM Model Results",
              "IDEA StatiCa", "  Open Model")
        {
        }

        /// <summary>
        /// Secondary and obscure exposure place this component in the second toolbar group and hide
        /// it unless obscure components are shown.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model", "OM", "Open Model relating to the IOM Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Open Model Result", "OMR", "Open Model Results relating to the IOM Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Connection Points", "C", "Only Create Specific Connections which are avaliable in the IOM Model.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Member1Ds", "M", "Option to Only Create Specific Members which are avaliable in the IOM Model. NOT IMPLEMENTED", GH_ParamAccess.list);

            // Only the model input is required; results, connection points and members may be left
            // unconnected.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaModel modelGoo = null;
            // The results wrapper starts non-null so that an unconnected results input still
            // reaches the constructor through an existing wrapper.
            GH_IdeaModelResult resultGoo = new GH_IdeaModelResult();
            List<GH_IdeaConnectionPoint> gCon = new List<GH_IdeaConnectionPoint> ();

            // Nothing is output unless a model is supplied; the project output then stays empty.
            if(DA.GetData(0, ref modelGoo))
            {
                DA.GetData(1, ref resultGoo);

                // An empty connection point list is passed on as an empty list rather than null.
                DA.GetDataList(2, gCon);

                // The members input is never read here, so members are not filtered.
                RhinoModelBim newIOM = new RhinoModelBim(
                    modelGoo.Value,
                    resultGoo.Value,
                    gCon.Select(x => x.Value).ToList());

                DA.SetData(0, new GH_IdeaModelBIM(newIOM));
            }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.General_Icon;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("8B93374B-3CF1-4AC6-BC36-8AC8A75F5E58"); }
        }
    }
}
