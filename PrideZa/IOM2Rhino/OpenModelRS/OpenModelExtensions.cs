using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.CrossSection;
using IdeaRS.OpenModel.Material;
using IdeaRS.OpenModel.Model;
using System.Linq;

namespace PrideZa.IOM2Rhino.OpenModelRS
{
    /// <summary>
    /// ModelExtensions contains extension methods for the IdeaRS.OpenModel.OpenModel class.
    /// </summary>
    public static class OpenModelExtensions
    {
        /// <summary>
        /// Checks whether the OpenModel contains connection data for a connection point.
        /// </summary>
        /// <param name="openModel">The OpenModel to examine.</param>
        /// <param name="ConnectionPointId">The connection point id.</param>
        /// <returns>True if the OpenModel contains ConnectionData for the specified connection point id.</returns>
        public static bool DoesConnectionDataExist(this OpenModel openModel, int ConnectionPointId)
        {
            // A connection whose ConnectionPoint is null throws here instead of being skipped.
            if (openModel.Connections.Count > 0)
            {
                foreach (ConnectionData connection in openModel.Connections)
                {
                    if (connection.ConnectionPoint.Id == ConnectionPointId) { return true; }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the reference element on the base of T(OpenElementId) and Id.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="Id"></param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static ReferenceElement GetReferenceElement<T>(this OpenModel model, int Id) where T : OpenElementId
        {
            T element = null;
            // Matching is by the simple type name, so only the six listed types resolve; any other
            // T, or an Id not in its list, returns null.
            switch (typeof(T).Name)
            {
                case "Member1D":
                    // Casting with as keeps T while each list has its own concrete type; the first
                    // element with a matching Id wins when ids repeat.
                    element = model.Member1D.FirstOrDefault(x => x.Id == Id) as T;
                    break;
                case "Element1D":
                    element = model.Element1D.FirstOrDefault(x => x.Id == Id) as T;
                    break;
                case "MatSteel":
                    element = model.MatSteel.FirstOrDefault(x => x.Id == Id) as T;
                    break;
                case "MatConcrete":
                    element = model.MatConcrete.FirstOrDefault(x => x.Id == Id) as T;
                    break;
                case "CrossSection":
                    element = model.CrossSection.FirstOrDefault(x => x.Id == Id) as T;
                    break;
                case "ReinforcedCrossSection":
                    element = model.ReinforcedCrossSection.FirstOrDefault(x => x.Id == Id) as T;
                    break;
                default:
                    break;
            }

            if (element != null)
            {
                return new ReferenceElement(element);
            }
            return null;
        }
    }
}
