/*
 * Registers the API service factories when Grasshopper loads the assembly by priority, then lets
 * loading proceed.
 */
using Grasshopper.Kernel;

namespace VeltaLio
{
    public class PluginPriorityLoader : Grasshopper.Kernel.GH_AssemblyPriority
    {
        public override GH_LoadingInstruction PriorityLoad()
        {
            IdeaConnectionApiWrapper.ApiServiceFactoryRegistration.RegisterFactories();
            return GH_LoadingInstruction.Proceed;
        }
    }
}
