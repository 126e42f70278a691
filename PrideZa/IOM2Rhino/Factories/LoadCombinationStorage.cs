using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Load combinations; the load cases their items refer to are taken into the load case storage,
    /// and combinations they refer to into this storage.
    /// </summary>
    public class LoadCombinationStorage : SimpleStorage<RhinoLoadCombination>
    {
        private readonly LoadCaseStorage _loadCases;

        public LoadCombinationStorage(RhinoModel owner, LoadCaseStorage loadCases) : base(owner)
        {
            _loadCases = loadCases;
        }

        public LoadCombinationStorage(RhinoModel owner, LoadCombinationStorage copyFrom, LoadCaseStorage loadCases) : base(owner, copyFrom)
        {
            _loadCases = loadCases;
        }

        /// <summary>
        /// A combination imported before its items are known has no item list.
        /// </summary>
        protected override void ValidateReferences(RhinoLoadCombination item)
        {
            foreach (RhinoLoadCombinationItem combinationItem in item.Items ?? new())
            {
                if (combinationItem.Loading is RhinoLoadCase loadCase)
                {
                    combinationItem.Loading = _loadCases.GetOrAdd(loadCase);
                }
                else if (combinationItem.Loading is RhinoLoadCombination combination && combination != item)
                {
                    combinationItem.Loading = GetOrAdd(combination);
                }
            }
        }
    }
}
