/*
 * Pairs a member reference with its loading results, keeping the list as given; RhinoModelResult
 * builds these by grouping loading results by the text form of their member reference.
 */
using System.Collections.Generic;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Results of one member for all its load cases.
    /// </summary>
    public class RhinoMemberResult
    {
        public RhinoReferenceElement Member { get; }

        public List<RhinoMemberLoadingResult> LoadingResults { get; }

        public RhinoMemberResult(RhinoReferenceElement member, List<RhinoMemberLoadingResult> loadingResults)
        {
            Member = member;
            LoadingResults = loadingResults;
        }

        public override string ToString()
        {
            return $"MemberResult (Member={Member}, LoadCases={LoadingResults.Count})";
        }
    }
}
