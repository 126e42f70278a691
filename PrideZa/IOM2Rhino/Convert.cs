using System.Collections.Generic;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Geometry3D;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Converts geometry between Rhino and the open model; coordinates are taken over unchanged.
    /// </summary>
    public static class Convert
    {
        public static Point3d ToRhino(Point3D point)
        {
            return new Point3d(point.X, point.Y, point.Z);
        }

        public static Vector3d ToRhino(Vector3D vector)
        {
            return new Vector3d(vector.X, vector.Y, vector.Z);
        }

        /// <summary>
        /// The grid positions, and the grid plane from its origin and X and Y axes.
        /// </summary>
        public static List<Point3d> ToRhino(FastenerGridBase grid, out Plane basePlane)
        {
            basePlane = new Plane(ToRhino(grid.Origin), ToRhino(grid.AxisX), ToRhino(grid.AxisY));
            return grid.Positions.ConvertAll(ToRhino);
        }

        public static Point3D FromRhino(this Point3d point)
        {
            return new Point3D() { X = point.X, Y = point.Y, Z = point.Z };
        }

        public static Vector3D FromRhino(this Vector3d vector)
        {
            return new Vector3D(vector.X, vector.Y, vector.Z);
        }
    }
}
