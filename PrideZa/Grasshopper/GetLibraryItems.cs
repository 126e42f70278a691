using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Result;
using PrideZa.Plugin;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrideZa.Grasshopper
{
    public class GetLibraryItems : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the GetLibraryItems class.
        /// </summary>
        public GetLibraryItems()
          : base("Get Library Items", "Libraries",
              "Get List of Library Items in the Connection",
              "IDEA StatiCa", " Connection")
        {
        }

        /// <summary>
        /// Obscure exposure hides this component from the toolbar unless obscure components are
        /// shown.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary | GH_Exposure.obscure;


        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Idea Connection", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {

            pManager.AddGenericParameter("Materials", "M", "Materials in the Connection Project.", GH_ParamAccess.list);
            pManager.AddGenericParameter("Cross Sections", "S", "Cross Sections in the Connection Project", GH_ParamAccess.list);
            pManager.AddGenericParameter("Bolt Assemblies", "B", "Bolt Assemblies in Connection Project", GH_ParamAccess.list);

        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaConnection inConnection = null;

            if(DA.GetData(0, ref inConnection))
            {
                // Libraries are loaded onto the connection object itself, so the three lists are
                // read only after this call.
                IdeaParametric.Connection.IdeaConnection connection = inConnection.Value;
                connection.GetLibraries();
                if (connection != null)
                {
                    // Each library entry is wrapped one-to-one, so output order follows the
                    // connection's own lists.
                    DA.SetDataList(0, connection.Materials.Select(x => new GH_IdeaLibraryItem(x)));
                    DA.SetDataList(1, connection.CrossSections.Select(x => new GH_IdeaLibraryItem(x)));
                    DA.SetDataList(2, connection.BoltAssemblies.Select(x => new GH_IdeaLibraryItem(x)));
                }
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
            get { return new Guid("{f3b15c97-2236-41ed-90aa-6e8eec431ac4}"); }
        }

    }
}
