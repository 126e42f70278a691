/*
 * Splits a cross-section wrapper back into its name, material, shape type, shape name, parameter
 * values and parameter descriptions, mirror flags and principal-axis flag. A switch on the runtime
 * type of the wrapped value picks what can be reported. Parametric sections fill all nine outputs,
 * while outline-based sections leave the type, shape name and both parameter lists empty. Outputs
 * are written by index, so their order must match RegisterOutputParams.
 */
using Grasshopper.Kernel;
using System.Drawing;
using GrasshopperExtensions = PrideZa.Grasshopper.GrasshopperExtensions;
using PrideZa.IOM2Rhino.RhinoObjects;
using IdeaRS.OpenModel.CrossSection;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomSectionDeconstruct : GH_Component
    {

        public IomSectionDeconstruct() : base("Deconstruct Cross-section (IOM)", "CSDeconstruct", "Deconstruct a cross-section To get cross-section information", "IDEA StatiCa", "  Materials")
        {
        }
        /// <summary>
        /// The flags combine, so the node is listed in the secondary group and also marked obscure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary | GH_Exposure.obscure; 

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Cross Section", "C", "Open Model Cross Section to Deconstruct", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Cross-Section", GH_ParamAccess.item);
            pManager.AddGenericParameter("Material", "M", "Material of Cross-Section", GH_ParamAccess.item);
            pManager.AddTextParameter("Type", "T", "Cross-section shape type", GH_ParamAccess.item);
            pManager.AddTextParameter("Shape Name", "P", "Name of the profile or shape", GH_ParamAccess.item);
            // Values is generic because the parameter values are not limited to numbers.
            pManager.AddGenericParameter("Param Values", "V", "List of Cross-Section Parameter Values. Values should go in order of those required by the applicable IOM Cross Section Factory Methods", GH_ParamAccess.list);
            pManager.AddTextParameter("Param Keys", "P", "List of parameters descriptions for provided type", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Mirror Y", "Y", "Mirror Y. If Applicable to Cross Section", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Mirror Z", "Y", "Mirror Z. If Applicable to Cross Section", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Principle Axis", "P", "Cross-Section is applied in Principle Axis to Member if Applicable", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaCrossSection crossSection = null;

            // The GetData result is ignored; a missing input is detected by the null check that
            // follows.
            DA.GetData(0,ref crossSection);

            // Without an input wrapper, no output is set.
            if (crossSection != null)
             {
                // A type pattern switch has no default branch here, so a value matching neither
                // case, or a null value, sets no outputs.
                switch (crossSection.Value)
                 {
                    case RhinoCrossSectionParameteric param:
                        DA.SetData(0, param.Name);
                        DA.SetData(1, new GH_IdeaMaterial(param.Material));
                        // The cross-section type enum is output as its name text.
                        DA.SetData(2, param.CrossSectionType.ToString());
                        DA.SetData(3, param.ShapeName);
                        // The values and their descriptions come from two separate calls on the
                        // parametric section.
                        DA.SetDataList(4, param.GetParameterValues());
                        DA.SetDataList(5, param.GetParameterDescriptors());
                        DA.SetData(6, param.MirrorY);
                        DA.SetData(7, param.MirrorZ);
                        DA.SetData(8, param.Principle);
                        break;

                    case RhinoCrossSectionByOutline byOutline:
                        DA.SetData(0, byOutline.Name);
                        DA.SetData(1, new GH_IdeaMaterial(byOutline.Material));
                        // An outline-based section has no parametric type, shape name or parameter
                        // list, so these outputs are set to null and stay empty.
                        DA.SetData(2, null);
                        DA.SetData(3, null);
                        DA.SetDataList(4, null);
                        DA.SetDataList(5, null);
                        // The mirror and principal flags are read the same way for both kinds of
                        // section, so they appear on all outputs that are set.
                        DA.SetData(6, byOutline.MirrorY);
                        DA.SetData(7, byOutline.MirrorZ);
                        DA.SetData(8, byOutline.Principle);
                        break;
                 }
             }
            
        }

        protected override Bitmap Icon => VeltaLio.Properties.Resources.cross_section_wrench;
        public override System.Guid ComponentGuid => new System.Guid("{b5c24da7-be41-43b5-ac1d-be7f276b9fc3}");
    }
}
