/*
 * Wraps the outcome of applying a template and exposes its success flag, resulting template and
 * issues as wrappers that are built fresh on every read. The parameterless constructor and
 * Duplicate both start from an empty result object. These wrappers therefore hold a value unless a
 * null result or a null wrapper is passed to a constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConTemplateApplyResult.
    /// Result of applying a template to a connection.
    /// </summary>
    public class GH_ConTemplateApplyResult : GH_Goo<ConTemplateApplyResult>
    {
        /// <summary>
        /// GHProperty to represent AppliedWithoutIssues.
        /// </summary>
        [GHProperty(false, "")]
        public bool AppliedWithoutIssues => Value?.AppliedWithoutIssues ?? false;

        /// <summary>
        /// GHProperty to represent TemplateModel.
        /// </summary>
        [GHProperty(false, "")]
        public GH_ConConnectionTemplate TemplateModel =>
            Value?.TemplateModel != null ? new GH_ConConnectionTemplate(Value.TemplateModel) : new GH_ConConnectionTemplate();

        /// <summary>
        /// GHProperty to represent Issues.
        /// </summary>
        [GHProperty(false, "")]
        public List<GH_ConNonConformityIssue> Issues =>
            Value?.Issues != null && Value.Issues.Count > 0
                ? Value.Issues.Select(issue => new GH_ConNonConformityIssue(issue)).ToList()
                : new List<GH_ConNonConformityIssue>();

        public override bool IsValid => Value != null;

        public override string TypeDescription => "Result of applying a template to a connection";

        public override string TypeName => nameof(ConTemplateApplyResult);

        /// <summary>
        /// Setting an empty result here makes a default-constructed wrapper valid.
        /// </summary>
        public GH_ConTemplateApplyResult() {
            this.Value = new ConTemplateApplyResult();
         }

        public GH_ConTemplateApplyResult(ConTemplateApplyResult result) : base(result) { }

        /// <summary>
        /// A null wrapper argument is accepted and yields a wrapper with no value.
        /// </summary>
        public GH_ConTemplateApplyResult(GH_ConTemplateApplyResult result) : base(result?.Value) { }

        public override string ToString()
        {
            // The text depends only on AppliedWithoutIssues and ignores the issue list. A result
            // flagged false with an empty list still shows Has Issues.
            return Value == null
                ? "Null Result"
                : $"{(AppliedWithoutIssues ? "✓ Success" : "✗ Has Issues")}";
        }

        public override IGH_Goo Duplicate()
        {
            // Copying a wrapper with no value returns one holding a new empty result, so the
            // copy's IsValid is true while the source's is false.
            if (Value == null)
                return new GH_ConTemplateApplyResult();

            // The Issues list is rebuilt, so adding or removing items on the copy leaves the
            // source list unchanged. TemplateModel is assigned directly rather than copied through
            // DeepCopyHelper, and a missing Issues list becomes an empty one.
            return new GH_ConTemplateApplyResult(new ConTemplateApplyResult()
            {
                AppliedWithoutIssues = Value.AppliedWithoutIssues,
                TemplateModel = Value.TemplateModel,
                Issues = Value.Issues != null ? new List<ConNonConformityIssue>(Value.Issues) : new List<ConNonConformityIssue>()
            });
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
