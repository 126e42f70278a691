/*
 * Carries the load of one member in a load effect between components. Unlike GH_ConLoadEffect it
 * exposes no Id or Name, and ToString gives a fixed label whatever the value.
 */
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Wraps the load of one member in a load effect.
    /// </summary>
    public class GH_ConLoadEffectMemberLoad : GH_Goo<ConLoadEffectMemberLoad>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Load Effect Member Load";

        public override string TypeDescription => "Represents the load of a member in a Load Effect";

        public GH_ConLoadEffectMemberLoad() : base() { }
        public GH_ConLoadEffectMemberLoad(ConLoadEffectMemberLoad memberLoad) : base(memberLoad) { }

        public override IGH_Goo Duplicate()
        {
            return new GH_ConLoadEffectMemberLoad(Value.DeepCopyJson());
        }

        public override string ToString()
        {
            return "Load Effect Member Load";
        }

        /// <summary>
        /// Read returns false and Write stores nothing, so the member load is not kept in a saved
        /// file.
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
