/*
 * Converts settings between a string-keyed dictionary and Grasshopper data, in both directions.
 * ConvertDictionaryToStructure builds the tree that the settings workers output.
 * ConvertFromGrasshopperToValue turns values from the canvas back into plain objects for the API.
 */
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using System.Collections.Generic;
using System.Reflection;

namespace VeltaLio.Components.Connection
{
    public static class SettingsHelper
    {
        /// <summary>
        /// Each entry gets its own branch {i}, holding the key at index 0 and the converted value
        /// at index 1, in dictionary enumeration order. For example, {"A": 5, "B": true} becomes
        /// {0}: "A", 5 and {1}: "B", True. UpdateSettingsWorker reads index 0 of each branch as the
        /// key.
        /// </summary>
        public static GH_Structure<IGH_Goo> ConvertDictionaryToStructure(Dictionary<string, object> dictionary)
        {
            var structure = new GH_Structure<IGH_Goo>();

            int i = 0;
            foreach (var kvp in dictionary)
            {
                GH_Path path = new GH_Path(i);
                structure.Append(new GH_String(kvp.Key), path);
                structure.Append(ConvertToGrasshopperType(kvp.Value), path);
                i++; // Increment index for next path
            }

            return structure;
        }

        public static object ConvertFromGrasshopperToValue(IGH_Goo value)
        {
            // Checks run in order: known GH wrappers first, then any public Value property found
            // by reflection, then the ToString text. A GH_Integer yields an int and a GH_Number a
            // double.
            if (value == null) return null;

            // Extract actual value from GH types
            if (value is GH_String ghString)
                return ghString.Value;

            if (value is GH_Boolean ghBool)
                return ghBool.Value;

            if (value is GH_Number ghNumber)
                return ghNumber.Value;

            if (value is GH_Integer ghInt)
                return ghInt.Value;

            if (value is GH_ObjectWrapper ghWrapper)
                return ghWrapper.Value;

            // For other GH types, try to get the underlying value through reflection
            var valueProperty = value.GetType().GetProperty("Value");
            if (valueProperty != null)
            {
                return valueProperty.GetValue(value);
            }

            // If we can't extract the value, return the GH string representation
            return value.ToString();
        }

        /// <summary>
        /// float, long and decimal all become GH_Number, so they come back as double through
        /// ConvertFromGrasshopperToValue. A null value becomes the text "null", not an empty item.
        /// </summary>
        private static IGH_Goo ConvertToGrasshopperType(object value)
        {
            switch (value)
            {
                case string strValue:
                    return new GH_String(strValue);
                case bool boolValue:
                    return new GH_Boolean(boolValue);
                case int intValue:
                    return new GH_Integer(intValue);
                case double doubleValue:
                    return new GH_Number(doubleValue);
                case float floatValue:
                    return new GH_Number(floatValue);
                case long longValue:
                    return new GH_Number(longValue);
                case decimal decimalValue:
                    return new GH_Number((double)decimalValue);
                case null:
                    return new GH_String("null");
                default:
                    return new GH_ObjectWrapper(value);
            }
        }
    }
}
