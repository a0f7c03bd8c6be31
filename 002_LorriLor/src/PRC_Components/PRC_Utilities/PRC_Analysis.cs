/*
 * Splits the analysis data produced by the Core component into separate Grasshopper outputs, so
 * axis values, collision and reachability flags, command IDs, timing, planes, tags, IO states and
 * singularity risk can be fed to other components. SolveInstance checks membership first, then
 * reads one analysis item and walks its per-command lists in step. Each command's data goes to a
 * branch of its own, so all the tree outputs share the same path layout. The current index and the
 * KRL text are passed through as single items.
 */
using System;
using System.Drawing;
using Grasshopper.Kernel;
using LorriLor.Properties;
using GH_IO.Serialization;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Attributes;
using Grasshopper.Kernel.Data;
using System.Linq;
using Newtonsoft.Json;
using Rhino;
using Rhino.Geometry;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Windows.Forms;
using JallaRia;
using System.Security.Policy;
using System.Data;


namespace LorriLor.PRC_Components.PRC_Utilities
{
    #region --- KUKA|prc class: PRC_Analysis                         ---
    public class PRC_Analysis : GH_Component
    {
      public PRC_Analysis() : base("Analysis - KUKA|prc", "ANALYSIS",
        "Analysis data that exposes axis values and other data e.g. for automatic optimization.",
        "KUKA|prc", "05 | Utilities")
      {
      }

      protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
       
      {
          pManager.AddParameter(new GH_PRC_AnalysisData_param(),"KUKA|prc Analysis Data", "ANALYSIS", "Data from the Core component's analysis output.", GH_ParamAccess.item);
      }

      /// <summary>
      /// The order of these registrations fixes the output indices that SolveInstance writes to,
      /// from 0 for axis values to 10 for singularity risk, so inserting or reordering a parameter
      /// here means renumbering the SetData calls too.
      /// </summary>
      protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
      {
            pManager.AddNumberParameter("Robot Axis Values", "AXIS VALUES", "Axis values calculated by the KUKA|prc kinematic solver", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Robot Collision Check", "COLLISION", "If the value is 1, KUKA|prc has calculated a collision at the particular robot joint.", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Robot Reachability  Check", "REACHABILITY", "If the value is 1, KUKA|prc has calculated that the robot cannot reach a given position.", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Command ID", "CMD ID", "Command ID of each simulated command.", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Time Value", "TIME", "Time value on graph of each simulated command.", GH_ParamAccess.tree);
            pManager.AddPlaneParameter("Planes", "PLN", "Planes for each movement command.", GH_ParamAccess.tree);
            pManager.AddTextParameter("Command Tags", "TAG", "Tag for each command (if assigned).", GH_ParamAccess.tree);
            pManager.AddTextParameter("IO State", "IO", "IO state of each simulated command.", GH_ParamAccess.tree);
            pManager.AddNumberParameter("Index", "IDX", "Index of the currently displayed element.", GH_ParamAccess.item);
            pManager.AddTextParameter("KRL", "KRL", "Generated KRL code - enable in Code settings first.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Singularity Risk", "SINGULARITY", "Risk of singularity per position.", GH_ParamAccess.tree);
        }

      protected override void SolveInstance(IGH_DataAccess DA)
      {
            // Without membership the component stops here with an error and sets no outputs at
            // all.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck()) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@vendor.example"); return; }

            GH_PRC_AnalysisData analysis = new GH_PRC_AnalysisData();

            // If the input is empty or cannot be read, the method returns early and all outputs
            // stay empty.
            if (!DA.GetData(0, ref analysis)) { return; }

            var axisvalues = new GH_Structure<GH_Number>();
            var collisioncheck = new GH_Structure<GH_Number>();
            var reachabilitycheck = new GH_Structure<GH_Number>();
            var cmdids = new GH_Structure<GH_Number>();
            var timecoords = new GH_Structure<GH_Number>();
            var outpl = new GH_Structure<GH_Plane>();
            var outtag = new GH_Structure<GH_String>();
            var outio = new GH_Structure<GH_String>();
            var singularityrisk = new GH_Structure<GH_Number>();

            // The base path is the input's target path with the item's index appended, so each
            // analysis item connected under a different path stays apart. For example, target path
            // {0} and index 2 give {0;2}.
            var path = new GH_Path(DA.ParameterTargetPath(0));
            path = path.AppendElement(DA.ParameterTargetIndex(0));

            int i = 0;

            // axisvallist drives the loop, so every other per-command list must hold at least as
            // many entries, or indexing them throws. Entry i lands on the base path plus i; with
            // base {0;2}, command 3 goes to {0;2;3} in every output tree.
            while (i < analysis.Value.axisvallist.Count)
            {
                // Axis, collision, reachability, plane and IO entries are per-command collections
                // and are converted and added with AppendRange. Command ID, time, tag and
                // singularity are one value per command and use Append.
                axisvalues.AppendRange(analysis.Value.axisvallist[i].PRC_GH_DbltoGHNumber(), path.AppendElement(i));
                collisioncheck.AppendRange(analysis.Value.collvallist[i].PRC_GH_DbltoGHNumber(), path.AppendElement(i));
                reachabilitycheck.AppendRange(analysis.Value.outofrangevallist[i].PRC_GH_DbltoGHNumber(), path.AppendElement(i));
                cmdids.Append(new GH_Number(analysis.Value.cmdidlist[i]), path.AppendElement(i));
                timecoords.Append(new GH_Number(analysis.Value.timelist[i]), path.AppendElement(i));
                outpl.AppendRange(analysis.Value.outpllist[i].PRC_GH_PlntoGHPln(), path.AppendElement(i));
                outtag.Append(new GH_String(analysis.Value.taglist[i]), path.AppendElement(i));
                outio.AppendRange(analysis.Value.iovallist[i].PRC_GH_StrtoGHStr(), path.AppendElement(i));
                singularityrisk.Append(new GH_Number(analysis.Value.singularitylist[i]), path.AppendElement(i));
                i++;
            }

            DA.SetDataTree(0, axisvalues);
            DA.SetDataTree(1, collisioncheck);
            DA.SetDataTree(2, reachabilitycheck);
            DA.SetDataTree(3, cmdids);
            DA.SetDataTree(4, timecoords);
            DA.SetDataTree(5, outpl);
            DA.SetDataTree(6, outtag);
            DA.SetDataTree(7, outio);
            // Index and KRL are single values for the whole analysis, not per command, so they are
            // set as items rather than trees.
            DA.SetData(8, analysis.Value.currentindex);
            DA.SetData(9, analysis.Value.KRL);
            DA.SetDataTree(10, singularityrisk);
        }

        /// <summary>
        /// The base exposure is secondary, but it goes through the shared helper, which decides the
        /// final value.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary);
        protected override Bitmap Icon => Resources.analyze;
      public override Guid ComponentGuid => new Guid("{038498ff-17b9-4207-9bbb-9095ecc8bf66}");
    }
    #endregion -----------------------------------------------
}
