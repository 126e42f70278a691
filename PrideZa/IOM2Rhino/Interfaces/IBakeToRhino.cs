using System.Drawing;
using Rhino;
using Rhino.DocObjects;

namespace PrideZa.IOM2Rhino.Interfaces
{
    /// <summary>
    /// An object drawn into a Rhino document on its own layer.
    /// </summary>
    public interface IBakeToRhino
    {
        void BakeToRhino(RhinoDoc doc, RhinoImportOptions options);

        ObjectAttributes GetObjectAttributes(RhinoDoc doc);

        string GetLayerName();

        Color GetLayerColor();
    }
}
