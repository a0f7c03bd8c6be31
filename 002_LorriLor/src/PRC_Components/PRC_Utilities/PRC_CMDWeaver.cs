/*
 * Merges commands from a variable number of inputs into one interleaved output list, either item
 * by item or branch by branch. Grasshopper's variable-parameter interface lets the user add or
 * remove inputs, and VariableParameterMaintenance renumbers them afterwards. A context menu
 * switches the mode through EnableTree and EnableIndiv, which set the shared enabletree flag,
 * rename the output and trigger a recompute. SolveInstance reads every input's whole data tree at
 * once, and Write and Read persist the flag with the document.
 */
using System;
using System.Windows.Forms;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Data;
using System.Collections.Generic;
using System.Linq;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// PRC: This command weaves together multiple command lists.
    /// </summary>
    public class PRC_CMDWeaver : GH_Component, IGH_VariableParameterComponent
    {
        //Members
        bool enabletree;

        //Constructor
        public PRC_CMDWeaver() : base("Command Weaver - KUKA|prc", "CMD WEAVE", "This component will weave together KUKA|prc commands. You may require a certain sequence of events, e.g. move PTP, open gripper, move LIN down, close gripper, move LIN up... When using the Command Weaver, put in all move PTP commands in the first input, all open gripper commands in the second input etc. The command weaver will then take the first item from the first input, then the first item from the second input... weaving together the command structure. If you enable the tree option, weaving will take place according to tree branches, instead of individual items.", "KUKA|prc", "05 | Utilities")
        {
            Params.ParameterSourcesChanged += ParamSourcesChanged;
        }

        /// <summary>
        /// New parameters may be inserted at any position on the input side, while the single
        /// output stays fixed.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            return side == GH_ParameterSide.Input;
        }

        /// <summary>
        /// At least one input must remain, because SolveInstance always reads input 1 as the
        /// reference for branch and item counts.
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            if (side == GH_ParameterSide.Output) return false;
            return Params.Input.Count > 1;
        }

        /// <summary>
        /// Each added input starts as a generic parameter, and VariableParameterMaintenance then
        /// sets its name and tree access.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return new Param_GenericObject();
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return true;
        }

        private void ParamSourcesChanged(object sender, GH_ParamServerEventArgs e)
        {
            if (e.ParameterSide == GH_ParameterSide.Input)
            {
                if (e.ParameterIndex == Params.Input.Count - 1)
                {
                    _ = e.Parameter.SourceCount;
                }
            }
        }

        /// <summary>
        /// For each entry the enabled and checked arguments are opposite, so the active mode
        /// appears checked and greyed out and only the other mode can be clicked.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            ToolStripMenuItem weaveToggles = GH_DocumentObject.Menu_AppendItem(menu, "Weave Option");
            GH_DocumentObject.Menu_AppendItem(weaveToggles.DropDown, "Flatten and weave by individual elements", EnableIndiv, Properties.Resources.prccmd_weaver, enabletree, !enabletree);
            GH_DocumentObject.Menu_AppendItem(weaveToggles.DropDown, "Flatten and weave by tree branches", EnableTree, Properties.Resources.prccmd_weaver, !enabletree, enabletree);
        }

        /// <summary>
        /// Setting the nickname here is what makes the output show which mode is active, and
        /// ExpireSolution(true) recomputes the output under the new mode.
        /// </summary>
        public void EnableTree(object sender, EventArgs e)
        {
            enabletree = true;
            Params.Output[0].NickName = "TREE WEAVE";
            ExpireSolution(true);
        }
        public void EnableIndiv(object sender, EventArgs e)
        {
            enabletree = false;
            Params.Output[0].NickName = "WEAVE";
            ExpireSolution(true);
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Command 1", "CMD 1", "List of commands for KUKA|prc", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Command 2", "CMD 2", "List of commands for KUKA|prc", GH_ParamAccess.tree);
            VariableParameterMaintenance();
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Woven List", "WEAVE", "Woven list of KUKA|prc commands", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // All inputs are read directly from VolatileData as complete trees, so one pass
            // produces the full result, and later iterations return without setting output.
            if (DA.Iteration > 0)
            {
                return;
            }

            List<IGH_Goo> list1 = new List<IGH_Goo>();
            List<IGH_Goo> list2 = new List<IGH_Goo>();

            int lastInput = Params.Input.Count - 1;
            int maxListItems = 0;
            // In tree mode with branches A0,A1 on input 1 and B0,B1 on input 2, the output is A0's
            // items, then B0's, then A1's, then B1's. Branches may hold different item counts
            // because each branch is appended whole.
            if (enabletree)
            {
                //NUMBER OF TREE PATHS IS TAKEN FROM INPUT 1
                int maxTreePaths = ((GH_Structure<IGH_Goo>)Params.Input[0].VolatileData).Branches.Count - 1;

                //LOOP TREE PATHS
                for (int treePath = 0; treePath <= maxTreePaths; treePath++)
                {
                    //ADD BRANCHES FROM TREES TO LIST IN ORDER
                    for (int treeInput = 0; treeInput <= lastInput; treeInput++)
                    {
                        var dt = (GH_Structure<IGH_Goo>)Params.Input[treeInput].VolatileData;
                        // Each input must have exactly as many branches as input 1. Otherwise an
                        // error is raised and the method returns before setting any output.
                        if (dt.Branches.Count != maxTreePaths + 1)
                        {
                            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"All inputs must have as many branches as input 1. Input 1 has got {(maxTreePaths + 1).ToString()} elements");
                            return;
                        }

                        List<IGH_Goo> item = dt.Branches[treePath];
                        list1.AddRange(item);
                    }
                }
                DA.SetDataList(0, list1);
            }
            else
            {
                //ADD ITEMS FROM LISTS TO LIST IN ORDER
                for (int listNumber = 0; listNumber <= lastInput; listNumber++)
                {
                    // Each input is flattened and appended to list2 in input order, so list2 holds
                    // input 1's items, then input 2's items, and so on.
                    List<IGH_Goo> item = ((GH_Structure<IGH_Goo>)Params.Input[listNumber].VolatileData).FlattenData();
                    if (listNumber == 0)
                    {
                        //BUILD THE MAX READING RANGE
                        maxListItems = item.Count;
                    }
                    else
                    {
                        // Input 1 fixes the item count. Any input with a different count stops the
                        // solve with an error and no output.
                        if (item.Count != maxListItems)
                        {
                            this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, $"All inputs must have as many elements as input 1. Input 1 has got {maxListItems.ToString()} elements");
                            return;
                        }
                    }
                    list2.AddRange(item);
                }

                //TAKE ONE ITEM FROM EACH INPUT IN TURN
                for (int readCounter = 0; readCounter < maxListItems; readCounter++)
                {
                    for (int listInput = 0; listInput <= lastInput; listInput++)
                    {
                        // Each input occupies one contiguous block of maxListItems items in list2.
                        // With 3 items and 2 inputs, list2 is [A0,A1,A2,B0,B1,B2], and readCounter
                        // 1 with listInput 1 gives index 1+1*3=4, which is B1. The result is
                        // A0,B0,A1,B1,A2,B2.
                        int cmdItem = readCounter + (listInput * maxListItems);
                        list1.Add(list2[cmdItem]);
                    }
                }
                DA.SetDataList(0, list1);
            }
        }

        /// <summary>
        /// Grasshopper calls this after inputs are added or removed, and it is also called at
        /// registration. It renumbers every input from 1 so names match their position, and it sets
        /// tree access to match SolveInstance, which treats each input as a whole tree.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            var lastInput = Params.Input.Count - 1;
            for (int listInput = 0; listInput <= lastInput; listInput++)
            {
                Params.Input[listInput].Name = string.Format($"Command {listInput + 1}");
                Params.Input[listInput].NickName = string.Format($"CMD {listInput + 1}");
                Params.Input[listInput].Description = string.Format($"List of commands for KUKA|prc");
                Params.Input[listInput].Optional = false;
                Params.Input[listInput].MutableNickName = false;
                Params.Input[listInput].Access = GH_ParamAccess.tree;
            }
        }

        /// <summary>
        /// This GUID identifies the component in saved Grasshopper files, so changing it stops
        /// existing definitions from finding this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8e5b55b7-810a-40d1-bb3c-dc6b099c1c03");
        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override System.Drawing.Bitmap Icon => Properties.Resources.prccmd_weaver;

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Only the mode flag is stored, and the output nickname is rebuilt from it in Read.
            writer.SetBoolean("enabletree", enabletree);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            bool tree;
            // Definitions saved without the key throw on GetBoolean and fall back to individual
            // weaving.
            try
            {
                tree = reader.GetBoolean("enabletree");
            }
            catch
            {
                tree = false;
            }
            enabletree = tree;
            // Only tree mode needs restoring through EnableTree, because the output is registered
            // with the nickname WEAVE, which is already the individual-mode name.
            if (enabletree) EnableTree(this, EventArgs.Empty);
            return base.Read(reader);
        }
    }
}
