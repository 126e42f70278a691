/*
 * Wraps a CheckResAnchor as Grasshopper goo so a component can pass it along and expose its name,
 * unity check, status and load case id. Each property forwards to the wrapped object, and the
 * getters return null, 0, false or -1 when nothing is wrapped.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_CheckResAnchor : GH_Goo<CheckResAnchor>
    {
        [GHProperty()]
        public string Name { get => Value?.Name; set => Value.Name = value; }
        [GHProperty()]
        public double UnityCheck { get => Value?.UnityCheck ?? 0; set => Value.UnityCheck = value; }
        [GHProperty()]
        public bool CheckStatus { get => Value?.CheckStatus ?? false; set => Value.CheckStatus = value; }
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }

        /// <summary>
        /// IsValid is true even when Value is null, so validity checks don't screen out empty
        /// wrappers.
        /// </summary>
        public override bool IsValid => true;
        public override string TypeDescription => "Check Result Anchor";
        public override string TypeName => "Check Result Anchor";
        public GH_CheckResAnchor() : base() { }
        public GH_CheckResAnchor(CheckResAnchor checkResAnchor) : base(checkResAnchor) { }
        public GH_CheckResAnchor(GH_CheckResAnchor checkResAnchor) : base(checkResAnchor.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CheckResAnchor(Value.DeepCopyOfDataContract());
        }

        /// <summary>
        /// Reads nothing and returns false; Write below writes nothing and returns true.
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
