/*
 * Holds a ParameterUpdateResponse as a Grasshopper value. ToString gives a one-line summary of it,
 * and Duplicate wraps the value that DeepCopyJson returns.
 */
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using VeltaLio.GHGoo.Tools;

namespace VeltaLio.GHGoo.ConnectionModels
{
    /// <summary>
    /// Wraps the answer to a parameter update: whether the values were set and which failed
    /// their validation.
    /// </summary>
    public class GH_ParameterUpdateResponse : GH_Goo<ParameterUpdateResponse>
    {
        public override bool IsValid => Value != null;

        public override string TypeName => "Parameter Update Response";

        public override string TypeDescription => "Represents the response to a Parameter update";

        public GH_ParameterUpdateResponse() : base() { }
        public GH_ParameterUpdateResponse(ParameterUpdateResponse response) : base(response) { }

        public override IGH_Goo Duplicate()
        {
            return new GH_ParameterUpdateResponse(Value.DeepCopyJson());
        }

        public override string ToString()
        {
            // Missing lists count as 0, so with no value the text reads "SetToModel: , Parameters:
            // 0, Failed validations: 0" instead of throwing.
            return $"Parameter Update Response (SetToModel: {Value?.SetToModel}, Parameters: {Value?.Parameters?.Count ?? 0}, Failed validations: {Value?.FailedValidations?.Count ?? 0})";
        }

        /// <summary>
        /// Read returns false and Write stores nothing, so the response is not kept in a saved
        /// file.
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
