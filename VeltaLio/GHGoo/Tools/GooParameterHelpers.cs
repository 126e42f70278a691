using System;
using System.IO;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel;
using PrideZa.IOM2Rhino;

namespace VeltaLio.GHGoo.Tools
{
    /// <summary>
    /// Helpers for the components that hand goo data to the connection service through files.
    /// </summary>
    public static class GooParameterHelpers
    {
        /// <summary>
        /// Builds a file name (without directory) from the non-empty parts joined by "_" and the
        /// extension, e.g. ("Conn 1", "", "", ".ifc") gives "Conn 1.ifc". Characters that a file
        /// name cannot hold become "_".
        /// </summary>
        public static string ConstructProjectFileName(string name, string connectionName, string tag, string extension, string suffix = "")
        {
            string fileName = string.Join("_", new[] { name, connectionName, tag, suffix }.Where(x => !string.IsNullOrEmpty(x)));
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                fileName = fileName.Replace(c, '_');
            }
            return fileName + extension;
        }

        /// <summary>
        /// A model of its own holding the connection point and what it refers to.
        /// </summary>
        private static OpenModel ModelOf(GH_IdeaConnectionPoint connectionPoint)
        {
            var rhinoModel = new RhinoModel(new OriginSettings());
            rhinoModel.GetConnectionPoint(connectionPoint.Value);
            return rhinoModel.Model;
        }

        /// <summary>
        /// Writes one IOM container XML file into directory: the model of modelGoo (a GH_IdeaModel,
        /// or a GH_IdeaConnectionPoint put into a model of its own) and the results of resultGoo
        /// when it is a GH_IdeaModelResult. The file is named after the component's document, the
        /// connection point, the tag and a new id, so each call writes its own. Returns its path.
        /// </summary>
        public static string SaveContainerToDisk(IGH_Goo modelGoo, IGH_Goo resultGoo, string directory, string tag, GH_Component component)
        {
            OpenModel model;
            string connectionPointName = "";
            if (modelGoo is GH_IdeaModel ghModel)
            {
                model = ghModel.Value.Model;
            }
            else if (modelGoo is GH_IdeaConnectionPoint ghConnectionPoint)
            {
                model = ModelOf(ghConnectionPoint);
                connectionPointName = ghConnectionPoint.Name;
            }
            else
            {
                throw new ArgumentException("Provide an Open Model or a Connection Point.");
            }

            var container = new OpenModelContainer()
            {
                OpenModel = model,
                OpenModelResult = (resultGoo as GH_IdeaModelResult)?.Value?.OpenModelResult
            };

            string documentName = Path.GetFileNameWithoutExtension(component.OnPingDocument()?.FilePath);
            string path = Path.Combine(directory, ConstructProjectFileName(documentName, connectionPointName, tag, ".xml", $"IOM_{Guid.NewGuid():N}"));
            container.SaveToXmlFile(path);
            return path;
        }

        /// <summary>
        /// The model XML for the legacy connection components: a text is the path of a model XML on
        /// disk; a GH_IdeaModel (with only the named connection point, or the first one when no name
        /// is given) or a GH_IdeaConnectionPoint is written into directory as "[point name].xml".
        /// Anything else gives "" and an error on the component.
        /// </summary>
        public static string GetXmlConnectionModelFilepath(IGH_Goo model, string connectionPointName, string directory, GH_Component component)
        {
            OpenModel openModel;
            string name;
            if (model is GH_String filepath)
            {
                return filepath.Value;
            }
            if (model is GH_IdeaModel ghModel)
            {
                var connectionPoint = ghModel.Value.GetConnectionPoint(connectionPointName);
                openModel = ghModel.Value.ExtractConnectionPointModel(connectionPoint.Id);
                name = connectionPoint.Name;
            }
            else if (model is GH_IdeaConnectionPoint ghConnectionPoint)
            {
                openModel = ModelOf(ghConnectionPoint);
                name = ghConnectionPoint.Value.Name;
            }
            else
            {
                component.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide an Open Model, a Connection Point or the path of a model XML.");
                return "";
            }
            string path = Path.Combine(directory, ConstructProjectFileName(name, "", "", ".xml"));
            openModel.SaveToXmlFile(path);
            return path;
        }

        /// <summary>
        /// The results XML for the legacy connection components: a text is the path of a results XML
        /// on disk; a GH_IdeaModelResult is written into directory as "[model file name]_OpenModelResult.xml",
        /// unless alreadySaved and that file exists.
        /// </summary>
        public static string GetXmlConnectionModelResultFilepath(IGH_Goo result, string modelFilepath, string directory, bool alreadySaved)
        {
            if (result is GH_String filepath)
            {
                return filepath.Value;
            }
            string path = Path.Combine(directory, Path.GetFileNameWithoutExtension(modelFilepath) + "_OpenModelResult.xml");
            if (!(alreadySaved && File.Exists(path)))
            {
                ((GH_IdeaModelResult)result).Value.OpenModelResult.SaveToXmlFile(path);
            }
            return path;
        }
    }
}
