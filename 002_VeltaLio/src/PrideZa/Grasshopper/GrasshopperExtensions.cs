using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace PrideZa.Grasshopper
{

    internal static class GrasshopperExtensions
    {
        public static void AddNamedValuesFromEnum(this IGH_Param param, string[] values, int[] indexs)
        {
            // An empty index array means each name gets its position as value; a non-empty one
            // must be at least as long as values.
            bool UseIndex = indexs.Length > 0;
            if (param is Param_Integer parInt)
            {
                for (int i = 0; i < values.Length; i++)
                {
                    parInt.AddNamedValue(values[i], UseIndex ? indexs[i] : i);
                }
            }
        }
    }
}
