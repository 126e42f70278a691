/*
 * Wraps a RhinoAnchorGrid so it can travel through Grasshopper parameters, with its text taken
 * from the grid's own ToString.
 */
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaAnchorGrid : GH_Goo<RhinoAnchorGrid>
    {
        #region Constructors
        public GH_IdeaAnchorGrid()
        {
        }

        public GH_IdeaAnchorGrid(RhinoAnchorGrid anchorGrid) : base(anchorGrid)
        {
        }

        /// <summary>
        /// Duplicate goes through this constructor, so copies wrap the same anchor grid object
        /// rather than a new one.
        /// </summary>
        public GH_IdeaAnchorGrid(GH_IdeaAnchorGrid ghAnchorGrid) : base(ghAnchorGrid.Value)
        {
        }
        #endregion Constructors
        #region Overrides

        /// <summary>
        /// Reports valid regardless of the wrapped grid.
        /// </summary>
        public override bool IsValid => true;

        public override string TypeName => "IDEAAnchorGrid";

        public override string TypeDescription => "PrideZaAnchorGrid";

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaAnchorGrid(this);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
        #endregion Overrides
    }
}
