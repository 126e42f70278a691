/*
 * Holds a model's members and resolves their cross-section and elements through the other storages
 * on add. Adding a member therefore also brings in its section's materials and its elements' end
 * points.
 */
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino.Factories
{
    /// <summary>
    /// Members; their cross-sections and elements are taken into those storages.
    /// </summary>
    public class MemberStorage : SimpleStorage<RhinoMember>
    {
        private readonly CrossSectionStorage _crossSections;

        private readonly ElementStorage _elements;

        public MemberStorage(RhinoModel owner, CrossSectionStorage crossSections, ElementStorage elements) : base(owner)
        {
            _crossSections = crossSections;
            _elements = elements;
        }

        public MemberStorage(RhinoModel owner, MemberStorage copyFrom, CrossSectionStorage crossSections, ElementStorage elements) : base(owner, copyFrom)
        {
            _crossSections = crossSections;
            _elements = elements;
        }

        protected override void ValidateReferences(RhinoMember item)
        {
            item.CrossSection = _crossSections.GetOrAdd(item.CrossSection);
            // ConvertAll builds a new list in which each entry is the stored element with the same
            // guid or name, or the element itself once it has been added.
            item._elements = item._elements.ConvertAll(_elements.GetOrAdd);
        }
    }
}
