/*
 * Holds a model's load cases. On add, each case's load group is pointed at the matching group of
 * the shared group storage, and the group is added if no group has its guid or name.
 */
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Load cases; their load groups are taken into the load group storage.
    /// </summary>
    public class LoadCaseStorage : SimpleStorage<RhinoLoadCase>
    {
        private readonly SimpleStorage<RhinoLoadGroup> _loadGroups;

        public LoadCaseStorage(RhinoModel owner, SimpleStorage<RhinoLoadGroup> loadGroups) : base(owner)
        {
            _loadGroups = loadGroups;
        }

        public LoadCaseStorage(RhinoModel owner, LoadCaseStorage copyFrom, SimpleStorage<RhinoLoadGroup> loadGroups) : base(owner, copyFrom)
        {
            _loadGroups = loadGroups;
        }

        protected override void ValidateReferences(RhinoLoadCase item)
        {
            // A case without a load group keeps null.
            item.LoadGroup = _loadGroups.GetOrAdd(item.LoadGroup);
        }
    }
}
