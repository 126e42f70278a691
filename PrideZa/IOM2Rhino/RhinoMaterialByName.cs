/*
 * Wraps a named library material: a static helper makes an open-model material of the class
 * matching the type, with only its name set, and passes it with the type to the base material,
 * while the country code is kept beside it.
 */
using System;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Material;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;

namespace PrideZa.IOM2Rhino
{
    /// <summary>
    /// A material given only by its name in the library of a country; the model object of its type
    /// carries the name.
    /// </summary>
    public class RhinoMaterialByName : RhinoMaterial
    {
        public CountryCode CountryCode { get; }

        public RhinoMaterialByName(string name, CountryCode countryCode, MaterialType type) : base(CreateMaterial(name, type), type)
        {
            CountryCode = countryCode;
        }

        private static Material CreateMaterial(string name, MaterialType type)
        {
            // Aliases such as Weld or MsBolt share their kind's value and take its case; any other
            // value throws before the base constructor runs.
            switch (type)
            {
                case MaterialType.Concrete:
                    return new MatConcrete() { Name = name };
                case MaterialType.Steel:
                    return new MatSteel() { Name = name };
                case MaterialType.Reinforcement:
                    return new MatReinforcement() { Name = name };
                case MaterialType.Welding:
                    return new MatWelding() { Name = name };
                case MaterialType.BoltGrade:
                    return new MaterialBoltGrade() { Name = name };
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Not a material type.");
            }
        }
    }
}
