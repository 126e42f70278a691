/*
 * Wraps a CheckResPlate as Grasshopper goo and exposes its name, status, load case id, maximum
 * strain and stress, and item list as properties tied to the wrapped object. Getters give null,
 * false, -1 or 0 for an empty wrapper, and setters assign into the wrapped object.
 */
using System.Collections.Generic;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_CheckResPlate : GH_Goo<CheckResPlate>
    {
        [GHProperty()]
        public string Name { get => Value?.Name; set => Value.Name = value; }
        [GHProperty()]
        public bool CheckStatus { get => Value?.CheckStatus ?? false; set => Value.CheckStatus = value; }
        [GHProperty()]
        public int LoadCaseId { get => Value?.LoadCaseId ?? -1; set => Value.LoadCaseId = value; }
        [GHProperty()]
        public double MaxStrain { get => Value?.MaxStrain ?? 0; set => Value.MaxStrain = value; }
        [GHProperty()]
        public double MaxStress { get => Value?.MaxStress ?? 0; set => Value.MaxStress = value; }
        /// <summary>
        /// Hands out the wrapped list itself, so adding to the returned list changes the plate
        /// result; reads as null when nothing is wrapped.
        /// </summary>
        [GHProperty()]
        public List<int> Items { get => Value?.Items; set => Value.Items = value; }

        public override bool IsValid => true;
        public override string TypeDescription => "Check Result Plate";
        public override string TypeName => "Check Result Plate";
        public GH_CheckResPlate() : base() { }
        public GH_CheckResPlate(CheckResPlate checkResPlate) : base(checkResPlate) { }
        /// <summary>
        /// Shares the other wrapper's CheckResPlate, including its Items list.
        /// </summary>
        public GH_CheckResPlate(GH_CheckResPlate checkResPlate) : base(checkResPlate.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_CheckResPlate(Value.DeepCopyOfDataContract());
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
