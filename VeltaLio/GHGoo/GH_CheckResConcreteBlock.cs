/*
 * Holds a CheckResConcreteBlock as Grasshopper goo and presents its name, unity check, check
 * status and load case id as editable properties. Each getter uses the null-conditional operator,
 * so an empty wrapper yields null, 0, false or -1 instead of throwing.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_CheckResConcreteBlock : GH_Goo<CheckResConcreteBlock>
    {
        [GHProperty()]
        public string Name { get => Value?.Name; set => Value.Name = value; }
        [GHProperty()]
        public double UnityCheck { get => Value?.UnityCheck ?? 0; set => Value.UnityCheck = value; }
        [GHProperty()]
        public bool CheckStatus { get => Value?.CheckStatus ?? false; set => Value.CheckStatus = value; }
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }

        public override bool IsValid => true;
        public override string TypeDescription => "Check Result Concrete Block";
        public override string TypeName => "Check Result Concrete Block";
        public GH_CheckResConcreteBlock() : base() { }
        public GH_CheckResConcreteBlock(CheckResConcreteBlock checkResConcreteBlock) : base(checkResConcreteBlock) { }
        /// <summary>
        /// Takes the other wrapper's object by reference, so the two wrappers stay linked;
        /// Duplicate gives a separate wrapper built from DeepCopyOfDataContract instead.
        /// </summary>
        public GH_CheckResConcreteBlock(GH_CheckResConcreteBlock checkResConcreteBlock) : base(checkResConcreteBlock.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CheckResConcreteBlock(Value.DeepCopyOfDataContract());
        }

        /// <summary>
        /// Returns false without reading anything from the reader, and Write returns true without
        /// writing.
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
