/*
 * Exposes a beam-by-beam cut's settings as properties that read and write the held cut directly. A
 * change made through the wrapper is therefore a change to the cut that OpenModelObject.GetIomData
 * hands out for serializing or for adding to a model.
 */
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;

namespace PrideZa.IOM2Rhino.OpenModelRS
{
    /// <summary>
    /// Holds a cut of one part by another and passes its properties through to it.
    /// </summary>
    public class CutWrapper
    {
        public CutBeamByBeamData Cut { get; }

        public CutWrapper(CutBeamByBeamData cut)
        {
            // The cut is kept as given, not copied, and every property below dereferences it.
            Cut = cut;
        }

        /// <summary>
        /// Setting CuttingObject or ModifiedObject replaces the reference object stored in the cut.
        /// </summary>
        public ReferenceElement CuttingObject { get => Cut.CuttingObject; set => Cut.CuttingObject = value; }

        public ReferenceElement ModifiedObject { get => Cut.ModifiedObject; set => Cut.ModifiedObject = value; }

        public double Offset { get => Cut.Offset; set => Cut.Offset = value; }

        public bool IsWeld { get => Cut.IsWeld; set => Cut.IsWeld = value; }

        public double WeldThickness { get => Cut.WeldThickness; set => Cut.WeldThickness = value; }

        public WeldType WeldType { get => Cut.WeldType; set => Cut.WeldType = value; }

        public CutMethod Method { get => Cut.Method; set => Cut.Method = value; }

        public CutOrientation Orientation { get => Cut.Orientation; set => Cut.Orientation = value; }

        public CutPart CutPart { get => Cut.CutPart; set => Cut.CutPart = value; }

        public string Name { get => Cut.Name; set => Cut.Name = value; }

        public bool ExtendMember { get => Cut.ExtendMember; set => Cut.ExtendMember = value; }
    }
}
