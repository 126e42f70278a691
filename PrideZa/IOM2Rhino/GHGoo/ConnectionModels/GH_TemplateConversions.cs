/*
 * Wraps a set of template conversions together with a country code. Stored conversions are turned
 * into per-item wrappers on read and back into plain items on write. Both properties fall back to
 * defaults when Value is null, and their setters then do nothing.
 */
using System.Collections.Generic;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for TemplateConversions.
    /// Container for template mappings (structure, operations, parameters).
    /// </summary>
    public class GH_TemplateConversions : GH_Goo<TemplateConversions>
    {
        /// <summary>
        /// GHProperty to represent Conversions.
        /// </summary>
        [GHProperty(false, "")]
        public List<GH_BaseTemplateConversion> Conversions
        {
            get
            {
                // ConvertAll returns a new list of new wrappers, so adding or removing items on
                // the returned list does not change the stored conversions. Assign the property to
                // keep such changes.
                return Value?.Conversions?.ConvertAll(c => new GH_BaseTemplateConversion(c))
                    ?? new List<GH_BaseTemplateConversion>();
            }
            set
            {
                // Items are unwrapped through their Value, and a null list is stored as an empty
                // list rather than null.
                if (Value != null)
                    Value.Conversions = value?.ConvertAll(c => c.Value) ?? new List<BaseTemplateConversion>();
            }
        }

        /// <summary>
        /// GHProperty to represent CountryCode.
        /// </summary>
        [GHProperty(false, "")]
        public string CountryCode
        {
            // Falls back to a fixed code when there is no Value or no stored country code. The
            // setter stores whatever it is given, including null.
            get { return Value?.CountryCode ?? "ECEN"; }
            set { if (Value != null) Value.CountryCode = value; }
        }

        public override bool IsValid => Value != null;

        public override string TypeDescription => "Template Conversions";

        public override string TypeName => "TemplateConversions";

        public GH_TemplateConversions() { }

        public GH_TemplateConversions(TemplateConversions conversions) : base(conversions) { }

        public GH_TemplateConversions(GH_TemplateConversions conversions) : base(conversions.Value) { }

        public override string ToString()
        {
            // The count goes through the Conversions getter, which builds a wrapper for every item
            // just to take the count.
            return Value == null
                ? "Null Template Conversions"
                : $"Template Conversions: {Conversions.Count} conversions, Country: {CountryCode}";
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_TemplateConversions(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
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
