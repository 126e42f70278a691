using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;

namespace PrideZa.Grasshopper
{

    internal static class GrasshopperExtensions
    {
        public static void AddNamedValuesFromEnum(this IGH_Param param, string[] names, int[] values)
        {
            // An empty index array means each name gets its position as value; a non-empty one
            // must be at least as long as names.
            bool useIndex = values.Length > 0;
            if (param is Param_Integer parInt)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    parInt.AddNamedValue(names[i], useIndex ? values[i] : i);
                }
            }
        }

        public static void AddNamedValuesFromEnum(this IGH_Param param, Type enumType)
        {
            Tools.ListEnums(enumType, out string[] names, out int[] values);
            param.AddNamedValuesFromEnum(names, values);
        }

        public static void AddNamedValuesFromEnum(this IGH_Param param, Type enumType, List<int> values)
        {
            // Only the enum members whose value is listed become named values.
            Tools.ListEnums(enumType, out string[] names, out int[] indexs);
            var listed = Enumerable.Range(0, names.Length).Where(i => values.Contains(indexs[i])).ToArray();
            param.AddNamedValuesFromEnum(listed.Select(i => names[i]).ToArray(), listed.Select(i => indexs[i]).ToArray());
        }

        public static string ToGhEnum<TEnum>(out string[] names, out int[] values) where TEnum : Enum
        {
            return Tools.ListEnums(typeof(TEnum), out names, out values);
        }

        public static void WithNamedValues(this GH_Component.GH_InputParamManager pManager, string[] names, int[] values)
        {
            // Applies to the input registered last.
            pManager[pManager.ParamCount - 1].AddNamedValuesFromEnum(names, values);
        }
    }
}
