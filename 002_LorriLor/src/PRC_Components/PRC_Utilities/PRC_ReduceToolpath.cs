/*
 * Thins a list of linear movement commands by handing them, with a point tolerance and an angle
 * tolerance, to PRC_Utilities.PRC_ReduceToolpath. The returned commands are then wrapped back into
 * the plug-in's Grasshopper command type. SolveInstance unwraps each input, flags any non-linear
 * command with an error message, calls the reducer once for the whole list and outputs the result
 * as a list.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using JallaRia;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.Geometry;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_ReduceToolpath : GH_Component
    {
        public PRC_ReduceToolpath() : base
            (
              "Reduce Toolpath - KUKA|prc"
            , "REDUCE PATH"
            , "Reduces a list of LINear movements, similar to 'Reduce Polyline' but also respecting the changing angle values. Only input LINear movements."
            , "KUKA|prc"
            , "04 | Toolpath Utilities"
            )
        { }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "1 KUKA|prc LIN/PTP/CIR/SPL movement commands is required to offset the toolpath by Cartesian values.", GH_ParamAccess.list);
            // Both tolerances default to 0; what a zero tolerance keeps or drops is decided inside
            // the reducer.
            pManager.AddNumberParameter("Tolerance: Points in Cartesian Space", "REDUCE PT", "Tolerance similar to Reduce Polyline", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Tolerance: Angle Values", "REDUCE ANG", "Change in ABC angle values", GH_ParamAccess.item, 0);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "List of KUKA|prc Commands with offset start and/or end position.", GH_ParamAccess.item);
        }
        // the actual component
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<LorriLor.PRC_IOClasses.GH_PRC_CommandData> cmdsIn = new List<LorriLor.PRC_IOClasses.GH_PRC_CommandData>();

            double reducePt = 0;
            double reduceAng = 0;

            // input
            if (!DA.GetDataList(0, cmdsIn)) { return; }
            if (!DA.GetData(1, ref reducePt)) { return; }
            if (!DA.GetData(2, ref reduceAng)) { return; }

            List<PRC_CommandData> inputCommands = new List<PRC_CommandData>();
            foreach(LorriLor.PRC_IOClasses.GH_PRC_CommandData cmd in cmdsIn)
            {
                // The error is raised for each offending command but does not stop the loop: the
                // command is still passed on to the reducer, and the output is still set
                // afterwards.
                if(cmd.Value.cmdtype != LorvaLin.PRC_Classes.PRC_CommandType.LIN)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only insert LINear movements!");
                }
                inputCommands.Add(cmd.getKUKAprcCommand());
            }
            // The reduced list replaces inputCommands, so the loop below wraps only the commands
            // the reducer returned, in the order it returned them.
            inputCommands = JallaRia.PRC_Utilities.PRC_ReduceToolpath(inputCommands, reducePt, reduceAng);

            // convert to message
            List<LorriLor.PRC_IOClasses.GH_PRC_CommandData> outCommands = new List<LorriLor.PRC_IOClasses.GH_PRC_CommandData>();
            foreach (PRC_CommandData cmd in inputCommands)
            {
                outCommands.Add(new LorriLor.PRC_IOClasses.GH_PRC_CommandData(cmd));
            }

            DA.SetDataList(0, outCommands);
        }
        protected override System.Drawing.Bitmap Icon { get { return LorriLor.Properties.Resources.reducetp; } }
        public override Guid ComponentGuid { get { return new Guid("{5677b832-28e7-4a96-b888-091f29041b59}"); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.secondary; } }
    }
}
