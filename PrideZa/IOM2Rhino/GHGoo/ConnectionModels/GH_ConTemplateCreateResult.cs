using System;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConTemplateCreateResult.
    /// Result of creating a template from a connection.
    /// </summary>
    public class GH_ConTemplateCreateResult : GH_Goo<ConTemplateCreateResult>
    {
        /// <summary>
        /// GHProperty to represent TemplateId.
        /// </summary>
        [GHProperty(false, "")]
        public Guid TemplateId => Value?.TemplateId ?? Guid.Empty;

        /// <summary>
        /// GHProperty to represent Name.
        /// </summary>
        [GHProperty(false, "")]
        public string Name => Value?.Name ?? string.Empty;

        /// <summary>
        /// GHProperty to represent DesignCode.
        /// </summary>
        [GHProperty(false, "")]
        public string DesignCode => Value?.DesignCode ?? string.Empty;

        /// <summary>
        /// GHProperty to represent Version.
        /// </summary>
        [GHProperty(false, "")]
        public int Version => Value?.Version ?? 0;

        /// <summary>
        /// GHProperty to represent ManufacturingType.
        /// </summary>
        [GHProperty(false, "")]
        public string ManufacturingType => Value?.ManufacturingType ?? string.Empty;

        /// <summary>
        /// GHProperty to represent TypologyCode.
        /// </summary>
        [GHProperty(false, "")]
        public string TypologyCode => Value?.TypologyCode ?? string.Empty;

        /// <summary>
        /// GHProperty to represent TypologyCode_V2.
        /// </summary>
        [GHProperty(false, "")]
        public string TypologyCode_V2 => Value?.TypologyCode_V2 ?? string.Empty;

        /// <summary>
        /// GHProperty to represent OperationCount.
        /// </summary>
        [GHProperty(false, "")]
        public int OperationCount => Value?.OperationCount ?? 0;

        /// <summary>
        /// GHProperty to represent ParameterCount.
        /// </summary>
        [GHProperty(false, "")]
        public int ParameterCount => Value?.ParameterCount ?? 0;

        /// <summary>
        /// GHProperty to represent ParamModelLinkCount.
        /// </summary>
        [GHProperty(false, "")]
        public int ParamModelLinkCount => Value?.ParamModelLinkCount ?? 0;

        /// <summary>
        /// GHProperty to represent Template.
        /// </summary>
        [GHProperty(false, "")]
        public string Template => Value?.Template ?? string.Empty;

        public override bool IsValid => Value != null;

        public override string TypeDescription => "Result of creating a template from a connection";

        public override string TypeName => nameof(ConTemplateCreateResult);

        /// <summary>
        /// Starts from a default result, so a new wrapper is valid and its readers return the type
        /// defaults or these fallbacks.
        /// </summary>
        public GH_ConTemplateCreateResult() {
             this.Value = new ConTemplateCreateResult()
            { };
         }

        public GH_ConTemplateCreateResult(ConTemplateCreateResult result) : base(result) { }

        /// <summary>
        /// Shares the wrapped result with the source wrapper; a null source gives an invalid
        /// wrapper.
        /// </summary>
        public GH_ConTemplateCreateResult(GH_ConTemplateCreateResult result) : base(result?.Value) { }

        public override string ToString()
        {
            // An empty result prints its empty Name followed by "(Template
            // 00000000-0000-0000-0000-000000000000)".
            return Value == null
                ? "Null Result"
                : $"{Name} (Template {TemplateId})";
        }

        public override IGH_Goo Duplicate()
        {
            // A JSON round trip copies the result, including its Template string.
            return new GH_ConTemplateCreateResult(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Neither Read nor Write stores any data, so a saved document does not keep this
            // result.
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
    }
}
