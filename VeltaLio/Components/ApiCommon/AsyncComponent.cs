using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace VeltaLio.Components.ApiCommon
{
    /// <summary>
    /// A component whose work runs in the background. A solution reads the inputs into a fresh
    /// worker per iteration and starts the work; when all of it is done the component expires
    /// itself, and the solution that follows writes each worker's outputs (and the messages raised
    /// while the inputs were read) instead of starting again, unless the inputs have changed since.
    /// A failure becomes an error message on the component.
    /// </summary>
    public abstract class AsyncComponent : GH_Component
    {
        private sealed class Run
        {
            public BaseWorker Worker;
            public Exception Error;
        }

        /// <summary>
        /// The runs of the latest solution, one per iteration.
        /// </summary>
        private List<Run> runs = new List<Run>();
        /// <summary>
        /// True for the solution that writes the finished runs' outputs.
        /// </summary>
        private bool setData;
        /// <summary>
        /// The input values the runs were started with, and the messages raised while reading them.
        /// </summary>
        private List<object> startedInputs = new List<object>();
        private List<(GH_RuntimeMessageLevel Level, string Text)> readMessages = new List<(GH_RuntimeMessageLevel, string)>();

        protected AsyncComponent(string name, string nickname, string description, string category, string subCategory)
            : base(name, nickname, description, category, subCategory)
        {
        }

        /// <summary>
        /// The prototype worker; each run takes a copy of it.
        /// </summary>
        public BaseWorker BaseWorker { get; set; }

        protected sealed override void RegisterInputParams(GH_InputParamManager pManager) => RegisteAdditionalInputParams(pManager);

        protected sealed override void RegisterOutputParams(GH_OutputParamManager pManager) => RegisterAdditionalOutputParams(pManager);

        protected abstract void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager);

        protected abstract void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager);

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            if (setData && DA.Iteration == 0 && !InputValues().SequenceEqual(startedInputs))
                setData = false;
            if (setData)
            {
                if (DA.Iteration == 0)
                    readMessages.Where(m => !RuntimeMessages(m.Level).Contains(m.Text)).ToList().ForEach(m => AddRuntimeMessage(m.Level, m.Text));
                if (DA.Iteration >= runs.Count)
                    return;
                var done = runs[DA.Iteration];
                if (done.Error != null)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, done.Error.Message);
                done.Worker.SetData(DA);
                return;
            }

            if (DA.Iteration == 0)
            {
                runs = new List<Run>();
                startedInputs = InputValues();
                RunWorkers(runs);
            }

            var run = new Run { Worker = BaseWorker.Duplicate() };
            runs.Add(run);
            try
            {
                run.Worker.GetData(DA, Params);
            }
            catch (Exception ex)
            {
                run.Error = ex;
            }
        }

        protected override void AfterSolveInstance()
        {
            if (!setData)
                readMessages = Enum.GetValues(typeof(GH_RuntimeMessageLevel)).Cast<GH_RuntimeMessageLevel>()
                    .SelectMany(level => RuntimeMessages(level).Select(text => (level, text))).ToList();
            setData = false;
        }

        private List<object> InputValues() =>
            Params.Input.SelectMany(p => p.VolatileData.AllData(false)).Select(goo => goo?.ScriptVariable()).ToList();

        /// <summary>
        /// Runs the workers one after another in the background once the solution that collects
        /// them is over, then asks for the solution that writes their outputs, unless a newer
        /// solution has replaced them meanwhile.
        /// </summary>
        private async void RunWorkers(List<Run> started)
        {
            await Task.Yield();
            await Task.Run(async () =>
            {
                foreach (var run in started)
                {
                    if (run.Error != null)
                        continue;
                    try
                    {
                        await run.Worker.DoWork();
                    }
                    catch (Exception ex)
                    {
                        run.Error = ex;
                    }
                }
            });

            if (started != runs)
                return;
            setData = true;
            ExpireSolution(true);
        }
    }
}
