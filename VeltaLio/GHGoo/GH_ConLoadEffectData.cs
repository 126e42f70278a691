/*
 * Carries the data of a load effect between components as a single value with no properties of its
 * own; its text is always the fixed label.
 */
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Wraps the data of a load effect.
    /// </summary>
    public class GH_ConLoadEffectData : GH_Goo<ConLoadEffectData>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Load Effect Data";

        public override string TypeDescription => "Represents the data of a Load Effect";

        public GH_ConLoadEffectData() : base() { }
        public GH_ConLoadEffectData(ConLoadEffectData data) : base(data) { }

        public override IGH_Goo Duplicate()
        {
            return new GH_ConLoadEffectData(Value.DeepCopyJson());
        }

        public override string ToString()
        {
            return "Load Effect Data";
        }

        /// <summary>
        /// Read returns false and Write stores nothing, so the data is not kept in a saved file;
        /// only IsValid checks whether a value is present.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
}
