using Grasshopper.Kernel;
using IdeaRS.OpenModel.Connection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Grasshopper.Kernel.Types;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Tools;

namespace PrideZa.Grasshopper
{
    public class UpdateIDEAConnectionFromIOM : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the UpdateIDEAConnectionFromIOM class.
        /// </summary>
        public UpdateIDEAConnectionFromIOM()
          : base("Update from IOM", "UpdateIDEACon",
              "Update an IDEA Connection from a Connection (IOM)",
              "IDEA StatiCa", " Connection")
        {
        }

        // Expose in toolbar
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "IDEA Connection to Update from IOM Model and Results", GH_ParamAccess.item);
            pManager.AddGenericParameter("Open Model", "M", "Specify the IOM Connection Point, Open Model or filepath to an OpenModel xml saved on Disc that will be used to update an IDEA Connection File", GH_ParamAccess.item);
            pManager.AddGenericParameter("Open Model Result", "R", "[Optional] Specify the IOM Model Result Object or filepath to OpenModelResult xml saved on Disc that will be used to update an IDEA Connection File", GH_ParamAccess.item);
            pManager.AddGenericParameter("Connection Point", "C", "The Connection Point in the Model to Select for Updating. By Default the first Connection in the model will be selected", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Reset Operations", "O", "Reset the operations in the file before performing the Update", GH_ParamAccess.item, false);
            pManager.AddTextParameter("Save As Suffix", "S", "Optional Save As Suffix. If provided it Saves the Previous Project as a new[Original Project Name + Suffix] Connection Project. If Empty the project will be Saved over the top of the existing project when the template is applied.", GH_ParamAccess.item, "");
            pManager.AddBooleanParameter("Active", "Active", "Bool for running IDEA Statica Connection", GH_ParamAccess.item, false);


            // Results, connection point and suffix are optional; the booleans have defaults,
            // leaving the connection and model required.
            pManager[2].Optional = pManager[3].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "List of Created IDEA StatiCa Conneciton files from project Joints", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Input Parameters
            bool active = false;
            bool tempFilesCreated = false;
            bool tempResultsCreated = false;
            string connectionModelFilepath = "";
            string connectionModelResultFilepath = "";
            // This starts as true but is overwritten by the input, whose default is false.
            bool resetOperations = true;
            String saveAsSuffix = "";

            IGH_Goo goomodel = null;
            IGH_Goo goomodelResult = null;
            string connectionPointName = "";

            GH_IdeaConnection con = null;
            DA.GetData(6, ref active);

            // Try Get Connection
            if (DA.GetData(0, ref con))
            {
                // The connection is read before the active flag is checked, but nothing changes
                // unless active is true.
                if (active)
                {
                    // Try Get Connection Model filepath
                    if (DA.GetData(1, ref goomodel))
                    {

                        // Model and results are written to the system temp folder rather than next
                        // to the Grasshopper file, so they can be removed after the update.
                        string tempDirectory = Path.GetTempPath();

                        GH_IdeaConnectionPoint conpoint = null;


                        //Get the Filepath for the Connection Model and Results
                        DA.GetData(3, ref conpoint);
                        if (conpoint != null)
                        {
                            connectionPointName = conpoint.Value.Name;
                        }

                        // An empty connection point name selects the first connection in the
                        // model.
                        connectionModelFilepath = GooParameterHelpers.GetXmlConnectionModelFilepath(goomodel, connectionPointName, tempDirectory, this);

                        //Try Get Results Filepath After Saving Models
                        if (DA.GetData(2, ref goomodelResult))
                        {                            
                            // False makes the results file be written for this update, even if one
                            // was written before.
                            connectionModelResultFilepath = GooParameterHelpers.GetXmlConnectionModelResultFilepath(goomodelResult, connectionModelFilepath, tempDirectory, false);
                            tempResultsCreated = !(goomodelResult is GH_String);
                        }

                        // A model or results object is written to a new file by the helper; a
                        // text is the path of an existing file supplied by the user and must not
                        // be deleted.
                        tempFilesCreated = !(goomodel is GH_String);
                    }

                    DA.GetData(4, ref resetOperations);
                    // The suffix is reset before reading, so an unset input means saving over the
                    // existing project.
                    saveAsSuffix = "";
                    DA.GetData(5, ref saveAsSuffix);

                    // Use IDEA Template Namespace to Update Connection
                    IdeaParametric.Connection.IdeaConnection connection = new IdeaParametric.Connection.IdeaConnection(con.Value);

                    try
                    {
                        // If no model was supplied, both paths are still empty strings here.
                        connection.UpdateConnectionFromIOM(connectionModelFilepath, connectionModelResultFilepath, resetOperations, saveAsSuffix);

                        DA.SetData(0, new GH_IdeaConnection(connection));
                    }
                    finally
                    {
                        // Remove the temporary files written for the Update, also when it fails
                        if (tempFilesCreated && File.Exists(connectionModelFilepath))
                        {
                            File.Delete(connectionModelFilepath);
                        }
                        // The results file is checked separately because it is not written when no
                        // results, or a path to them, were supplied.
                        if (tempResultsCreated && File.Exists(connectionModelResultFilepath))
                        {
                            File.Delete(connectionModelResultFilepath);
                        }
                    }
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
            get { return new Guid("{07c0cf94-24cc-4de4-8f54-f9b6d2cd11b5}"); }
        }


    }
}
