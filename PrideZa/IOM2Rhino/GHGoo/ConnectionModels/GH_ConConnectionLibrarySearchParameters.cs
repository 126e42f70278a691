using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;
using SearchOption = PrideZa.Api.Connection.Model.SearchOption;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConConnectionLibrarySearchParameters.
    /// </summary>
    public class GH_ConConnectionLibrarySearchParameters : GH_Goo<ConConnectionLibrarySearchParameters>
    {
        /// <summary>
        /// GHProperty to represent Members.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public List<int> Members
        {
            // A null Value reads as an empty list rather than null, so downstream components never
            // receive null; the setter stores an empty list for a null input.
            get { return Value?.Members ?? new List<int>(); }
            // Writes are dropped silently while Value is null, so a later read returns the default
            // rather than what was set.
            set { if (Value != null) Value.Members = value ?? new List<int>(); }
        }

        /// <summary>
        /// GHProperty to represent InPredefinedSet.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public bool InPredefinedSet
        {
            // With no Value, all three set flags read as true, the widest search, while the
            // feature filters read as Ignored.
            get { return Value?.InPredefinedSet ?? true; }
            set { if (Value != null) Value.InPredefinedSet = value; }
        }

        /// <summary>
        /// GHProperty to represent InCompanySet.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public bool InCompanySet
        {
            get { return Value?.InCompanySet ?? true; }
            set { if (Value != null) Value.InCompanySet = value; }
        }

        /// <summary>
        /// GHProperty to represent InPersonalSet.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public bool InPersonalSet
        {
            get { return Value?.InPersonalSet ?? true; }
            set { if (Value != null) Value.InPersonalSet = value; }
        }

        /// <summary>
        /// GHProperty to represent HasBolts.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int HasBolts
        {
            // Exposed as int so Grasshopper can pass it as a plain number; the setter casts any
            // int to SearchOption without a range check, so an undefined number is stored as is.
            get { return (int)(Value?.HasBolts ?? SearchOption.Ignored); }
            set { if (Value != null) Value.HasBolts = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent HasWelds.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int HasWelds
        {
            get { return (int)(Value?.HasWelds ?? SearchOption.Ignored); }
            set { if (Value != null) Value.HasWelds = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent HasAnchor.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int HasAnchor
        {
            get { return (int)(Value?.HasAnchor ?? SearchOption.Ignored); }
            set { if (Value != null) Value.HasAnchor = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent HasClipAngles.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int HasClipAngles
        {
            get { return (int)(Value?.HasClipAngles ?? SearchOption.Ignored); }
            set { if (Value != null) Value.HasClipAngles = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent IsMoment.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int IsMoment
        {
            get { return (int)(Value?.IsMoment ?? SearchOption.Ignored); }
            set { if (Value != null) Value.IsMoment = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent IsShear.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int IsShear
        {
            get { return (int)(Value?.IsShear ?? SearchOption.Ignored); }
            set { if (Value != null) Value.IsShear = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent IsTruss.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int IsTruss
        {
            get { return (int)(Value?.IsTruss ?? SearchOption.Ignored); }
            set { if (Value != null) Value.IsTruss = (SearchOption)value; }
        }

        /// <summary>
        /// GHProperty to represent IsParametric.
        /// Always required because we do not want to break dependencies in other scripts.
        /// </summary>
        [GHProperty(true, "")]
        public int IsParametric
        {
            get { return (int)(Value?.IsParametric ?? SearchOption.Ignored); }
            set { if (Value != null) Value.IsParametric = (SearchOption)value; }
        }

        public override bool IsValid => Value != null;

        public override string TypeDescription => "Connection Library Search Parameters";

        public override string TypeName => nameof(ConConnectionLibrarySearchParameters);

        /// <summary>
        /// The parameterless constructor creates a real parameter object, so the property setters
        /// take effect on a freshly made wrapper.
        /// </summary>
        public GH_ConConnectionLibrarySearchParameters()
            : base(new ConConnectionLibrarySearchParameters()) { }

        public GH_ConConnectionLibrarySearchParameters(ConConnectionLibrarySearchParameters searchParams)
            : base(searchParams) { }

        /// <summary>
        /// Shares the wrapped object with the source wrapper, so changes made through either are
        /// seen by both; use Duplicate for an independent copy.
        /// </summary>
        public GH_ConConnectionLibrarySearchParameters(GH_ConConnectionLibrarySearchParameters searchParams)
            : base(searchParams.Value) { }

        public override string ToString()
        {
            // Only bolts, welds and anchors appear under Features; the other filters are not shown
            // even when set. A filter is listed only when its value is not 0.
            if (Value == null)
                return "Null Search Parameters";

            var features = new List<string>();
            if (HasBolts != 0) features.Add($"Bolts:{(SearchOption)HasBolts}");
            if (HasWelds != 0) features.Add($"Welds:{(SearchOption)HasWelds}");
            if (HasAnchor != 0) features.Add($"Anchor:{(SearchOption)HasAnchor}");

            var sets = new List<string>();
            if (InPredefinedSet) sets.Add("Predefined");
            if (InCompanySet) sets.Add("Company");
            if (InPersonalSet) sets.Add("Personal");

            return $"Search Parameters: Sets=[{string.Join(",", sets)}], Features=[{string.Join(",", features)}]";
        }

        public override IGH_Goo Duplicate()
        {
            // A JSON round trip gives a copy that shares no lists with the original, so editing
            // Members on the copy leaves the source unchanged.
            return new GH_ConConnectionLibrarySearchParameters(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
        }

        /// <summary>
        /// Reading always fails and writing stores nothing, so this value is not kept when the
        /// document is saved and must be produced again after it is loaded.
        /// </summary>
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
