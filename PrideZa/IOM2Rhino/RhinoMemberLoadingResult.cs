/*
 * Holds the lists given for one member and one load case; positions and the six force lists are
 * separate lists whose lengths are not checked against each other.
 */
using System.Collections.Generic;
using PrideZa.IOM2Rhino.RhinoObjects;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// Internal forces of one member for one load case, at positions along the member.
    /// </summary>
    public class RhinoMemberLoadingResult
    {
        public RhinoReferenceElement Member { get; }

        public RhinoReferenceElement LoadCase { get; }

        public List<double> Positions { get; }

        public List<double> N { get; }

        public List<double> Qy { get; }

        public List<double> Qz { get; }

        public List<double> Mx { get; }

        public List<double> My { get; }

        public List<double> Mz { get; }

        /// <summary>
        /// The lists are kept by reference, not copied, so later changes the caller makes to them
        /// show in this result.
        /// </summary>
        public RhinoMemberLoadingResult(RhinoReferenceElement member, RhinoReferenceElement loadCase, List<double> positions, List<double> n, List<double> qy, List<double> qz, List<double> mx, List<double> my, List<double> mz)
        {
            Member = member;
            LoadCase = loadCase;
            Positions = positions;
            N = n;
            Qy = qy;
            Qz = qz;
            Mx = mx;
            My = my;
            Mz = mz;
        }

        /// <summary>
        /// Counts positions only, so force lists longer than the position list are not reflected in
        /// the count.
        /// </summary>
        public override string ToString()
        {
            return $"MemberLoadingResult (Member={Member}, LoadCase={LoadCase}, Positions={Positions.Count})";
        }
    }
}
