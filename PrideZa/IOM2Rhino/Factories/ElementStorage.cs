/*
 * Holds a model's elements. On add, each segment end is replaced by the point storage's point at
 * that location, and the point is added if none is there.
 */
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Elements; the end points of their segments are taken into the point storage.
    /// </summary>
    public class ElementStorage : SimpleStorage<RhinoElement>
    {
        private readonly PointStorage _points;

        public ElementStorage(RhinoModel owner, PointStorage points) : base(owner)
        {
            _points = points;
        }

        public ElementStorage(RhinoModel owner, ElementStorage copyFrom, PointStorage points) : base(owner, copyFrom)
        {
            _points = points;
        }

        /// <summary>
        /// Points match within 1e-6, so two elements ending at one node come to share a single
        /// point object.
        /// </summary>
        protected override void ValidateReferences(RhinoElement item)
        {
            item._segment.StartPoint = _points.GetOrAdd(item._segment.StartPoint);
            item._segment.EndPoint = _points.GetOrAdd(item._segment.EndPoint);
        }
    }
}
