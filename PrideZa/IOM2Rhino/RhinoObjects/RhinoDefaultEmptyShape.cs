/*
 * A parametric cross-section shape with no geometry of its own: it keeps the cross-section type it
 * was imported with and an import note.
 */
using IdeaRS.OpenModel.CrossSection;
using System.Collections.Generic;

namespace PrideZa.IOM2Rhino.RhinoObjects;

///<summary>Rhino Object { Child RhinoCrossSectionShape }</summary>

public class RhinoDefaultEmptyShape : RhinoCrossSectionShapeParametric
{
    private CrossSectionType _importType = CrossSectionType.Unknown;

    public string ImportNote = "";

    internal RhinoDefaultEmptyShape(CrossSectionParameter css, string importNote)
    {
        _importType = css.CrossSectionType;
        ImportNote = importNote;
    }

    /// <summary>
    /// Shapes built from a parameter list keep the type Unknown.
    /// </summary>
    internal RhinoDefaultEmptyShape(List<double> inputParameters) : base(inputParameters)
    {
    }

    /// <summary>
    /// Parameters coming from Rhino are ignored, so the shape does not change after construction.
    /// </summary>
    public override void FromRhino(List<double> inputParameters)
    {
    }

    public override CrossSectionType GetCrossSectionType()
    {
        return _importType;
    }
}
