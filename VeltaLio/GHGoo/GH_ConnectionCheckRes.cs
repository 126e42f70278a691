/*
 * Wraps an IdeaRS ConnectionCheckRes so Grasshopper can pass it between components and expose its
 * parts as properties. Each result list on the wrapped object is shown through a property that
 * wraps every item in its own Goo type on read and unwraps each item's Value on write. Getters
 * tolerate a null Value by returning null, -1 or Guid.Empty, while setters write straight into
 * Value.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Connection;
using VeltaLio.GHGoo.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Geometry;
using GH_IO.Serialization;
using VeltaLio.GHGoo.Interfaces;
using IdeaRS.OpenModel.Geometry2D;

namespace VeltaLio.GHGoo
{
    public class GH_ConnectionCheckRes : GH_Goo<ConnectionCheckRes>
    {
        #region Public Properties

        [GHProperty(true)]
        public string Name { get => Value?.Name; set => Value.Name = value; }

        /// <summary>
        /// Falls back to Guid.Empty, as Id below falls back to -1, when no result is wrapped, so
        /// callers get a value rather than an exception.
        /// </summary>
        public Guid ConnectionGuid { get => Value?.ConnectionID ?? Guid.Empty; set => Value.ConnectionID = value; }

        [GHProperty(true)]
        public int Id { get => Value?.Id ?? -1; set => Value.Id = value; }

        [GHProperty(true)]
        public List<GH_CheckResSummary> CheckResSummary
        {
            // ConvertAll builds a fresh list on every read, so adding or removing items in the
            // returned list leaves the wrapped result unchanged; assign the list back through the
            // setter to store changes. Null comes back if either Value or its list is null.
            get => Value?.CheckResSummary?.ConvertAll(x => new GH_CheckResSummary(x));
            set 
            { 
                // A null assignment stores an empty list instead of null, so later reads give an
                // empty list rather than null.
                if (value != null)
                    Value.CheckResSummary = value.Select(m => m.Value).ToList();
                else
                    Value.CheckResSummary = new List<CheckResSummary>();
            }
        }

        [GHProperty(true)]
        public List<GH_CheckResPlate> CheckResPlate
        {
            get => Value?.CheckResPlate?.ConvertAll(x => new GH_CheckResPlate(x));
            set 
            { 
                if (value != null)
                    Value.CheckResPlate = value.Select(m => m.Value).ToList();
                else
                    Value.CheckResPlate = new List<CheckResPlate>();
            }
        }

        [GHProperty(true)]
        public List<GH_CheckResWeld> CheckResWelds
        {
            // Follows the same pattern as CheckResSummary: setting a list of three GH_CheckResWeld
            // items stores their three Value objects in the same order.
            get => Value?.CheckResWeld?.ConvertAll(x => new GH_CheckResWeld(x));
            set 
            {
                if (value != null)
                    Value.CheckResWeld = value?.Select(m => m.Value).ToList();
                else
                    Value.CheckResWeld = new List<CheckResWeld>();
            }
        }

        [GHProperty(true)]
        public List<GH_CheckResBolt> CheckResBolts
        {
            get => Value?.CheckResBolt?.ConvertAll(x => new GH_CheckResBolt(x));
            set 
            {
                if (value != null)
                    Value.CheckResBolt = value?.Select(m => m.Value).ToList();
                else
                    Value.CheckResBolt = new List<CheckResBolt>();
            }
        }

        [GHProperty(true)]
        public List<GH_CheckResAnchor> CheckResAnchors
        {
            get => Value?.CheckResAnchor?.ConvertAll(x => new GH_CheckResAnchor(x));
            set
            {
                if (value != null)
                    Value.CheckResAnchor = value?.Select(m => m.Value).ToList();
                else
                    Value.CheckResAnchor = new List<CheckResAnchor>();
            }
        }

        [GHProperty(true)]
        public List<GH_CheckResConcreteBlock> CheckResConcreteBlocks
        {
            get => Value?.CheckResConcreteBlock?.ConvertAll(x => new GH_CheckResConcreteBlock(x));
            set
            {
                if (value != null)
                    Value.CheckResConcreteBlock = value?.Select(m => m.Value).ToList();
                else
                    Value.CheckResConcreteBlock = new List<CheckResConcreteBlock>();
            }
        }

        [GHProperty(true)]
        public List<GH_BucklingRes> BucklingResults
        {
            get => Value?.BucklingResults?.ConvertAll(x => new GH_BucklingRes(x));
            set
            {
                if (value != null)
                    Value.BucklingResults = value?.Select(m => m.Value).ToList();
                else
                    Value.BucklingResults = new List<BucklingRes>();
            }
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Validity depends only on a result being wrapped; the contents of its lists are not
        /// checked.
        /// </summary>
        public override bool IsValid => Value != null;

        public override string TypeName => "Connection Check Result";

        public override string TypeDescription => "Represents a Connection Check Result";

        public GH_ConnectionCheckRes()
        {
        }

        public GH_ConnectionCheckRes(ConnectionCheckRes checkRes) : base(checkRes) 
        {
        }

        /// <summary>
        /// Hands the source wrapper's Value to the base constructor instead of a copy, so both
        /// wrappers refer to the same result; Duplicate is the member that copies it.
        /// </summary>
        public GH_ConnectionCheckRes(GH_ConnectionCheckRes ghCheckRes) : base(ghCheckRes.Value)
        { 
        }

        public override IGH_Goo Duplicate()
        {
            // Passes Value to DeepCopyHelper.DeepCopyOfDataContract and wraps what that returns,
            // rather than reusing Value as the copy constructor does.
            return new GH_ConnectionCheckRes(DeepCopyHelper.DeepCopyOfDataContract<ConnectionCheckRes>(Value));
        }

        public override string ToString()
        {
            // With no wrapped result the name part is empty, giving "Connection Check Result ()".
            return "Connection Check Result (" + Value?.Name + ")";
        }

        #region IO
        public override bool Read(GH_IReader reader)
        {
            return false;
        }

        public override bool Write(GH_IWriter writer)
        {
            return true;
        }
        #endregion
        #endregion
    }
}
