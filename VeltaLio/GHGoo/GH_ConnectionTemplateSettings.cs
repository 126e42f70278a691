/*
 * Wraps an IdeaRS ApplyConnTemplateSetting for Grasshopper and renders it as indented JSON through
 * Newtonsoft.Json, which also serves as its text display.
 */
using Grasshopper.Kernel.Geometry;
using Grasshopper.Kernel.Types;
using Newtonsoft.Json;
using Rhino.Geometry;
using VeltaLio.GHGoo.Interfaces;
using System;
using IdeaRS.OpenModel.Connection;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Represents a Connection Template Settings.
    /// </summary>
    public class GH_ConnectionTemplateSettings : GH_Goo<ApplyConnTemplateSetting>,
        IGH_XmlOutputObject
    {
        #region Constructors

        public GH_ConnectionTemplateSettings()
        {
        }

        public GH_ConnectionTemplateSettings(ApplyConnTemplateSetting templateSettings) : base(templateSettings)
        { 
        }

        /// <summary>
        /// Reuses the source wrapper's Value, so Duplicate below returns a wrapper over the same
        /// settings object rather than an independent copy.
        /// </summary>
        public GH_ConnectionTemplateSettings(GH_ConnectionTemplateSettings ghTemplateSettings) : base(ghTemplateSettings.Value)
        {
        }

        #endregion Constructors
        #region Public Methods

        public override string ToString()
        {
            // The text shown for this value is the full indented JSON of the settings, so large
            // settings produce long multi-line text.
            return GetXmlString(true);
        }
        #endregion Public Methods

        #region Overrides

        public override IGH_Goo Duplicate()
        {
            return new GH_ConnectionTemplateSettings(this);
        }

        #endregion Overrides

        #region Type-Specific Properties

        public override bool IsValid => true;

        public override string TypeDescription => "templateSettings";

        public override string TypeName => "templateSettings";

        #endregion Type-Specific Properties

        #region IO
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }
        #endregion

        public string GetXmlString(bool Json = true)
        {
            // Output is indented JSON; a null Value gives the text null.
            return JsonConvert.SerializeObject(Value, Formatting.Indented);
        }
    }
}
