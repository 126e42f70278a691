/*
 * Reads one loading goo and a coefficient and outputs a GH_IdeaLoadCombinationItem that pairs the
 * unwrapped load case or load combination with that coefficient. This is the item type that
 * IomCreateLoadCombination collects in its item list, so chains of items, and combinations nested
 * inside combinations, are built by wiring these components together.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Loading;
using System;
using System.Drawing;

namespace PrideZa.Grasshopper
{
    /// <summary>
    /// Wraps a load case or a load combination with a coefficient, forming one term of a load
    /// combination.
    /// </summary>
    public class IomCreateLoadCombinationItem : GH_Component
    {
        public IomCreateLoadCombinationItem()
          : base("Load Combination Item (IOM)", "CombiItem", "Create a Load Combination Item.", "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Case Or Combination", "L", "IOM Load Case or Combination", GH_ParamAccess.item);
            pManager.AddNumberParameter("Coefficient ", "C", "Coefficient of Load Case or Load Combination", GH_ParamAccess.item, 1);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Combination Item", "I", "Load Combination Item to be Added to a Load Combination", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The shared loading interface lets one input carry either goo type; the type checks
            // below choose which value is unwrapped.
            IGH_IdeaLoading iGH_Loading = null;
            
            // With no loading connected, the solve ends with no output and no runtime message.
            if(DA.GetData(0, ref iGH_Loading))
            {
                double coeff = 1;
                // The coefficient defaults to 1, so an unset input adds the loading unscaled.
                DA.GetData(1, ref coeff);
                // Only these two goo types give an output. Any other loading type leaves the
                // output empty.
                if(iGH_Loading is GH_IdeaLoadCase)
                {
                    // For example, a load case with C = 1.35 yields an item holding that case and
                    // 1.35.
                    var loadCaseCom = new RhinoLoadCombinationItem((iGH_Loading as GH_IdeaLoadCase).Value, coeff);
                    DA.SetData(0, new GH_IdeaLoadCombinationItem(loadCaseCom));
                }
                else if (iGH_Loading is GH_IdeaLoadCombination)
                {
                    var loadCombiCom = new RhinoLoadCombinationItem((iGH_Loading as GH_IdeaLoadCombination).Value, coeff);
                    DA.SetData(0, new GH_IdeaLoadCombinationItem(loadCombiCom));
                }
            }
        }

        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.suma_n;

        /// <summary>
        /// Grasshopper matches saved instances of this component by this GUID, so changing it stops
        /// existing definitions from loading the component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{7a70c82f-ed12-450c-858f-a4d09f58907a}");
    }
}
