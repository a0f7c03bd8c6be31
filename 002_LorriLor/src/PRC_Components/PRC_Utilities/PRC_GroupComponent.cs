/*
 * Toggles grouping for a list of robot commands. The component counts how many of the connected
 * commands are collector commands. If there are none, the whole list is grouped into one command
 * and output as a single item. Otherwise each collector is ungrouped into its own output branch.
 */
using System;
using System.Collections.Generic;
using Grasshopper;
using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using Newtonsoft.Json;
using System.Linq;
using LorvaLin.PRC_Classes;


namespace LorriLor.PRC_Components.PRC_Utilities
{
    #region --- KUKA|prc class: PRC_GroupComponent                         ---
    public class PRC_GroupComponent : GH_Component
    {
      public PRC_GroupComponent() : base("Group/Ungroup Commands - KUKA|prc", "GROUP",
        "Groups and ungroups commands.",
        "KUKA|prc", "05 | Utilities")
      {
      }

      protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
      {
          pManager.AddParameter(new GH_PRC_CommandData_param(),"Group/Ungroup Commands", "GROUP", "If the connected commands contains a grouped command, it will be ungrouped. Otherwise the connected commands will be grouped.", GH_ParamAccess.list);
     }

      protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
      {
          pManager.AddParameter(new GH_PRC_CommandData_param(),"Grouped/Ungrouped Commands", "CMDS", "Grouped/Ungrouped Commands", GH_ParamAccess.list);
      }

      protected override void SolveInstance(IGH_DataAccess DA)
      {
            // declare input variable and collect data
            List<GH_PRC_CommandData> cmds = new List<GH_PRC_CommandData>();
            DA.GetDataList(0, cmds);

            DataTree<GH_PRC_CommandData> outGH = new DataTree<GH_PRC_CommandData>();

            // Starts at -1 so the first collector found increments it to branch index 0.
            int iter = -1; //commiter iteration
            GH_Path currentPath;

            List <PRC_CommandData> prc_cmds = new List<PRC_CommandData> { };

            int i = 0;
            int j = 0;
            // Converts every input to its underlying command and counts the collectors. That count
            // alone decides whether the list is grouped or ungrouped.
            while (i <= cmds.Count-1)
            {
                prc_cmds.Add(cmds[i].getKUKAprcCommand());
                
                if (cmds[i].Value.cmdtype == PRC_CommandType.COLLECTOR)
                {
                    j++;
                }
                i++;
            }

            if (j == 0)
            {
                // No collectors among the inputs means the entire list, in input order, becomes
                // one grouped command.
                DA.SetData(0, new GH_PRC_CommandData(JallaRia.PRC_Utilities.PRC_Group(prc_cmds)));
            }
            else
            {
                for (int k = 0; k < prc_cmds.Count; k++)
                {
                    // In ungroup mode, commands that are not collectors are skipped and produce no
                    // output.
                    if (prc_cmds[k].cmdtype != PRC_CommandType.COLLECTOR)
                    {
                        continue;
                    }
                    else
                    {
                        iter++;
                        currentPath = DA.ParameterTargetPath(0);
                        // Each collector gets the input's target path with its own sequence number
                        // appended. With target {0} and collectors at positions 1 and 4, their
                        // contents go to {0;0} and {0;1}.
                        currentPath = new GH_Path(new List<int>(currentPath.Indices) { iter }.ToArray());

                        List<GH_PRC_CommandData> cmdList = new List<GH_PRC_CommandData> { };
                        foreach (var x in JallaRia.PRC_Utilities.PRC_Ungroup(prc_cmds[k]))
                        {
                            cmdList.Add(new GH_PRC_CommandData(x));
                        }
                        outGH.AddRange(cmdList, currentPath);
                    }
                }
                // The output was registered as a list, but a tree is set here, so each ungrouped
                // collector stays in its own branch.
                DA.SetDataTree(0, outGH);
            }
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.robmerge;
      public override Guid ComponentGuid => new Guid("{96e283aa-6578-4d36-ae0d-f2f11057e533}");
    }
    #endregion -----------------------------------------------
}
