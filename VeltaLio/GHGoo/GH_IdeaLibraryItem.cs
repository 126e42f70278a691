/*
 * Wraps a project item as plain Grasshopper data. It implements none of the wrapper interfaces
 * used by the other types here. Its text form is a Json.NET dump of the whole item rather than the
 * item's own ToString.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using GH_IO.Serialization;

using IdeaRS.OpenModel.CrossSection;

using PrideZa.Plugin;


using VeltaLio.GHGoo.Interfaces;
using Newtonsoft.Json;

namespace VeltaLio.GHGoo
{
    public class GH_IdeaLibraryItem : GH_Goo<ProjectItem>
    {
        public GH_IdeaLibraryItem()
        {
        }

        public GH_IdeaLibraryItem(ProjectItem libraryItem) : base(libraryItem)
        {

        }
        /// <summary>
        /// Duplicate uses this constructor, so the copy is handed the source's Value rather than a
        /// new item.
        /// </summary>
        public GH_IdeaLibraryItem(GH_IdeaLibraryItem ghLibraryItem) : base(ghLibraryItem.Value)
        {

        }
        public override string ToString()
        {
            // Serializes Value with Json.NET, indented, so a panel shows the item's serialized
            // properties over several lines.
            return JsonConvert.SerializeObject(Value, Formatting.Indented);
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLibraryItem(this);
        }

        public override bool IsValid
        {
            get
            {
                return true;
            }
        }

        public override string TypeDescription
        {
            get { return "IdeaLibraryItem"; }
        }

        public override string TypeName
        {
            get { return "IdeaLibraryItem"; }
        }

        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
    }
}
