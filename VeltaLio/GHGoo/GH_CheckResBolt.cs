/*
 * Carries a CheckResBolt through Grasshopper as goo, with its name, unity check, check status and
 * load case id exposed as properties bound to the wrapped object. Reads return defaults for an
 * empty wrapper; writes go straight to the wrapped object.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_CheckResBolt : GH_Goo<CheckResBolt>
    {
        [GHProperty()]
        public string Name { get => Value?.Name; set => Value.Name = value; }
        [GHProperty()]
        public double UnityCheck { get => Value?.UnityCheck ?? 0; set => Value.UnityCheck = value; }
        [GHProperty()]
        public bool CheckStatus { get => Value?.CheckStatus ?? false; set => Value.CheckStatus = value; }
        /// <summary>
        /// A missing object reads as -1 here, but as 0 for UnityCheck and false for CheckStatus.
        /// </summary>
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }

        public override bool IsValid => true;
        public override string TypeDescription => "Check Result Bolt";
        public override string TypeName => "Check Result Bolt";
        public GH_CheckResBolt() : base() { }
        public GH_CheckResBolt(CheckResBolt checkResBolt) : base(checkResBolt) { }
        /// <summary>
        /// Reuses the other wrapper's CheckResBolt instance, unlike Duplicate, which wraps the
        /// result of DeepCopyOfDataContract.
        /// </summary>
        public GH_CheckResBolt(GH_CheckResBolt checkResBolt) : base(checkResBolt.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CheckResBolt(Value.DeepCopyOfDataContract());
        }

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
