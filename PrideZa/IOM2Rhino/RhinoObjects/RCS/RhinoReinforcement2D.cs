using Grasshopper.Kernel.Types;
using VeltaLio.GHGoo;
using System.Collections.Generic;
using System.Linq;


namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Represents a geometric object of a reinforcement layout in cross-section.
    /// Allows setting of Stirrups, ReinforcedBars and optionally TendonBars + Ducts available
    /// </summary>
    public class RhinoReinforcement2D : IGH_Goo
    {
        /// <summary>
        /// Gets or sets the name of the reinforcement layout.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Name of reinforcement layout")]
        public string Name { get; set; } = "";

        /// <summary>
        /// Gets or sets the list of longitudinal bars.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Longitudinal bars")]
        public List<RhinoReinforcedBar> Longitudinal { get; set; } = [];

        /// <summary>
        /// Gets or sets the list of stirrups.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Stirrups")]
        public List<RhinoStirrup> Stirrups { get; set; } = [];

        /// <summary>
        /// Gets or sets the list of tendon bars.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Tendon bars")]
        public List<RhinoTendonBar> TendonBars { get; set; } = [];

        /// <summary>
        /// Gets or sets the list of tendon ducts.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Tendon ducts")]
        public List<RhinoTendonDuct> TendonDucts { get; set; } = [];

        /// <summary>
        /// Default constructor
        /// </summary>
        public RhinoReinforcement2D()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RhinoReinforcement2D(
            List<RhinoReinforcedBar> longitudinal,
            List<RhinoStirrup> stirrups,
            List<RhinoTendonBar> tendonBars,
            List<RhinoTendonDuct> tendonDucts)
        {
            // A null list is replaced by an empty one, so the lists are never null after this
            // constructor; Name keeps its default of "".
            Longitudinal = longitudinal ?? [];
            Stirrups = stirrups ?? [];
            TendonBars = tendonBars ?? [];
            TendonDucts = tendonDucts ?? [];
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public RhinoReinforcement2D(RhinoReinforcement2D? other)
        {
            if (other is null)
            {
                Name = string.Empty;
                Longitudinal = [];
                Stirrups = [];
                TendonBars = [];
                TendonDucts = [];
                return;
            }
            Name = other.Name;
            // The lists are copied, so Duplicate and CastFrom give instances with lists of their
            // own that hold the source's bars and stirrups.
            Longitudinal = other.Longitudinal?.ToList();
            Stirrups = other.Stirrups?.ToList();
            TendonBars = other.TendonBars?.ToList();
            TendonDucts = other.TendonDucts?.ToList();
        }

#region Grasshopper interfaces

        /// <summary>
        /// Returns true, when geometry definition is valid
        /// </summary>
        public bool IsValid => true;

        /// <summary>
        /// Gets the identification name for this type.
        /// </summary>
        public string TypeName => "PrideZaReinforcement2D";

        /// <summary>
        /// Gets the formal class name for this type.
        /// </summary>
        public string TypeDescription => "IDEAReinforcement2D";

        string IGH_Goo.IsValidWhyNot => IsValid ? string.Empty : "Invalid Reinforcement2D";

        /// <inheritdoc/>
        public IGH_Goo Duplicate()
        {
            return new RhinoReinforcement2D(this);
        }

        /// <summary>
        /// The list below represents valid source data
        /// </summary>
        /// <param name="source">Geometry to cast from</param>
        /// <returns></returns>
        public bool CastFrom(object? source)
        {
            if (source == null) { return false; }

            if (source is RhinoReinforcement2D r)
            {
                // Going through the copy constructor gives this instance copies of the source's
                // lists.
                RhinoReinforcement2D copy = new(r);
                Name = copy.Name;
                Longitudinal = copy.Longitudinal;
                Stirrups = copy.Stirrups;
                TendonBars = copy.TendonBars;
                TendonDucts = copy.TendonDucts;
                return true;
            }

            if (source is IGH_Goo g)
            {
                if (g is GH_Goo<RhinoReinforcement2D> c && c.Value != null)
                {
                    return CastFrom(c.Value);
                }
                else if (g.ScriptVariable() is RhinoReinforcement2D script)
                {
                    return CastFrom(script);
                }
            }
            return false;
        }

        /// <summary>
        /// The list below represents valid types
        /// </summary>
        /// <typeparam name="Q">Target type</typeparam>
        /// <param name="target">Output target</param>
        /// <returns></returns>
        public bool CastTo<Q>(out Q target)
        {
            object? value = null;
            // There is no branch for an open-model type, because this layout has no wrapped object
            // of its own.
            if (typeof(Q).IsAssignableFrom(typeof(RhinoReinforcement2D)))
            {
                value = this;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(object)))
            {
                value = this;
            }

            if (value != null)
            {
                target = (Q)value;
                return true;
            }

            target = default;
            return false;
        }


        /// <summary>
        /// Returns the instance contained in this wrapper, so it can be used in scripts
        /// </summary>
        public object ScriptVariable()
        {
            // Returns the wrapper itself, unlike the bar and stirrup classes, which return their
            // wrapped object.
            return this;
        }

        public IGH_GooProxy? EmitProxy()
        {
            return null;
        }

#endregion

#region Grasshopper serialization

        /// <inheritdoc/>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Nothing is written, yet success is reported; Read returns false, so the layout is
            // not restored from a saved document.
            return true;
        }

        /// <inheritdoc/>
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }
        #endregion

        /// <summary>
        /// Returns a string summary of the reinforcement layout.
        /// </summary>
        public override string ToString()
        {
            // The null checks keep ToString working even if a list was set to null through a
            // public setter.
            int barCount = Longitudinal?.Count ?? 0;
            int stirrupCount = Stirrups?.Count ?? 0;
            int tendonCount = TendonBars?.Count ?? 0;
            int ductCount = TendonDucts?.Count ?? 0;

            return $"Reinforcement2D (Name={Name}, Bars={barCount}, Stirrups={stirrupCount}, " +
                   $"TendonBars={tendonCount}, TendonDucts={ductCount})";
        }
    }
}
