/*
 * Wraps a BucklingRes as Grasshopper goo and exposes its load case id, shape and factor as
 * properties that read and write the wrapped object directly. Getters fall back to defaults when
 * no object is wrapped, and setters write straight into it.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_BucklingRes : GH_Goo<BucklingRes>
    {
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }
        [GHProperty()]
        public int Shape { get => Value?.Shape ?? 0; set => Value.Shape = value; }
        [GHProperty()]
        public double Factor { get => Value?.Factor ?? 0; set => Value.Factor = value; }
        public override bool IsValid => true;
        public override string TypeDescription => "Buckling Result";
        public override string TypeName => "Buckling Result";
        public GH_BucklingRes() : base() { }
        public GH_BucklingRes(BucklingRes bucklingRes) : base(bucklingRes) { }
        /// <summary>
        /// Passes on the other wrapper's object itself, so both wrappers then edit one BucklingRes.
        /// </summary>
        public GH_BucklingRes(GH_BucklingRes bucklingRes) : base(bucklingRes.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_BucklingRes(Value.DeepCopyOfDataContract());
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
