using System.Collections.Generic;
using System.Linq;
using IdeaRS.OpenModel;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// A model with its results and the connection points to design, saved together as one
    /// container file.
    /// </summary>
    public class RhinoModelBim : IIomSaveFile
    {
        private readonly RhinoModel _model;
        private readonly RhinoModelResult _result;
        private readonly List<RhinoConnectionPoint> _connectionPoints;

        public RhinoModelBim(RhinoModel model, RhinoModelResult result, List<RhinoConnectionPoint> connectionPoints)
        {
            _model = model;
            _result = result;
            _connectionPoints = connectionPoints;
        }

        /// <summary>
        /// The connection points are taken into a copy of the model; when any are given, the saved
        /// model holds only these connection points.
        /// </summary>
        public string SaveFile(string path)
        {
            RhinoModel model = new RhinoModel(_model);
            _connectionPoints.ForEach(x => model.GetConnectionPoint(x));
            OpenModel openModel = model.ExtractConnectionPointModel();
            if (_connectionPoints.Count > 0)
            {
                List<string> names = _connectionPoints.ConvertAll(x => x.Name);
                openModel.ConnectionPoint.RemoveAll(x => !names.Contains(x.Name));
                openModel.Connections.RemoveAll(x => !openModel.ConnectionPoint.Any(c => c.Id == x.ConnectionPoint.Id));
            }
            OpenModelContainer container = new OpenModelContainer()
            {
                OpenModel = openModel,
                OpenModelResult = _result?.OpenModelResult
            };
            if (container.SaveToXmlFile(path))
            {
                return path;
            }
            return "Error saving to" + path;
        }

        public override string ToString()
        {
            return "ModelBIM";
        }
    }
}
