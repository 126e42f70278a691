/*
 * Describes the plugin assembly to Grasshopper: its display name, a 24-pixel icon taken from the
 * resources, an empty description, author details and a fixed Guid that identifies the assembly.
 */
using System;

using Grasshopper.Kernel;

namespace PrideZa.Grasshopper
{
    public class VeltaLioInfo : GH_AssemblyInfo
    {
        public VeltaLioInfo()
        {
        }
        public override string Name => "PrideZa";

        public override System.Drawing.Bitmap Icon => VeltaLio.Properties.Resources.IDEALogo_24;

        public override string Description => "";

        public override Guid Id => new Guid("0729AFFD-7A74-48CA-B210-519B87461343");

        public override string AuthorName => "IDEA TorneRa s.r.o";

        public override string AuthorContact => "www.prideza.example";

        public override string Version => "26.0.2";

    }
}
