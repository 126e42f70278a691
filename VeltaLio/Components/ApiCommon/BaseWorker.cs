using Grasshopper.Kernel;
using System.Threading.Tasks;

namespace VeltaLio.Components.ApiCommon
{
    /// <summary>
    /// One run of an asynchronous component: reads the inputs, does its work in the background and
    /// writes the outputs. The component keeps a prototype and takes a fresh copy for every run.
    /// </summary>
    public abstract class BaseWorker
    {
        protected BaseWorker(GH_Component parent)
        {
            Parent = parent;
        }

        /// <summary>
        /// The component this worker runs for.
        /// </summary>
        public GH_Component Parent { get; }

        /// <summary>
        /// A new worker for the same component, holding no inputs or results.
        /// </summary>
        public abstract BaseWorker Duplicate();

        /// <summary>
        /// Reads the inputs; runs during the solution.
        /// </summary>
        public abstract void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params);

        /// <summary>
        /// Writes the outputs; runs in the solution that follows the finished work.
        /// </summary>
        public abstract void SetData(IGH_DataAccess DA);

        /// <summary>
        /// The background work between GetData and SetData.
        /// </summary>
        public abstract Task DoWork();
    }
}
