/*
 * Grasshopper component that packages force results along one member for one load case into a
 * single loading result object. The member may arrive as an IDEA member goo or as a generic
 * reference element, and the load case may arrive as a load case goo or as a reference element.
 * Each is turned into a reference element with a fixed type name. Seven number lists, the
 * positions plus six internal forces, are read as given and handed with both references to the
 * loading result constructor. Per its output description, the result is meant for the Modify Open
 * Model Result component, which compiles these per-case results into member results.
 */
using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Rhino.Runtime;

namespace VeltaLio.Components.OpenModel
{
    public class IomCreateMemberLoadingResult : GH_Component
    {
        public IomCreateMemberLoadingResult() : base("Create Member Loading Result (IOM)", "IOMMemLoadingResult", "Construct a Member Result for a Load Case from a List of Member or Element Results", "IDEA StatiCa", "   Open Model")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Member 1D", "M", "Relating Member or Element in the IOM Model to Assign the Loading Results", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Case", "LC", "Load Case that the Results Apply", GH_ParamAccess.item);
            // Per the input descriptions, each force list lines up entry by entry with this list
            // of positions; the lists are passed on as received, without being compared here.
            pManager.AddNumberParameter("Positions", "L", "List of Positions that Forces are to be provided along the Element/Member", GH_ParamAccess.list);
            pManager.AddNumberParameter("N", "N", "List of Axial Forces at the corresponding Postions", GH_ParamAccess.list);
            pManager.AddNumberParameter("Qy", "Qy", "List of Qy Shear Forces at the corresponding Postions", GH_ParamAccess.list);
            pManager.AddNumberParameter("Qz", "Qz", "List of Qz Shear Forces at the corresponding Postions", GH_ParamAccess.list);
            pManager.AddNumberParameter("Mx", "Mx", "List of Mx Moment Forces at the corresponding Postions", GH_ParamAccess.list);
            pManager.AddNumberParameter("My", "My", "List of My Moment Forces at the corresponding Postions", GH_ParamAccess.list);
            pManager.AddNumberParameter("Mz", "Mz", "List of Mz Moment Forces at the corresponding Postions", GH_ParamAccess.list);

            // Only Positions and N are optional. In Grasshopper, a required input without data
            // stops the solve before SolveInstance runs, so member, load case and the shear and
            // moment lists must all be connected.
            pManager[2].Optional = pManager[3].Optional = true;
        }
      
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary; } }
      
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Member1D Loading Result", "R", "A result of loading for a particular Member and LoadCase. Provide to the Modify Open Model Result component to compile into Member Results", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            RhinoReferenceElement member = null;
            RhinoReferenceElement caseRef = null;
            IGH_Goo memberGoo = null;
            IGH_Goo caseGoo = null;

            // Nothing is output unless a member is supplied and, nested below, a load case; a goo
            // of any type other than the two checked leaves the matching reference null.
            if (DA.GetData(0, ref memberGoo))
            {
                // A Member1D goo is wrapped in a new reference, while an existing reference
                // element is copied as a Member1D reference.
                if(memberGoo is GH_IdeaMember1d)
                {
                    member = new RhinoReferenceElement(((GH_IdeaMember1d)memberGoo).Value);
                } else if (memberGoo is  GH_IdeaReferenceElement)
                {
                    // A copy, so the instance held by the incoming goo keeps its type name.
                    RhinoReferenceElement memberRef = ((GH_IdeaReferenceElement)memberGoo).Value;
                    member = new RhinoReferenceElement("Member1D", memberRef.Identifier, memberRef.ReferenceType);
                }

                if (DA.GetData(1, ref caseGoo))
                {
                    if (caseGoo is GH_IdeaLoadCase)
                    {
                        // A load case goo is referenced by its Name, with ReferenceType.Top as the
                        // reference type.
                        caseRef = new RhinoReferenceElement("LoadCase", ((GH_IdeaLoadCase)caseGoo).Value.Name, ReferenceType.Top);
                    }
                    else if (caseGoo is GH_IdeaReferenceElement)
                    {
                        
                        RhinoReferenceElement loadCaseRef = ((GH_IdeaReferenceElement)caseGoo).Value;
                        // A reference element supplied for the case keeps its identifier and
                        // reference type but is given the LoadCase type name, so both branches
                        // yield the same kind of reference.
                        caseRef = new RhinoReferenceElement("LoadCase", loadCaseRef.Identifier, loadCaseRef.ReferenceType);
                    }
                    
                    
                    List<double> Ls = new List<double>();
                    List<double> Ns = new List<double>();
                    List<double> Qys = new List<double>();
                    List<double> Qzs = new List<double>();
                    List<double> Mxs = new List<double>();
                    List<double> Mys = new List<double>();
                    List<double> Mzs = new List<double>();


                    // An unconnected optional input makes GetDataList return false and leaves its
                    // list empty, so positions or axial forces may reach the constructor as empty
                    // lists.
                    DA.GetDataList(2, Ls);
                    DA.GetDataList(3, Ns);
                    DA.GetDataList(4, Qys);
                    DA.GetDataList(5, Qzs);
                    DA.GetDataList(6, Mxs);
                    DA.GetDataList(7, Mys);
                    DA.GetDataList(8, Mzs);

                    RhinoMemberLoadingResult result = new RhinoMemberLoadingResult(member, caseRef, Ls, Ns, Qys, Qzs, Mxs, Mys, Mzs);

                    DA.SetData(0, new GH_IdeaMember1dLoadingResult(result));
                }
            }
        }


        protected override System.Drawing.Bitmap Icon => Resources.checkmark_list_create;

        public override Guid ComponentGuid => new Guid("{ad772158-93f4-42f4-8d05-5a79c5dca39a}");
    }

}
