/*
 * Lets a CheckResSummary move through Grasshopper as goo, exposing its name, check value, status,
 * load case id, message and skipped flag as properties on the wrapped object. An empty wrapper
 * reads as null, 0, false or -1 per property, and IsValid still reports true.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_CheckResSummary : GH_Goo<CheckResSummary>
    {
        [GHProperty()]
        public string Name { get => Value?.Name; set => Value.Name = value; }
        [GHProperty()]
        public double CheckValue { get => Value?.CheckValue ?? 0; set => Value.CheckValue = value; }
        [GHProperty()]
        public bool CheckStatus { get => Value?.CheckStatus ?? false; set => Value.CheckStatus = value; }
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }
        [GHProperty()]
        public string UnityCheckMessage { get => Value?.UnityCheckMessage; set => Value.UnityCheckMessage = value; }
        /// <summary>
        /// Reads as false when nothing is wrapped, the same as CheckStatus.
        /// </summary>
        [GHProperty()]
        public bool Skipped { get => Value?.Skipped ?? false; set => Value.Skipped = value; }

        public override bool IsValid => true;
        public override string TypeDescription => "Check Result Summary";
        public override string TypeName => "Check Result Summary";
        public GH_CheckResSummary() : base() { }
        public GH_CheckResSummary(CheckResSummary checkResSummary) : base(checkResSummary) { }
        /// <summary>
        /// Wraps the same summary object the other wrapper holds, so edits made through one show
        /// through the other.
        /// </summary>
        public GH_CheckResSummary(GH_CheckResSummary checkResSummary) : base(checkResSummary.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CheckResSummary(Value.DeepCopyOfDataContract());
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
