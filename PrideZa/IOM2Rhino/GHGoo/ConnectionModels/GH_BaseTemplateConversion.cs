/*
 * Carries one template conversion mapping as Grasshopper data. A wrapper with no value counts as
 * invalid and shows a fixed text.
 */
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for BaseTemplateConversion.
    /// One mapping of a template conversion list.
    /// </summary>
    public class GH_BaseTemplateConversion : GH_Goo<BaseTemplateConversion>
    {
        public override bool IsValid => Value != null;

        public override string TypeDescription => "Template Conversion";

        /// <summary>
        /// TypeName follows the wrapped class name, so renaming that class changes the text shown
        /// in Grasshopper.
        /// </summary>
        public override string TypeName => nameof(BaseTemplateConversion);

        public GH_BaseTemplateConversion() { }

        public GH_BaseTemplateConversion(BaseTemplateConversion conversion) : base(conversion) { }

        public override string ToString()
        {
            return Value == null ? "Null Template Conversion" : Value.ToString();
        }

        public override IGH_Goo Duplicate()
        {
            // The value is deep copied through a JSON round trip, so changes made downstream to
            // the copy do not reach the mapping held here.
            return new GH_BaseTemplateConversion(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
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
