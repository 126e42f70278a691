using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Geometry3D;

namespace PrideZa.IOM2Rhino.OpenModelRS
{
    /// <summary>
    /// Holds a cut by a plane and passes its properties through to it.
    /// </summary>
    public class CutDataWrapper
    {
        public CutData CutData { get; }

        public CutDataWrapper(CutData cutData)
        {
            CutData = cutData;
        }

        public Vector3D NormalVector { get => CutData.NormalVector; set => CutData.NormalVector = value; }

        public Point3D PlanePoint { get => CutData.PlanePoint; set => CutData.PlanePoint = value; }

        public CutOrientation Direction { get => CutData.Direction; set => CutData.Direction = value; }

        public double Offset { get => CutData.Offset; set => CutData.Offset = value; }
    }
}
