using System;
using System.Text.Json;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.GHGoo.ConnectionModels
{
    /// <summary>
    /// Grasshopper Goo wrapper for ConDesignItem.
    /// </summary>
    public class GH_ConDesignItem : GH_Goo<ConDesignItem>
    {
        /// <summary>
        /// GHProperty to represent Version.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public string Version => Value?.Version ?? string.Empty;

        /// <summary>
        /// GHProperty to represent Name.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public string Name => Value?.Name ?? string.Empty;

        /// <summary>
        /// GHProperty to represent DesignCode.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public string DesignCode => Value?.DesignCode ?? string.Empty;

        /// <summary>
        /// GHProperty to represent ConDesignSetId.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public Guid ConDesignSetId => Value?.ConDesignSetId ?? Guid.Empty;

        /// <summary>
        /// GHProperty to represent ConDesignItemId.
        /// Read-only property.
        /// </summary>
        [GHProperty(false, "")]
        public Guid ConDesignItemId => Value?.ConDesignItemId ?? Guid.Empty;

        /// <summary>
        /// Valid only when an item is wrapped; the readers give empty strings and Guid.Empty in
        /// place of missing values.
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeDescription => "Connection Design Item";

        public override string TypeName => nameof(ConDesignItem);

        /// <summary>
        /// Leaves Value null, so a wrapper built this way is invalid and prints as "Null Design
        /// Item".
        /// </summary>
        public GH_ConDesignItem()
        {
        }

        public GH_ConDesignItem(ConDesignItem designItem) : base(designItem) { }

        /// <summary>
        /// Shares the wrapped item with the source wrapper; Duplicate is the way to get a separate
        /// copy.
        /// </summary>
        public GH_ConDesignItem(GH_ConDesignItem designItem) : base(designItem.Value) { }

        public override string ToString()
        {
            // The text always begins with "v" before the version, even when Version is empty.
            return Value == null
                ? "Null Design Item"
                : $"Design Item: {Name} ({DesignCode}, v{Version})";
        }

        public override IGH_Goo Duplicate()
        {
            // A JSON round trip copies the item, so neither copy sees later changes made to the
            // other.
            return new GH_ConDesignItem(VeltaLio.GHGoo.Tools.DeepCopyHelper.DeepCopyJson(Value));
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
