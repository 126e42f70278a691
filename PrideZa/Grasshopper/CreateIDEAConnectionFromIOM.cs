/*
 * A Grasshopper component that, while Active is true, builds an IDEA Connection object from an
 * Open Model input and an optional Open Model Result. It first settles an output directory, then
 * has helper methods turn the inputs into XML file paths, and finally pairs those paths with a
 * .ideaCon target path in the output. The resultsAlreadySaved flag is shared between solves: it
 * starts true and is cleared by AfterSolveInstance, so only the first solve passes true to the
 * results helper.
 */
using Grasshopper.Kernel;
using System;
using System.IO;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Tools;
using PrideZa.Grasshopper;
using IdeaRS.OpenModel.Model;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;

namespace PrideZa.Grasshopper
{
    /// <summary>
    /// Component to Create a StatiCa Connection from a IOM Connection
    /// </summary>
    public class CreateIDEAConnectionFromIOM : GH_Component
    {
        /// <summary>
        /// True only until the first solve finishes; AfterSolveInstance sets it false after each
        /// solve, and SolveInstance passes it to the results helper.
        /// </summary>
        private bool resultsAlreadySaved = true;

        /// <summary>
        /// Initializes a new instance of the CreateIDEAConnectionFromIOM class.
        /// </summary>
        public CreateIDEAConnectionFromIOM()
          : base("Create Connection from IOM", "CreateIDEACon",
              "Create IDEA Connection file from Connection (IOM)",
              "IDEA StatiCa", " Connection")
        {
        }

        // Expose in toolbar
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model", "M", "Specify the Open Model or Connection Point that will be used to create as an IDEA Connection File", GH_ParamAccess.item);
            pManager.AddGenericParameter("Open Model Result", "R", "Specify the IOM Model Resulsts that will be created as an IDEA Connection File", GH_ParamAccess.item);
            pManager.AddGenericParameter("Connection Point", "C", "The Connection Point to create from the Model. If empty the first Connection will be Created from the Connection project", GH_ParamAccess.item);
            pManager.AddTextParameter("Output Directory", "D", "Output Location",GH_ParamAccess.item); 
            pManager.AddBooleanParameter("Active", "Active", "Bool for running IDEA Statica Connection", GH_ParamAccess.item, false);


            // Open Model and Active are not optional, but Active has a default of false, so only a
            // missing model blocks the component.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Created IDEA StatiCa Conneciton file", GH_ParamAccess.item);
        }
        

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input Parameters
            bool active = false;
            string outputDir = "";
            string connectionModelFilepath = "";
            string connectionModelResultFilepath = "";
            string connectionPointName = "";

            IGH_Goo goomodel = null;
            IGH_Goo goomodelResult = null;
          

            // Active is read before anything else; when it is false no other input is read and no
            // output is set.
            DA.GetData(4, ref active);

            if (active) //active == true
            {
                // Try Get Output Directory from GH File Directory
                if (!DA.GetData(3, ref outputDir))
                {
                    // If both fail, the error is raised and the solve stops without writing files.
                    if (!Tools.GetGhFileDirectory(this, out outputDir))
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "No directory provided. Provide Directory string or save grasshopper file to enable default.");
                        return;
                    }
                }

                
                if (DA.GetData(0, ref goomodel))
                {
                    GH_IdeaConnectionPoint conPoint = null;

                    // When no connection point is given, the name stays empty and is passed to the
                    // helper as such.
                    DA.GetData(2, ref conPoint);
                    if (conPoint != null)
                    {
                        connectionPointName = conPoint.Value.Name;
                    }

                    connectionModelFilepath = GooParameterHelpers.GetXmlConnectionModelFilepath(goomodel, connectionPointName, outputDir, this);

                    // The results path depends on the model path, so results are only read once a
                    // model path has been produced.
                    if (DA.GetData(1, ref goomodelResult))
                    {
                        connectionModelResultFilepath = GooParameterHelpers.GetXmlConnectionModelResultFilepath(goomodelResult, connectionModelFilepath, outputDir, resultsAlreadySaved);
                    }
                }
                    
                // An empty model path, for example when no model input was given, leaves the
                // output unset.
                if (false == string.IsNullOrEmpty(connectionModelFilepath))
                {
                    // Only the model file name is kept and is placed in outputDir, e.g. outputDir
                    // "C:\out" with model path "D:\tmp\joint.xml" gives "C:\out\joint.ideaCon".
                    string conFilepath = Path.ChangeExtension(Path.Combine(outputDir, Path.GetFileName(connectionModelFilepath)), ".ideaCon");

                    // The results path is still an empty string here when no result input was
                    // supplied.
                    IdeaParametric.Connection.IdeaConnection connectionCreator = new IdeaParametric.Connection.IdeaConnection(connectionModelFilepath, connectionModelResultFilepath, conFilepath);

                    DA.SetData(0, new GH_IdeaConnection(connectionCreator));
                }
            }
        }
        protected override void AfterSolveInstance()
        {
            resultsAlreadySaved = false;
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
            get { return new Guid("{3269b3f5-4e6a-4fb6-bede-f77a1357bec8}"); }
        }

    }
   
}
