/*
 * Carries one connection parameter between components. GetParameterUpdate copies only its key and
 * expression into an update request, so nothing else of the parameter is sent.
 */
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo.ConnectionModels
{
    /// <summary>
    /// Wraps a parameter of a connection; GetParameterUpdate turns it into the request that sets
    /// its expression.
    /// </summary>
    public class GH_IdeaParameter : GH_Goo<IdeaParameter>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Parameter";

        public override string TypeDescription => "Represents a Parameter of a Connection";

        public GH_IdeaParameter() : base() { }
        public GH_IdeaParameter(IdeaParameter parameter) : base(parameter) { }

        public IdeaParameterUpdate GetParameterUpdate()
        {
            // Value is read without a null check, so this throws on an empty goo, the case in
            // which IsValid is false.
            return new IdeaParameterUpdate() { Key = Value.Key, Expression = Value.Expression };
        }

        public override IGH_Goo Duplicate()
        {
            return new GH_IdeaParameter(Value.DeepCopyJson());
        }

        public override string ToString()
        {
            return $"Parameter {Value?.Key} = {Value?.Expression}";
        }

        /// <summary>
        /// Read returns false and Write stores nothing, so a parameter is not kept in a saved file.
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
