/*
 * Adds offset start and/or end moves around a list of robot commands by passing them to a library
 * routine. The input list is checked for null items, the offset vector and start/end flags are
 * read, and the optional speed is read last. Wrapped commands are unwrapped into library commands,
 * handed to the routine with those values, and the result is wrapped again for output. The
 * component is hidden from the toolbar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorvaLin.PRC_Classes;
using LorriLor.Properties;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Utilities
{
	public class PRC_OffsetCartesianLEGACY : GH_Component
	{
		public PRC_OffsetCartesianLEGACY()
			: base(
				"Cartesian Offset - KUKA|prc", // Name
				"CARTESIAN OFFSET", // NickName
				"Adds an additional LIN movement at the beginning and/or at the end of a list of robot movement commands. The LIN movement will be offset according to the cartesian XYZ values.", //Description
				"KUKA|prc", // Folder - where comp will be placed in
				"04 | Toolpath Utilities"// Subfolder
				)
		{ }

		protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
		{
			pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "1 KUKA|prc LIN/PTP/CIR/SPL movement commands is required to offset the toolpath by Cartesian values.", GH_ParamAccess.list);
			pManager.AddNumberParameter("Cartesian X", "X", "X Value for Cartesian Offset", GH_ParamAccess.item, 0.0);
			pManager.AddNumberParameter("Cartesian Y", "Y", "Y Value for Cartesian Offset", GH_ParamAccess.item, 0.0);
			pManager.AddNumberParameter("Cartesian Z", "Z", "Z Value for Cartesian Offset", GH_ParamAccess.item, 50.0);
			pManager.AddBooleanParameter("Offset Start", "START", "If enabled offset first point", GH_ParamAccess.item, true);
			pManager.AddBooleanParameter("Offset End", "END", "If enabled offset last point", GH_ParamAccess.item, true);
			pManager.AddNumberParameter("Offset Speed", "OFFSET VEL", "(Optional) The speed in m/sec to move to the first position at the start, and the last offset position in the end. Set the regular process speed via the movement component's speed input.", GH_ParamAccess.item);
			// Only the speed input is optional. The others have defaults and are read with
			// GetData, which stops the solve if a read fails.
			pManager[6].Optional = true;
		}

		protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
		{
			pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMDS", "List of KUKA|prc Commands with offset start and/or end position.", GH_ParamAccess.item);
		}

        // SOLVE!
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_PRC_CommandData> inputCommands = new List<GH_PRC_CommandData>();
            bool offstart = true;
            bool offend = true;
            double x = 0.0;
            double y = 0.0;
            double z = 0.0;
            // -1 stays as the speed whenever input 6 is not supplied, because the result of its
            // GetData call at the end of the input reads is ignored.
            double offsetSpeed = -1;

            // filter System.Null and return
            if (!DA.GetDataList(0, inputCommands))
            {
                return;
            }

            // A single null item anywhere in the list stops the whole solve with an error instead
            // of skipping that item.
            for (int i = 0; i <= inputCommands.Count - 1; i++) if (inputCommands[i] is null) { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid input found, make sure there are no Null items, e.g. via Clean Tree."); return; }

            // get inputs, return if data is null
            if (!DA.GetData(1, ref x)) return;
            if (!DA.GetData(2, ref y)) return;
            if (!DA.GetData(3, ref z)) return;
            if (!DA.GetData(4, ref offstart)) return;
            if (!DA.GetData(5, ref offend)) return;
            DA.GetData(6, ref offsetSpeed);

            List<PRC_CommandData> toolpath = new List<PRC_CommandData>();
            // Each wrapper is unwrapped into its library command in input order, and the routine
            // receives that order.
            for (int i = 0; i <= inputCommands.Count - 1; i++)
            {
                toolpath.Add(inputCommands[i].getKUKAprcCommand());
            }

            List<PRC_CommandData> newToolpath = JallaRia.PRC_Utilities.PRC_OffsetCartesianLEGACY(toolpath, x, y, z, offstart, offend, offsetSpeed);

            List<GH_PRC_CommandData> resultList = new List<GH_PRC_CommandData>();
            foreach (PRC_CommandData newcmd in newToolpath) resultList.Add(new GH_PRC_CommandData(newcmd));
            DA.SetDataList(0, resultList);
        }

		public override GH_Exposure Exposure
		{
			// Hidden components stay out of the toolbar, but instances in existing definitions
			// still load through the GUID.
			get { return GH_Exposure.hidden; }
		}

		protected override System.Drawing.Bitmap Icon
		{
			get
			{
				return Resources.offsetcoord;
			}
		}
		public override Guid ComponentGuid
		{
			// Changing this GUID would stop existing definitions from finding the component.
			get { return new Guid("{9d420535-0d70-43cf-947c-bd12c2220cd9}"); }
		}
	}
}
