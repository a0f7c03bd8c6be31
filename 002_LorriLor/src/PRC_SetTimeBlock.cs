/*
 * Grasshopper component that wraps a list of commands into one grouped command carrying a time
 * block. SolveInstance needs the commands, one time stamp per command and a total time. It emits
 * the KRL lines PTP_SPLINE and TIME_BLOCK START, then each command followed by its TIME_BLOCK PART
 * line, then TIME_BLOCK END with the total and ENDSPLINE. Every entry and the resulting group are
 * tagged with the same id and total through SetTimeBlock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using LorriLor.PRC_IOClasses;
using LorriLor.Properties;
using JallaRia;

namespace LorriLor
{
    public class PRC_SetTimeBlock : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the PRC_SetTimeBlock class.
        /// </summary>
        public PRC_SetTimeBlock()
          : base("Set Time Block", "TIME BLOCK", "Sets a time for a list of commands that need to be either all Cartesian or all axis commands.", "KUKA|prc", "07 | Internal")
        { }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command" ,"CMDS"     , "Provide either all axis or all Cartesian commands", GH_ParamAccess.list);
            pManager.AddNumberParameter("Calculated Time"      , "CMD TIME"          , "Calculated time stamp of current position.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Total Execution Time" , "TIME"              , "Time to execute entire toolpath."          , GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command","CMDS", "Group of KUKA|prc Commands with execution time."    , GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {            
            List<GH_PRC_CommandData> gH_PRC_CommandData_s = new List<GH_PRC_CommandData>();
            List<PRC_CommandData> PRC_commandData_s       = new List<PRC_CommandData>();

            double             total_ExecutionTime        = 0.0;
            List<double>       cmdExecutionTime           = new List<double>();

            // One id per solve, stamped on every entry and on the group below.
            int                id                         = GenerateHash.Next(32768);

            // Any missing input ends the solve with no output.
            if (!DA.GetDataList(0, gH_PRC_CommandData_s)) return; // Commands
            if (!DA.GetDataList(1, cmdExecutionTime)) return;     // Execution time of individual commands
            if (!DA.GetData(2, ref total_ExecutionTime)) return;

            // Stamps are paired with commands by index, so the two counts must be equal.
            if (cmdExecutionTime.Count != gH_PRC_CommandData_s.Count) {AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide the same number of commands and time values"); return; }

            // Opening wrapper lines; with three commands the list ends with 2 + 3 × 2 + 2 = 10
            // entries.
            PRC_commandData_s.Add(PRC_Commands.PRC_KRL("PTP_SPLINE"));
            PRC_commandData_s.Add(PRC_Commands.PRC_KRL("TIME_BLOCK START"));

            for (int i = 0; i < gH_PRC_CommandData_s.Count; i++)
            {
                // A null item ends the solve and drops the partly built list, so nothing is
                // output.
                if (gH_PRC_CommandData_s[i] == null) 
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree.");
                    return;
                }

                PRC_commandData_s.Add(gH_PRC_CommandData_s[i].getKUKAprcCommand());

                // The first point gets a tiny fixed part instead of a time difference. Later parts
                // are deltas; for example, stamps 0, 1.5 and 4 give 0.001, 1.5 and 2.5. Unsorted
                // stamps give negative parts. ToString uses the invariant culture and always writes a
                // decimal point.
                if (i == 0) PRC_commandData_s.Add(PRC_Commands.PRC_KRL("TIME_BLOCK PART = 0.001"));
                else        PRC_commandData_s.Add(PRC_Commands.PRC_KRL("TIME_BLOCK PART = " + (cmdExecutionTime[i] - cmdExecutionTime[i - 1]).ToString(CultureInfo.InvariantCulture)));
            }

            // The END line carries the total as given, not the sum of the parts: stamps 0, 1.5 and
            // 4 with a total of 5 give parts summing to 4.001, but END = 5.
            PRC_commandData_s.Add(PRC_Commands.PRC_KRL("TIME_BLOCK END = " + total_ExecutionTime.ToString(CultureInfo.InvariantCulture)));
            PRC_commandData_s.Add(PRC_Commands.PRC_KRL("ENDSPLINE"));

            for (int i = 0; i < PRC_commandData_s.Count; i++)
            {
                // The wrapper KRL lines are stamped as well, not only the user commands.
                PRC_commandData_s[i].additionaldata.SetTimeBlock(id, total_ExecutionTime); // Add time block to each command
            }

            // Groups all entries into one command, so the block leaves as a single item.
            PRC_CommandData PRC_commandData_group = PRC_Utilities.PRC_Group(PRC_commandData_s);

            // The group gets the same stamp as its members.
            PRC_commandData_group.additionaldata.SetTimeBlock(id, total_ExecutionTime);

            DA.SetData(0, new GH_PRC_CommandData(PRC_commandData_group));
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetInternalComponentExposure(GH_Exposure.secondary);
            }
        }

        protected override Bitmap Icon
        {
            get
            {
                return Resources.prcframe;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{82571be3-0cd7-4437-99f5-c6e264136e92}"); }
        }
    }
}
