/*
 * Grasshopper component that reads KRL robot program files and outputs their movement commands. It
 * handles two cases. With one path, it checks that the file exists and passes it to a single-file
 * import. With two paths, it sorts them into a .src and a .dat file by extension and passes both
 * to a combined import. Any other number of paths, or an unrecognised extension, stops the
 * component with a warning. The imported commands are wrapped as Grasshopper goo for the output.
 */
using System;
using System.Collections.Generic;
using LorvaLin.PRC_Classes;
using JallaRia;

using System.IO;

using Grasshopper.Kernel;
using System.Drawing;
using LorriLor.PRC_GH_Methods;
using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_ImportKRL : GH_Component
    {
        public PRC_ImportKRL() : base("KRL Import - KUKA|prc", "IMPORT KRL",
            "Reads a KRL file (either *.src or *.dat or both) and turns the code into KUKA|prc movement commands. " +
            "Supports LIN, PTP and AXIS commands at the moment. Use the Extract Command component if you want to get e.g. the plane from a LIN command.",
            "KUKA|prc", "04 | Toolpath Utilities")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // List access lets the user supply either one file or a .src/.dat pair.
            pManager.AddTextParameter("Path", "PATH", "Referencing a *.src file generated from KUKA|prc will get you the list of commands, referencing a *.dat file generated on the controller generates a list of frames/E6POS expressed as PTP movements, referencing both a *.src and *.dat file generated on the controller will get you the relevant LIN and PTP commands, but will skip variables such as XHOME.", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "A series of KUKA|prc Commands (e.g. LINear, PTP, AXIS movements) that define the robot's toolpath.", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Without a passing membership check, the component reports an error and produces
            // nothing.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@prc-plugin.example");
                return;
            }

            // START OF YOUR CODE

            // SET UP INPUT PARAMETERS
            List<string> path = new List<string>();
            // These stay empty unless a path has the matching extension. If both paths are .src,
            // the second one overwrites the first, and datFile stays empty when it is passed on.
            string srcFile = "";
            string datFile = "";

            // SET UP OUTPUT PARAMETERS
            List<LorvaLin.PRC_Classes.PRC_CommandData> cmds = new List<LorvaLin.PRC_Classes.PRC_CommandData>();
            List<GH_PRC_CommandData> GooCommands = new List<GH_PRC_CommandData>();

            // GET DATA FROM INPUT PARAMETERS
            if (DA.GetDataList(0, path)) { }
            else { return; }

            // SOLVE INSTANCE
            if (path.Count == 1)
            {
                // The existence check happens only in this single-path branch, before the import.
                if (!File.Exists(path[0]))
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "File Not Found");
                    return;
                }

                cmds = JallaRia.PRC_Utilities.PRC_ImportKRL(path[0]);

            }
            else if (path.Count == 2)
            {
                int i = 0;
                while (i < path.Count)
                {
                    string fileExtension = Path.GetExtension(path[i]);
                    // Only an exact all-lower or all-upper case extension is accepted. A
                    // mixed-case name such as ".Src" reaches the warning below and stops the
                    // component.
                    if (fileExtension == ".src" || fileExtension == ".SRC")
                    {
                        srcFile = path[i];
                    }
                    else if (fileExtension == ".dat" || fileExtension == ".DAT")
                    {
                        datFile = path[i];
                    }
                    else
                    {
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Wrong File Extension. Only provide *.src or *.dat files with the extension in all lower or all upper case.");
                        return;
                    }
                    i++;
                }
                // Because the paths are sorted by extension, the order in which the two files are
                // supplied does not matter.
                cmds = JallaRia.PRC_Utilities.PRC_ImportKRLDAT(srcFile, datFile);
            }
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either one *.src file or both *.src and *.dat file. You provided " + path.Count.ToString() + " files.");
                return;
            }

            // Each imported command is wrapped so it can travel on the Grasshopper output
            // parameter.
            GooCommands = new List<GH_PRC_CommandData>();

            foreach (PRC_CommandData cmd in cmds)
            {
                GooCommands.Add(new GH_PRC_CommandData(cmd));
            }

            // SET DATA TO OUTPUT PARAMETERS
            DA.SetDataList(0, GooCommands);


            // END OF YOUR CODE
        }

        public override Guid ComponentGuid => new Guid("8d137128-638c-4716-9e2a-c5bd5565f4be");
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.quarternary);
        protected override Bitmap Icon => Properties.Resources.krlcmd;
    }
}
