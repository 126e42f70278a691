/*
 * Wraps a CheckResWeld as Grasshopper goo and exposes its name, id, unity check, status, load case
 * id and item list as properties that forward to the wrapped object. With no object wrapped, the
 * getters return null, -1, 0 or false.
 */
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_CheckResWeld : GH_Goo<CheckResWeld>
    {
        [GHProperty()]
        public string Name { get => Value?.Name; set => Value.Name = value; }
        /// <summary>
        /// Id and LoadCaseId both read as -1 when Value is null.
        /// </summary>
        [GHProperty()]
        public int Id { get => Value?.Id ?? -1; set => Value.Id = value; }
        [GHProperty()]
        public double UnityCheck { get => Value?.UnityCheck ?? 0; set => Value.UnityCheck = value; }
        [GHProperty()]
        public bool CheckStatus { get => Value?.CheckStatus ?? false; set => Value.CheckStatus = value; }
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }
        /// <summary>
        /// Returns the wrapped object's own list rather than a copy, so callers share it.
        /// </summary>
        [GHProperty()]
        public List<int> Items { get => Value?.Items; set => Value.Items = value; }

        public override bool IsValid => true;
        public override string TypeDescription => "Check Result Weld";
        public override string TypeName => "Check Result Weld";
        public GH_CheckResWeld() : base() { }
        public GH_CheckResWeld(CheckResWeld checkResWeld) : base(checkResWeld) { }
        public GH_CheckResWeld(GH_CheckResWeld checkResWeld) : base(checkResWeld.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        /// <summary>
        /// Builds a new wrapper around DeepCopyOfDataContract's result rather than reusing Value,
        /// as the copy constructor does.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_CheckResWeld(Value.DeepCopyOfDataContract());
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
