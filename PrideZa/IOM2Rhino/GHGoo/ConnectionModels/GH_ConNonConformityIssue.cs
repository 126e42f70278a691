using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConNonConformityIssue.
    /// </summary>
    public class GH_ConNonConformityIssue : GH_Goo<ConNonConformityIssue>
    {
        /// <summary>
        /// GHProperty to represent OperationId.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public int OperationId => Value?.OperationId ?? -1;

        /// <summary>
        /// GHProperty to represent Description.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public string Description => Value?.Description ?? string.Empty;

        /// <summary>
        /// GHProperty to represent Details.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public string Details => Value?.Details ?? string.Empty;

        /// <summary>
        /// GHProperty to represent Severity.
        /// Read-only property showing the severity level.
        /// </summary>
        [GHProperty(false, "")]
        public string Severity => Value?.Severity.ToString() ?? "Unknown";

        /// <summary>
        /// GHProperty to represent SeverityLevel (same as Severity).
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public string SeverityLevel => Value?.Severity.ToString() ?? "Unknown";

        /// <summary>
        /// With no Value, OperationId reads as -1 and Severity as "Unknown".
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeDescription => "Non-Conformity Issue from template application";

        public override string TypeName => nameof(ConNonConformityIssue);

        public GH_ConNonConformityIssue()
        { }

        public GH_ConNonConformityIssue(ConNonConformityIssue issue) : base(issue) { }

        /// <summary>
        /// Accepts a null source wrapper and gives an invalid wrapper instead of throwing.
        /// </summary>
        public GH_ConNonConformityIssue(GH_ConNonConformityIssue issue) : base(issue?.Value) { }

        public override string ToString()
        {
            return Value == null
                ? "Null Issue"
                : $"[{Severity}] {Description} (Op: {OperationId})";
        }

        /// <summary>
        /// Copies field by field, not through JSON; a field added to ConNonConformityIssue later
        /// must be added here too, or Duplicate will drop it.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            // Duplicating an empty wrapper gives another empty wrapper, not a new default issue.
            if (Value == null)
                return new GH_ConNonConformityIssue();

            return new GH_ConNonConformityIssue(new ConNonConformityIssue()
            {
                OperationId = Value.OperationId,
                Description = Value.Description,
                Details = Value.Details,
                Severity = Value.Severity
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
