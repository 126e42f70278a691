/*
 * Wraps a ConProject as Grasshopper goo and exposes its id, project information and connections.
 * The string and date properties read through ProjectInfo and fall back to empty strings or a
 * default DateTime when the project or its info is missing. Connections are rewrapped on every
 * read as GH_ConConnection objects that hold a reference back to this wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    public class GH_ConProject : GH_Goo<ConProject>
    {
        /// <summary>
        /// Unlike the result wrappers, validity depends on a project being wrapped.
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Project";

        public override string TypeDescription => "Represents a Connection Project";

        public GH_ConProject() : base() { }
        public GH_ConProject(ConProject project) : base(project) { }

        public GH_ConProject(GH_ConProject ghProject):base(ghProject.Value) { }

        public override IGH_Goo Duplicate()
        {
            return new GH_ConProject(Value.DeepCopyJson());
        }

        public override string ToString()
        {
            // With no project wrapped, the null id interpolates as nothing, giving "Connection
            // Project ()".
            return $"Connection Project ({Value?.ProjectId})";
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }

        [GHProperty(false)]
        public Guid ProjectId => Value?.ProjectId ?? Guid.Empty;

        [GHProperty()]
        public ConProjectData ProjectInfo { get => Value?.ProjectInfo; set { if (Value != null) Value.ProjectInfo = value; } }
        [GHProperty(false)]
        public String Name => Value?.ProjectInfo?.Name ?? String.Empty;
        [GHProperty(false)]
        public String Description => Value?.ProjectInfo?.Description ?? String.Empty;
        [GHProperty(false)]
        public String ProjectNumber => Value?.ProjectInfo?.ProjectNumber ?? String.Empty;
        [GHProperty(false)]
        public String Author => Value?.ProjectInfo?.Author ?? String.Empty;
        [GHProperty(false)]
        public String DesignCode => Value?.ProjectInfo?.DesignCode ?? String.Empty;
        [GHProperty(false)]
        public DateTime Date => Value?.ProjectInfo?.Date ?? new DateTime();
        [GHProperty(false)]
        public List<GH_ConConnection> Connections => Value?.Connections?.Select(c => ToGhConnection(c)).ToList() ?? new List<GH_ConConnection>();

        GH_ConConnection ToGhConnection(ConConnection c)
        {
            return new GH_ConConnection(c, this);
        }

    }

}
