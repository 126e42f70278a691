using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Plugin;
using GH_IO.Serialization;
using Newtonsoft.Json;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Grasshopper wrapper for a library project item. Its text form is the item serialised as
    /// indented JSON.
    /// </summary>
    public class GH_IdeaLibraryItem : GH_Goo<ProjectItem>
    {
        public GH_IdeaLibraryItem() { }

        public GH_IdeaLibraryItem(ProjectItem LibraryItem) : base(LibraryItem) { }


        /// <summary>
        /// The copy holds the same item reference.
        /// </summary>
        public GH_IdeaLibraryItem(GH_IdeaLibraryItem LibraryItem) : base(LibraryItem.Value) { }

        public override string ToString()
        {
            // Newtonsoft serialises every public property, so a large item gives long text in
            // panels.
            return JsonConvert.SerializeObject(Value, Formatting.Indented);
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaLibraryItem(this);
        }

        public override bool IsValid => true;

        public override string TypeDescription => "IdeaLibraryItem";

        public override string TypeName => "IdeaLibraryItem";

        /// <summary>
        /// Not saved with the document. Read always fails and Write writes nothing.
        /// </summary>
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
