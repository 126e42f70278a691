/*
 * Exposes Id, Name and ConProjectId as read-only properties, marked GHProperty(false), that fall
 * back to defaults on an empty goo; GetResultsWorker reads them to address its calculation.
 */
using System;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo
{
    /// <summary>
    /// Wraps a ConConnection together with the project it belongs to, whose id every call on the
    /// connection needs.
    /// </summary>
    public class GH_ConConnection : GH_Goo<ConConnection>
    {
        /// <summary>
        /// Set only by the two-argument constructor; the parameterless one leaves it null.
        /// </summary>
        private readonly GH_ConProject _project;

        public override bool IsValid => Value != null;

        public override string TypeName => "Connection";

        public override string TypeDescription => "Represents a Connection of a Connection Project";

        public GH_ConConnection() : base() { }
        public GH_ConConnection(ConConnection connection, GH_ConProject project) : base(connection)
        {
            _project = project;
        }

        public override IGH_Goo Duplicate()
        {
            // The connection is copied, but the project is handed on as the same reference, so
            // both copies share one GH_ConProject.
            return new GH_ConConnection(Value.DeepCopyJson(), _project);
        }

        public override string ToString()
        {
            return $"Connection {Name} ({Id})";
        }

        /// <summary>
        /// Read returns false and Write stores nothing, so a connection is not restored from a
        /// saved file.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }

        [GHProperty(false)]
        public Guid ConProjectId => _project?.ProjectId ?? Guid.Empty;
        [GHProperty(false)]
        public int Id => Value?.Id ?? -1;
        [GHProperty(false)]
        public string Name => Value?.Name ?? String.Empty;
    }
}
