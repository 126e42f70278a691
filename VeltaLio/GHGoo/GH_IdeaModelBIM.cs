using GH_IO.Serialization;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using System;


namespace VeltaLio.GHGoo
{
	/// <summary>
	/// GH_IdeaModelBIM
	/// </summary>
	public class GH_IdeaModelBIM : GH_Goo<RhinoModelBim>
	{

		/// <summary>
		/// Creates instance of GH_IdeaModelBIM class
		/// </summary>
		public GH_IdeaModelBIM()
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaModelBIM class
		/// </summary>
		/// <param name="project"></param>
		public GH_IdeaModelBIM(RhinoModelBim project) : base(project)
		{
		}
		/// <summary>
		/// Creates instance of GH_IdeaModelBIM class
		/// </summary>
		/// <param name="ghProject"></param>
		public GH_IdeaModelBIM(GH_IdeaModelBIM ghProject) : base(ghProject.Value)
		{

		}

		/// <summary>
		/// Returns object ToString()
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// ToString is not guarded, so a wrapper holding no project throws here.
			return Value.ToString();
		}

		/// <summary>
		/// Duplicates instance of GH_IdeaModelBIM class
		/// </summary>
		/// <returns></returns>
		public override IGH_Goo Duplicate()
		{
			// The project object is shared by reference, so edits through either wrapper affect
			// both.
			return new GH_IdeaModelBIM(this);
		}

		/// <summary>
		/// Checks state of Valid flag
		/// </summary>
		public override bool IsValid
		{
			get { return true; }
		}

		/// <summary>
		/// Type description
		/// </summary>
		public override string TypeDescription
		{
			get { return "IDEAProject"; }
		}

		/// <summary>
		/// Type name
		/// </summary>
		public override string TypeName
		{
			get { return "PrideZaProject"; }
		}

		/// <summary>
		/// Reading is not supported
		/// </summary>
		/// <param name="reader"></param>
		/// <returns></returns>
		public override bool Read(GH_IReader reader)
		{
			// Nothing is persisted, so the project is not restored when a file is reopened.
			return false;
		}

		/// <summary>
		/// Writes no data
		/// </summary>
		/// <param name="writer"></param>
		/// <returns></returns>
		public override bool Write(GH_IWriter writer)
		{
			return true;
		}
	}
}
