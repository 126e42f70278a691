/*
 * Wraps a ConOperationCommonProperties as Grasshopper goo and exposes its weld material, plate
 * material and bolt assembly ids as properties bound to the wrapped object. Each id reads as -1
 * when nothing is wrapped. Unlike the result wrappers beside it, Duplicate goes through
 * DeepCopyJson instead of DeepCopyOfDataContract.
 */
using Grasshopper.Kernel.Types;
using PrideZa.ConnectionApi.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_ConOperationCommonProperties : GH_Goo<ConOperationCommonProperties>
    {

        [GHProperty]
        public int WeldMaterialId { get => Value?.WeldMaterialId ?? -1; set => Value.WeldMaterialId = value; }
        [GHProperty]
        public int PlateMaterialId { get => Value?.PlateMaterialId ?? -1; set => Value.PlateMaterialId = value; }
        [GHProperty]
        public int BoltAssemblyId { get => Value?.BoltAssemblyId ?? -1; set => Value.BoltAssemblyId = value; }
        public override bool IsValid => true;
        public override string TypeDescription => "Connection Operation Common Properties";
        public override string TypeName => "Connection Operation Common Properties";
        public GH_ConOperationCommonProperties() : base() { }
        public GH_ConOperationCommonProperties(ConOperationCommonProperties conOperationCommonProperties) : base(conOperationCommonProperties) { }
        /// <summary>
        /// Passes the other wrapper's object straight to the base, so both wrappers refer to one
        /// set of properties.
        /// </summary>
        public GH_ConOperationCommonProperties(GH_ConOperationCommonProperties conOperationCommonProperties) : base(conOperationCommonProperties.Value) { }

        public override string ToString()
        {
            return Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_ConOperationCommonProperties(Value.DeepCopyJson());
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        /// <summary>
        /// Writes nothing and returns true, while Read above returns false.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }

}
