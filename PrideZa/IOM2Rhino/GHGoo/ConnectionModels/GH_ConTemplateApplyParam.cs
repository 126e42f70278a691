/*
 * Wraps the input for applying a template so Grasshopper can carry it and expose its template
 * string and mapping as properties. Every accessor reads through Value, and the setters do nothing
 * while Value is null.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConTemplateApplyParam.
    /// Input parameters for applying a template to a connection.
    /// </summary>
    public class GH_ConTemplateApplyParam : GH_Goo<ConTemplateApplyParam>
    {
        /// <summary>
        /// GHProperty to represent ConnectionTemplate.
        /// </summary>
        [GHProperty(true, "")]
        public string ConnectionTemplate
        {
            // A missing Value or a missing template string both give an empty string, so this
            // getter never returns null.
            get { return Value?.ConnectionTemplate ?? string.Empty; }
            set { if (Value != null) Value.ConnectionTemplate = value; }
        }

        /// <summary>
        /// GHProperty to represent Mapping.
        /// </summary>
        [GHProperty(false, "")]
        public GH_TemplateConversions Mapping
        {
            // Each read builds a new wrapper around the stored mapping. With no mapping, a wrapper
            // from the parameterless constructor is returned instead of null.
            get { return Value?.Mapping != null ? new GH_TemplateConversions(Value.Mapping) : new GH_TemplateConversions(); }
            // Assigning a null wrapper stores a null Mapping, which clears it.
            set { if (Value != null) Value.Mapping = value?.Value; }
        }

        public override bool IsValid => Value != null;

        public override string TypeDescription => "Connection Template Apply Parameter";

        public override string TypeName => nameof(ConTemplateApplyParam);

        public GH_ConTemplateApplyParam() { }

        public GH_ConTemplateApplyParam(ConTemplateApplyParam param) : base(param) { }

        public GH_ConTemplateApplyParam(GH_ConTemplateApplyParam param) : base(param.Value) { }

        public override string ToString()
        {
            // With no mapping, the fallback wrapper's Conversions is an empty list, so the text
            // shows 0 conversions.
            return Value == null
                ? "Null Template Apply Param"
                : $"Template Apply Param: {Mapping?.Conversions?.Count ?? 0} conversions";
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_ConTemplateApplyParam(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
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
