/*
 * Wraps a RhinoConcreteBlock so it can travel through Grasshopper parameters, showing the block's
 * own ToString as its text.
 */
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaConcreteBlock: GH_Goo<RhinoConcreteBlock>
    {
        #region Constructors
        public GH_IdeaConcreteBlock()
        {
        }

        public GH_IdeaConcreteBlock(RhinoConcreteBlock block) : base(block)
        {
        }

        /// <summary>
        /// Used by Duplicate, so a duplicated wrapper holds the same concrete block object as the
        /// original.
        /// </summary>
        public GH_IdeaConcreteBlock(GH_IdeaConcreteBlock ghBlock) : base(ghBlock.Value)
        {
        }
        #endregion Constructors
        #region Overrides

        /// <summary>
        /// Reports valid whatever block is wrapped.
        /// </summary>
        public override bool IsValid => true;

        public override string TypeName => "IDEAConcreteBlock";

        public override string TypeDescription => "PrideZaConcreteBlock";

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaConcreteBlock(this);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
        #endregion Overrides
    }
}
