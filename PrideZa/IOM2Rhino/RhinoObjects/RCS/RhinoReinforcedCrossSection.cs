/*
 * Wraps an IDEA OpenModel ReinforcedCrossSection as a Grasshopper value. It pairs a cross-section
 * reference with a RhinoReinforcement2D layout of bars and stirrups. The geometry helpers draw bar
 * circles, stirrup polycurves and stirrup surfaces from that layout. Copying through the copy
 * constructor, Duplicate or CastFrom shares the source's cross-section and layout objects instead
 * of cloning them. The wrapped IOM object matches the layout only after AddToOpenModel, which
 * rebuilds it from the layout, validates it and adds it to the model.
 */
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.CrossSection;
using PrideZa.IOM2Rhino.OpenModelRS;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Represents a geometric object of a ReinforcedCrossSection in cross-section.
    /// Allows setting of Stirrups, ReinforcedBars available
    /// </summary>
    public class RhinoReinforcedCrossSection : OpenModelObject<ReinforcedCrossSection>, IGH_Goo, IGH_XmlOutputObject, IGH_IdeaOpenObject
    {
        private VeltaLio.GHGoo.GH_IdeaCrossSection? _crossSection;
        private RhinoReinforcement2D? _rhinoReinforcement2D;
        /// <summary>
        /// Carried over by the copy constructor and by CastFrom.
        /// </summary>
        public Rhino.Geometry.Plane BasePlane = Rhino.Geometry.Plane.WorldXY;

        /// <summary>
        /// Gets or sets the cross-section geometry.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Cross-section geometry")]
        public VeltaLio.GHGoo.GH_IdeaCrossSection? CrossSection
        {
            get => _crossSection;
            set => _crossSection = value;
        }

        /// <summary>
        /// Gets or sets the reinforcement layout.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Reinforcement layout")]
        public RhinoReinforcement2D? Reinforcement2D
        {
            get => _rhinoReinforcement2D;
            set => _rhinoReinforcement2D = value;
        }

        /// <summary>
        /// Returns the outlines of each reinforced bar.
        /// </summary>
        public List<Rhino.Geometry.Circle> GetBarOutlines()
        {
            // Each bar's circle is built on demand in Rhino model units; a null layout or bar list
            // gives an empty list.
            return Reinforcement2D?.Longitudinal?.Select(x => x.Outline).ToList() ?? [];
        }

        /// <summary>
        /// Returns the outlines of each stirrup.
        /// </summary>
        public List<Rhino.Geometry.PolyCurve> GetStirrupOutlines()
        {
            // Each stirrup's Outline getter converts from SI and simplifies the curve ends on
            // every call, so callers get fresh curves.
            return Reinforcement2D?.Stirrups?.Select(x => x.Outline).ToList() ?? [];
        }

        /// <summary>
        /// Returns at most one surface per stirrup, so the result can be shorter than the stirrup
        /// list and its indexes need not match it.
        /// </summary>
        public List<Rhino.Geometry.Brep> GetStirrupSurfaces()
        {
            var stirrups = Reinforcement2D?.Stirrups;
            if (stirrups == null) return [];

            List<Rhino.Geometry.Brep> surfaces = [];

            foreach (var s in stirrups)
            {
                try
                {
                    // The two offset curves from Outlines bound the stirrup's band, and only the
                    // first brep returned at 0.001 tolerance is kept. A null result is skipped,
                    // while an empty array or a failed offset throws into the catch below.
                    var brep = Rhino.Geometry.Brep.CreatePlanarBreps(s.Outlines, 0.001)?[0];
                    if (brep != null)
                        surfaces.Add(brep);
                }
                catch
                {
                    // skip invalid planar results
                }
            }

            return surfaces;
        }


        /// <summary>
        /// default constructor
        /// </summary>
        public RhinoReinforcedCrossSection() : base()
        {
            // CrossSection and Reinforcement2D stay null here, and AddToOpenModel needs
            // CrossSection to be set before it is called.
            _iomObject = new ReinforcedCrossSection();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RhinoReinforcedCrossSection(string? name, GH_IdeaCrossSection? crossSection, RhinoReinforcement2D layout)
            : base(name)
        {
            _iomObject = new ReinforcedCrossSection();
            CrossSection = crossSection;
            // The layout is stored by reference, so later edits to it show up in this object.
            Reinforcement2D = layout;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public RhinoReinforcedCrossSection(RhinoReinforcedCrossSection? other) : base(other?.Name)
        {
            // A null source yields an empty object whose base name is null.
            if (other is null)
            {
                _iomObject = new ReinforcedCrossSection();
                return;
            }
            // A new IOM object is made, but its bar, stirrup and tendon lists are the source's own
            // list instances. Missing lists become empty ones.
            _iomObject = new ReinforcedCrossSection
            {
                Name = other._iomObject?.Name,
                CrossSection = other._iomObject?.CrossSection,
                Bars = other._iomObject?.Bars ?? [],
                Stirrups = other._iomObject?.Stirrups ?? [],
                TendonBars = other._iomObject?.TendonBars ?? [],
                TendonDucts = other._iomObject?.TendonDucts ?? [],
            };
            // Cross-section and layout references are shared with the source, not cloned.
            _crossSection = other._crossSection;
            _rhinoReinforcement2D = other._rhinoReinforcement2D;
            BasePlane = other.BasePlane;
        }


        /// <summary>
        /// Not implemented.
        /// </summary>
        public override void BakeToRhino(Rhino.RhinoDoc doc, RhinoImportOptions options)
        {
            
        }

        public override string DefaultPrefix()
        {
             // Prefix used by the base class when naming objects of this type.
             return "ReinforcedCrossSection";
        }

        public override object Duplicate()
        {
            // Both Duplicate variants go through the copy constructor, so they share state the
            // same way.
            return new RhinoReinforcedCrossSection(this);
        }

        #region Grasshopper interfaces

        /// <summary>
        /// Returns true, when geometry definition is valid
        /// </summary>
        public bool IsValid => true;

        /// <summary>
        /// Gets the identification name for this type.
        /// </summary>
        public string TypeName => "PrideZaCrossSection";

        public string TypeDescription => "IdeaReinforcedCrossSection";

        IGH_Goo IGH_Goo.Duplicate()
        {
            return new RhinoReinforcedCrossSection(this);
        }

        /// <summary>
        /// Always empty, because IsValid is always true.
        /// </summary>
        string IGH_Goo.IsValidWhyNot => IsValid ? string.Empty : "Invalid ReinforcedCrossSection";

        /// <summary>
        /// The list below represents valid source data you can transform into IDEAReinforcedCrossSection
        /// </summary>
        /// <param name="source">Geometry to cast from</param>
        /// <returns></returns>
        public bool CastFrom(object? source)
        {
            if (source == null) { return false; }

            if (source is RhinoReinforcedCrossSection other)
            {
                // Only the geometry-side state is copied; the IOM object, Id and Name of this
                // instance stay as they were.
                _crossSection = other._crossSection;
                _rhinoReinforcement2D = other._rhinoReinforcement2D;
                BasePlane = other.BasePlane;
                return true;
            }

            if (source is IGH_Goo g)
            {
                // Unwraps goo holding this type and recurses into the direct case above. The
                // second branch covers goo whose script value is this wrapper itself.
                if (g is GH_Goo<RhinoReinforcedCrossSection> c && c.Value != null)
                {
                    return CastFrom(c.Value);
                }
                else if (g.ScriptVariable() is RhinoReinforcedCrossSection rhinoReinforcedCrossSection)
                {
                    return CastFrom(rhinoReinforcedCrossSection);
                }
            }
            return false;
        }

        /// <summary>
        /// The list below represents valid types you can transform IDEAReinforcedCrossSection into
        /// </summary>
        /// <typeparam name="Q"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool CastTo<Q>(out Q target)
        {
            object? value = null;
            // Checked in order: the wrapper, then the IOM object, then object. For Q =
            // ReinforcedCrossSection the IOM object is returned; if it is null, the method returns
            // false with a default target.
            if (typeof(Q).IsAssignableFrom(typeof(RhinoReinforcedCrossSection)))
            {
                value = this;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(ReinforcedCrossSection)))
            {
                value = _iomObject;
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
            // Scripts get the IOM object when one exists, and the wrapper only when it is null.
            return _iomObject ?? (object)this;
        }

        public IGH_GooProxy? EmitProxy()
        {
            return null;
        }

        /// <summary>
        /// Checks the validity of the object and returns the reason if invalid.
        /// </summary>
        public bool IsValidWhyNot(out string reason)
        {
            // Same result as the IGH_Goo.IsValidWhyNot property, exposed as a method with an out
            // parameter.
            if (IsValid)
            {
                reason = string.Empty;
                return true;
            }
            reason = "Invalid ReinforcedCrossSection";
            return false;
        }

        #endregion

        #region Grasshopper serialization

        /// <inheritdoc/>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Nothing is written, yet success is reported; Read returns false, so no state comes
            // back from a Grasshopper file.
            return true;
        }

        /// <inheritdoc/>
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        /// <inheritdoc/>
        public string GetXmlString(bool Json = false)
        {
            // Both formats come from the base class serializers and reflect the current IOM
            // object.
            if (Json)
                return SerializeJson();

            return SerializeXML();
        }

        #endregion

        /// <inheritdoc />
        int IGH_IdeaOpenObject.Id => Id;
        /// <inheritdoc />
        string IGH_IdeaOpenObject.Name => Name;

        /// <inheritdoc />
        public string UId => Guid.ToString();

        /// <summary>
        /// Returns a string representation of the reinforced cross-section.
        /// </summary>
        public override string ToString()
        {
            return $"ReinforcedCrossSection (Id={Id}, Name={Name})";
        }

        /// <summary>
        /// Adds all reinforcement objects to the OpenModel.
        /// </summary>
        public override void AddToOpenModel(OpenModel model)
        {
            // The cross-section is referenced through its own IOM object; a null CrossSection
            // throws here.
            var rcs = new ReinforcedCrossSection
            {
                Id = Id,
                Name = Name,
                CrossSection = new ReferenceElement(CrossSection.Value.IomObject)
            };

            // --- Add reinforced bars ---
            if (_rhinoReinforcement2D?.Longitudinal != null)
            {
                // The Location getter converts from SI, so X and Y are written in model units and
                // Z is dropped. Diameter is written as stored.
                foreach (var bar in _rhinoReinforcement2D.Longitudinal)
                {
                    rcs.Bars.Add(new IdeaRS.OpenModel.CrossSection.ReinforcedBar
                    {
                        Point = new IdeaRS.OpenModel.Geometry2D.Point2D
                        {
                            X = bar.Location.X,
                            Y = bar.Location.Y
                        },
                        Diameter = bar.Diameter,
                        Material = bar.Material is not null ? new IdeaRS.OpenModel.ReferenceElement(bar.Material.IomObject) : null
                    });
                }
            }

            // --- Add stirrups ---
            if (_rhinoReinforcement2D?.Stirrups != null)
            {
                // Each stirrup maps its scalar settings one to one; AnchorageLength and
                // DiameterOfMandrel are not carried over.
                foreach (var stirrup in _rhinoReinforcement2D.Stirrups)
                {
                    // Convert main stirrup outline into PolyLine2D segments
                    var stirrup2D = new Stirrup
                    {
                        Diameter = stirrup.Diameter,
                        Distance = stirrup.Distance,
                        IsClosed = stirrup.IsClosed,
                        ShearCheck = stirrup.ShearCheck,
                        TorsionCheck = stirrup.TorsionCheck,
                        Material = stirrup.Material is not null ? new ReferenceElement(stirrup.Material.IomObject) : null,
                        Geometry = new IdeaRS.OpenModel.Geometry2D.PolyLine2D()
                    };


                    // A missing or empty outline leaves the polyline with no start point and no
                    // segments.
                    if (stirrup.Outline is not null && stirrup.Outline.SegmentCount > 0)
                    {
                        // The polyline starts at the first segment's start, and each segment adds
                        // only its end point, so arcs become straight chords. For example, a
                        // closed rectangle of 4 lines gives a start point plus 4 segments, the
                        // last ending at the start.
                        var firstSeg = stirrup.Outline.SegmentCurve(0); //outline is a polycurve
                        stirrup2D.Geometry.StartPoint = new()
                        {
                            X = firstSeg.PointAtStart.X,
                            Y = firstSeg.PointAtStart.Y
                        };

                        // Convert each curve segment into a 2D line segment
                        for (int i = 0; i < stirrup.Outline.SegmentCount; i++)
                        {
                            var seg = stirrup.Outline.SegmentCurve(i);
                            stirrup2D.Geometry.Segments.Add(
                                new IdeaRS.OpenModel.Geometry2D.LineSegment2D
                                {
                                    EndPoint = new()
                                    {
                                        X = seg.PointAtEnd.X,
                                        Y = seg.PointAtEnd.Y
                                    }
                                });
                        }
                    }

                    rcs.Stirrups.Add(stirrup2D);
                }
            }

            // From here on, CastTo and ScriptVariable return this rebuilt object.
            _iomObject = rcs;
            // Validation runs against the model before the object is added to it.
            ValidateToIomModel(model);
            model.AddObject(rcs);
        }
    }
}
