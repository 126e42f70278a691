using Grasshopper.Kernel.Types;

using IdeaParametric.Connection;

namespace PrideZa.Grasshopper
{
    /// <summary>
    /// Wraps a connection project of the legacy connection components.
    /// </summary>
    public class GH_IdeaConnection : GH_Goo<IdeaConnection>
    {
        public GH_IdeaConnection(IdeaConnection connection) : base(connection)
        {
        }

        /// <summary>
        /// The duplicate references the same connection.
        /// </summary>
        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaConnection(Value);
        }

        public override bool IsValid => Value != null;

        public override string TypeName => "IdeaConnection";

        public override string TypeDescription => "IdeaConnection";

        public override string ToString()
        {
            return Value?.ToString();
        }
    }
}
