/*
 * Carries one load effect between components and exposes its Id and Name as read-only GHProperty
 * outputs.
 */
using System;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Wraps a load effect of a connection.
    /// </summary>
    public class GH_ConLoadEffect : GH_Goo<ConLoadEffect>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Load Effect";

        public override string TypeDescription => "Represents a Load Effect of a Connection";

        public GH_ConLoadEffect() : base() { }
        public GH_ConLoadEffect(ConLoadEffect loadEffect) : base(loadEffect) { }

        public override IGH_Goo Duplicate()
        {
            return new GH_ConLoadEffect(Value.DeepCopyJson());
        }

        public override string ToString()
        {
            // On an empty goo the properties below fall back to -1 and an empty name, so this text
            // still forms without throwing.
            return $"Load Effect {Name} ({Id})";
        }

        /// <summary>
        /// Read returns false and Write stores nothing, so a load effect is not kept in a saved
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

        [GHProperty(false)]
        public int Id => Value?.Id ?? -1;
        [GHProperty(false)]
        public string Name => Value?.Name ?? String.Empty;
    }
}
