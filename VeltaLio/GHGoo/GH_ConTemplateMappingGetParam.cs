/*
 * Wraps a ConTemplateMappingGetParam as Grasshopper goo and keeps a template string on the wrapper
 * itself, apart from the wrapped object's own Template. Member ids are read from and written to
 * the wrapped object.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_ConTemplateMappingGetParam : GH_Goo<ConTemplateMappingGetParam>
    {
        /// <summary>
        /// Starts as null unless the string constructor sets it, and it is never written into
        /// Value.Template.
        /// </summary>
        [GHProperty()]
        public string Template { get; set; }
        [GHProperty()]
        public List<int> MemberIds {
            get => this.Value.MemberIds;
            set {
                if (Value != null)
                    Value.MemberIds = value;
            }
        }
        public GH_ConTemplateMappingGetParam()
        {
            // Starts with an empty parameter object so MemberIds has an object to read and write.
            this.Value = new ConTemplateMappingGetParam();
        }
        public GH_ConTemplateMappingGetParam(string template)
        {
            this.Value = new ConTemplateMappingGetParam();
            Template = template;
        }

        public GH_ConTemplateMappingGetParam(ConTemplateMappingGetParam value)
        {
            this.Value = value;
        }

        public override bool IsValid => Value != null;
        public override string TypeName => $"ConTemplateMappingGetParam";
        public override string TypeDescription => $"ConTemplateMappingGetParam";

        public override IGH_Goo Duplicate()
        {
            // The member ids are copied into a list of the duplicate's own.
            return new GH_ConTemplateMappingGetParam(new ConTemplateMappingGetParam() { Template = Value.Template, MemberIds = Value.MemberIds?.ToList() }) { Template = Template };
        }
        public override string ToString()
        {
            // Shows only the file name: a template of "dir/T1.xml" gives "Connection Template:
            // T1.xml", and a null template leaves the name blank.
            return $"Connection Template: {Path.GetFileName(Template)}";
        }
    }

}
