using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConConnectionTemplate.
    /// </summary>
    public class GH_ConConnectionTemplate : GH_Goo<ConConnectionTemplate>
    {
        /// <summary>
        /// GHProperty to represent LibraryTemplateId.
        /// Read-only property for template library ID.
        /// </summary>
        [GHProperty(false, "")]
        public Guid LibraryTemplateId => Value?.LibraryTemplateId ?? Guid.Empty;

        /// <summary>
        /// GHProperty to represent TemplateId.
        /// Read-only property for template ID.
        /// </summary>
        [GHProperty(false, "")]
        public int TemplateId => Value?.TemplateId ?? -1;

        /// <summary>
        /// GHProperty to represent MemberIds.
        /// Read-only property extracting member IDs from Members list.
        /// </summary>
        [GHProperty(false, "")]
        public List<int> MemberIds
        {
            get
            {
                // Only the Id of each member is exposed; a null Members list gives an empty list.
                return Value?.Members?.Select(m => m.Id).ToList() ?? new List<int>();
            }
        }

        /// <summary>
        /// GHProperty to represent OperationIds.
        /// Read-only property extracting operation IDs from Operations list.
        /// </summary>
        [GHProperty(false, "")]
        public List<int> OperationIds
        {
            get
            {
                // Gives operation Ids in list order; a null Operations list gives an empty list.
                return Value?.Operations?.Select(o => o.Id).ToList() ?? new List<int>();
            }
        }

        /// <summary>
        /// GHProperty to represent ParameterKeys.
        /// Read-only property for parameter keys.
        /// </summary>
        [GHProperty(false, "")]
        public List<string> ParameterKeys => Value?.ParameterKeys ?? new List<string>();

        /// <summary>
        /// GHProperty to represent CommonProperties.
        /// Read-only property for common operation properties.
        /// </summary>
        [GHProperty(false, "")]
        public GH_ConOperationCommonProperties CommonProperties
        {
            get
            {
                // Builds a new properties object on every read, so changes to the returned wrapper
                // never reach the template. A template without CommonProperties gives the defaults.
                return Value?.CommonProperties == null
                    ? new GH_ConOperationCommonProperties(new ConOperationCommonProperties())
                    : new GH_ConOperationCommonProperties(new ConOperationCommonProperties(
                        Value.CommonProperties.WeldMaterialId,
                        Value.CommonProperties.PlateMaterialId,
                        Value.CommonProperties.BoltAssemblyId));
            }
        }

        public override bool IsValid => Value != null;

        public override string TypeDescription => "Connection Template";

        public override string TypeName => "Connection Template";

        /// <summary>
        /// Leaves Value null, so IsValid is false until a template is assigned.
        /// </summary>
        public GH_ConConnectionTemplate() { }

        public GH_ConConnectionTemplate(ConConnectionTemplate template) : base(template) { }

        /// <summary>
        /// Shares the template object with the source wrapper instead of copying it.
        /// </summary>
        public GH_ConConnectionTemplate(GH_ConConnectionTemplate template) : base(template.Value) { }

        public override string ToString()
        {
            return Value == null
                ? "Null Template"
                : $"Template {TemplateId} (Library: {LibraryTemplateId})";
        }

        public override IGH_Goo Duplicate()
        {
            // Deep copy through JSON, so the members and operations lists in the copy are
            // independent of the source.
            return new GH_ConConnectionTemplate(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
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
