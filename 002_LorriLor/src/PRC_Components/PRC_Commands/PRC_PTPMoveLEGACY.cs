/*
 * Builds one KUKA|prc PTP movement command per input plane, each with an optional speed, a
 * STATUS/TURN string and four external axis values. Menu handlers change two fields. The first
 * adds or removes four external axis inputs, and its menu item appears only when the member check
 * passes. The second sets the interpolation string. Write and Read save and restore both fields.
 * SolveInstance reads the inputs, spreads single values across all planes and checks list lengths
 * and ranges. It stops with a runtime message at the first problem; otherwise it calls PRC_PTPMove
 * for each plane.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using LorvaLin.PRC_Static;
using LorriLor.PRC_GH_Methods;
using Rhino.Geometry;
using KUKAprcCommands = JallaRia.PRC_Commands;
using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class PRC_PTPMoveLEGACY : GH_Component
    {
        /// <summary>
        /// True while E01–E04 are registered as inputs 3–6. SolveInstance reads those inputs only
        /// when this is true and the license status is member.
        /// </summary>
        bool extaxenabled = false;
        /// <summary>
        /// Passed unchanged to PRC_PTPMove for every plane and echoed in Message. The menu items
        /// set it to "C_PTP" or to an empty string, and Read restores it.
        /// </summary>
        string interpolation = "C_PTP";

        /// <summary>
        /// Base arguments are the display name, nickname, description, category and subcategory.
        /// </summary>
        public PRC_PTPMoveLEGACY() : base("OLD PTP Movement - KUKA|prc", "PTP MOVE", "Robot target defined through a plane. The robot will in the most efficient manner to the provided plane.", "KUKA|prc", "01 | Core")
        {

        }

        #region UI

        /* I/O PARAMETERS */
        Param_Plane plnparam = new Param_Plane { Name = "Target as Plane", NickName = "PLN", Description = "Robot target defined as a plane", Optional = false, MutableNickName = false, Access = GH_ParamAccess.list };
        /// <summary>
        /// The parameter objects are kept as fields so the toggle handler can register the same
        /// instances again. Input indices come from registration order, not from declaration order,
        /// so status is input 1 and speed is input 2.
        /// </summary>
        Param_Number speedparam = new Param_Number { Name = "Speed", NickName = "VEL", Description = "Robot speed defined in percent", Optional = true, MutableNickName = false, Access = GH_ParamAccess.list };
        Param_String statusparam = new Param_String { Name = "Status / Turn", NickName = "STATUS / TURN", Description = "Separate STATUS and TURN with an empty space. You can omit TURN and only provide a three binary numbers for STATUS. Status defines the robot's posture using three binary numbers, e.g. 010 or 110. Defaults to 010. Turn consists of 6 binary numbers for each axis, starting from A6-A1. A value of 0 signifies that an axis is >=0. E.g. 010010", Optional = true, MutableNickName = false, Access = GH_ParamAccess.list };
        /// <summary>
        /// E01–E04 are not registered at construction. Menu_ShowExtAxClicked or Read appends them
        /// as inputs 3 to 6.
        /// </summary>
        Param_Number e01param = new Param_Number { Name = "External Axis 1", NickName = "E01", Description = "Value of external axis 1", Optional = true, MutableNickName = false, Access = GH_ParamAccess.list };
        Param_Number e02param = new Param_Number { Name = "External Axis 2", NickName = "E02", Description = "Value of external axis 2", Optional = true, MutableNickName = false, Access = GH_ParamAccess.list };
        Param_Number e03param = new Param_Number { Name = "External Axis 3", NickName = "E03", Description = "Value of external axis 3", Optional = true, MutableNickName = false, Access = GH_ParamAccess.list };
        Param_Number e04param = new Param_Number { Name = "External Axis 4", NickName = "E04", Description = "Value of external axis 4", Optional = true, MutableNickName = false, Access = GH_ParamAccess.list };

        #region Menu
        /// <summary>
        /// These four members return false or null, so none of them allows any input or output to
        /// be inserted, removed or created.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            return false;
        }
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            return false;
        }
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return false;
        }
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return null;
        }

        /// <summary>
        /// Builds the right-click menu. The external axis toggle is offered only to members, while
        /// the interpolation submenu is always shown.
        /// </summary>
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            //Show member section if license allows it
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Properties.Resources.kr150rail, true, false);

            }
            // Both submenu entries share one icon, and each one only rewrites the interpolation
            // field and the message.
            System.Windows.Forms.ToolStripMenuItem SubMenu = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(SubMenu.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Properties.Resources.ptpmovcmd);
            Menu_AppendItem(SubMenu.DropDown, "C_PTP: PTP interpolation", Menu_ToggleCPTPClicked, Properties.Resources.ptpmovcmd);
        }

        /// <summary>
        /// Flips between having three and seven inputs, using extaxenabled to decide which way to
        /// go.
        /// </summary>
        public void Menu_ShowExtAxClicked(Object sender, EventArgs e)
        {

            if (extaxenabled)
            {
                if (Params.Input.Count >2)
                {
                    // Each call removes whatever sits at index 3. Later inputs shift down after
                    // every removal, so four calls take off E01, E02, E03 and E04 in turn.
                    Params.UnregisterInputParameter(Params.Input[3]);
                    Params.UnregisterInputParameter(Params.Input[3]);
                    Params.UnregisterInputParameter(Params.Input[3]);
                    Params.UnregisterInputParameter(Params.Input[3]);

                    // The flag is cleared only inside the count guard; with two or fewer inputs it
                    // stays true.
                    extaxenabled = false;
                }
            }
            else
            {
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);
                Params.RegisterInputParam(e04param);

                extaxenabled = true;
            }
            // The parameter layout is refreshed first, and then a new solution is requested so the
            // changed inputs are read.
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleCPTPClicked(Object sender, EventArgs e)
        {
            // The interpolation name is shown under the component as its message.
            interpolation = "C_PTP";
            Message = "C_PTP";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        public void Menu_ToggleNoIntClicked(Object sender, EventArgs e)
        {
            // An empty string is the "No Interpolation" choice and goes to PRC_PTPMove as is.
            interpolation = "";
            Message = "";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /* MENU ITEMS WITH SUPPORT FOR VARIABLE INPUTS */
        public void VariableParameterMaintenance()
        {
            
        }
        #endregion

        /// <summary>
        /// Registers through Params rather than pManager. The order fixes the indices SolveInstance
        /// reads: 0 planes, 1 status, 2 speed.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            //Is the component extendable?
            VariableParameterMaintenance();

            Params.RegisterInputParam(plnparam);
            Params.RegisterInputParam(statusparam);
            Params.RegisterInputParam(speedparam);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // A single output. SolveInstance fills it through SetDataList with one command per
            // plane.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing a PTP movement", GH_ParamAccess.item);

        }

        /// <summary>
        /// Reads the inputs, then expands speed, status and external axes to one value per plane.
        /// It checks planes, counts, speed range and status bits, returning early with a message on
        /// the first failure, and only then builds the commands.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            /*Inputs*/
            //Plane(s)
            List<Plane> plane = new List<Plane>();
            //If no plane input, return
            if (!DA.GetDataList(0, plane)) return;
            //Status
            List<string> status = new List<string>();
            // Status and speed are optional and their return values are ignored. An empty list
            // selects the defaults further down.
            DA.GetDataList(1, status);
            //Speed
            List<double> speed = new List<double>();
            DA.GetDataList(2, speed);
            //External axes
            List<double> extaxes1 = new List<double>();
            List<double> extaxes2 = new List<double>();
            List<double> extaxes3 = new List<double>();
            List<double> extaxes4 = new List<double>();
            try
            {
                // When the toggle is off or the license status is not member, the four lists stay
                // empty and later become NaN for every plane.
                if (extaxenabled==true & PRC_LicenseCheck.CheckLicense == LorvaLin.PRC_Classes.PRC_LicenseStatus.member)
                {
                    DA.GetDataList(3, extaxes1);
                    DA.GetDataList(4, extaxes2);
                    DA.GetDataList(5, extaxes3);
                    DA.GetDataList(6, extaxes4);
                }
            }
            catch
            {
                // If reading the axis inputs throws while the toggle and member status both hold,
                // E01–E04 are registered again and a fresh solution is requested.
                if (extaxenabled==true & PRC_LicenseCheck.CheckLicense == LorvaLin.PRC_Classes.PRC_LicenseStatus.member)
                {
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);
                    ExpireSolution(true);
                }
            }
            //List length
            int landmarkcount = plane.Count;

            /*Output*/
            List<GH_PRC_CommandData> PrcCommandData = new List<GH_PRC_CommandData>();

            //check if each plane is valid
            for (int i = 0; i < landmarkcount; i++)
            {
                Plane currentp = plane[i];
                // One invalid plane stops the whole solve with an error, and no commands are
                // output.
                if (!currentp.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane found at index " + i.ToString() + ", check your input data!"); return; }
            }

            /*Convert inputs to working data*/
            //empty class level lists and variables
            List<double> speedPerc, extax_1, extax_2, extax_3, extax_4;
            List<string> bitStatus;

            //define class level lists
            speedPerc = new List<double>();
            bitStatus = new List<string>();
            extax_1 = new List<double>();
            extax_2 = new List<double>();
            extax_3 = new List<double>();
            extax_4 = new List<double>();

            /*Input data*/
            //Input validation
            //speed
            if (speed.Count == 0)
            {
                //If no speed is provided, add a default speed of -1 for each plane
                for (int i = 0; i < landmarkcount; i++) speedPerc.Add(-1);
            }
            else if (speed.Count == 1)
            {
                //If one speed is provided, use this for all planes
                for (int i = 0; i < landmarkcount; i++) speedPerc.Add(speed[0]);
            }
            else if (speed.Count > 1 & speed.Count < plane.Count)
            {
                // With two or more speeds, any count other than the plane count ends here. For
                // example, 2 speeds for 3 planes sets a warning and no output.
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no speed value, one speed value for all planes, or one speed value per plane.");
                return;
            }
            else if (speed.Count > 1 & speed.Count > plane.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no speed value, one speed value for all planes, or one speed value per plane.");
                return;
            }
            else if (speed.Count == plane.Count)
            {
                // Speeds are paired with planes index for index. With no speed every plane gets
                // -1, and with one speed of 50 and 3 planes the list becomes 50, 50, 50.
                for (int i = 0; i < landmarkcount; i++) speedPerc.Add(speed[i]);
            }

            //status
            if (status.Count == 0)
            {
                //If no status is provided, use the default status for each plane
                for (int i = 0; i < landmarkcount; i++) bitStatus.Add("010");
            }
            else if (status.Count == 1)
            {
                //If one status is provided, use this for all planes
                for (int i = 0; i < landmarkcount; i++)
                {
                    // A single STATUS TURN string is checked by part length. For example, "010
                    // 110110" splits into a 3-character STATUS and a 6-character TURN. The check
                    // repeats for each plane with the same result, so any error returns on the
                    // first pass.
                    if (status[0].Contains(' '))
                    {
                        string[] statuses = status[0].Split(' ');
                        if (statuses.Length == 2)
                        {
                            if (statuses[0].Length == 3)
                            {
                                // The whole string, including TURN, is stored. The later check
                                // validates the three STATUS characters before the space.
                                if (statuses[1].Length == 6) bitStatus.Add(status[0]);
                                else { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. TURN should consist of six binary numbers (e.g. 010100)"); return; }
                            }
                            else { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. STATUS should consist of three binary numbers (e.g. 010)"); return; }
                        }
                        else { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. Either provide three binary numbers (e.g. 010) or two sets of binary numbers separated by an empty space (e.g. 010 110110)"); return; }
                    }
                    else bitStatus.Add(status[0]);
                }
            }
            else if (status.Count > 1 & status.Count < plane.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no status value, one status value for all planes, or one status value per plane.");
                return;
            }
            else if (status.Count > 1 & status.Count > plane.Count)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no status value, one status value for all planes, or one status value per plane.");
                return;
            }
            else if (status.Count == plane.Count)
            {
                for (int i = 0; i < landmarkcount; i++)
                {
                    // Per-plane strings follow the same rules: without a space the string is
                    // stored as given, and with a space the parts must be 3 and 6 characters long.
                    // The bits themselves are checked in the next loop.
                    if (!status[i].Contains(' ')) bitStatus.Add(status[i]);
                    else
                    {
                        string[] statuses = status[i].Split(' ');
                        if (statuses.Length != 2) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. Either provide three binary numbers (e.g. 010) or two sets of binary numbers separated by an empty space (e.g. 010 110110)"); return; }
                        if (statuses[0].Length == 3)
                        {
                            if (statuses[1].Length != 6) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. TURN should consist of six binary numbers (e.g. 010100)"); return; }
                            bitStatus.Add(status[i]);
                        }
                        else { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. STATUS should consist of three binary numbers (e.g. 010)"); return; }
                    }
                }
            }

            /*Check speed and conversion of status to binary*/
            for (int i1 = 0; i1 < landmarkcount; i1++)
            {
                // Accepts speeds from -1 to 100 inclusive, so the -1 default from an empty speed
                // input passes.
                if (speedPerc[i1] < -1 | speedPerc[i1] > 100) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The speed value for plane number " + i1.ToString() + " is invalid. Provide a number between 0 and 100"); return; }

                try
                {
                    // Only the STATUS part before the space is parsed, as base 2. For example,
                    // "110" gives 6 and reaches continue. A character other than 0 or 1, as in
                    // "012", makes Convert throw, and the catch adds a warning.
                    string statusBits = bitStatus[i1].Split(' ')[0];
                    if (statusBits.Length == 3)
                    {
                        if (Convert.ToInt32(statusBits, 2) <= 7 && Convert.ToInt32(statusBits, 2) >= 0) continue;
                    }
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The status value for plane number " + i1.ToString() + " is invalid. Provide a string consisting of three bits, i.e. 000, 001, 101, ...");
                }
                catch { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Failed to convert string to binary status. To define the status, provide a string consisting of three bits, i.e. 000, 001, 101, ..."); }
                // Reached only when the status was not three valid bits, after one of the two
                // warnings, so it ends the solve without output.
                return;
            }

            //external axes
            if (extaxes1.Count == 0) extaxes1.Add(Double.NaN);
            if (extaxes2.Count == 0) extaxes2.Add(Double.NaN);
            if (extaxes3.Count == 0) extaxes3.Add(Double.NaN);
            if (extaxes4.Count == 0) extaxes4.Add(Double.NaN);

            // One value is repeated for every plane, a list matching the plane count is copied,
            // and any other count stops with a warning. For example, with 4 planes and only the
            // NaN default, extax_1 holds four NaNs. With one plane and one value, the count-equals
            // branch gives the same result.
            if (extaxes1.Count != plane.Count && extaxes1.Count == 1)
            {
                for (int i = 0; i <= plane.Count - 1; i++) extax_1.Add(extaxes1[0]);
            }
            else if (extaxes1.Count == plane.Count) extax_1 = new List<double>(extaxes1);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                return;
            }

            if (extaxes2.Count != plane.Count && extaxes2.Count == 1)
            {
                for (int i = 0; i <= plane.Count - 1; i++) extax_2.Add(extaxes2[0]);
            }
            else if (extaxes2.Count == plane.Count) extax_2 = new List<double>(extaxes2);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                return;
            }

            if (extaxes3.Count != plane.Count && extaxes3.Count == 1)
            {
                for (int i = 0; i <= plane.Count - 1; i++) extax_3.Add(extaxes3[0]);
            }
            else if (extaxes3.Count == plane.Count) extax_3 = new List<double>(extaxes3);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                return;
            }

            if (extaxes4.Count != plane.Count && extaxes4.Count == 1)
            {
                for (int i = 0; i <= plane.Count - 1; i++) extax_4.Add(extaxes4[0]);
            }
            else if (extaxes4.Count == plane.Count) extax_4 = new List<double>(extaxes4);
            else
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                return;
            }

            /*Send to JallaRia to retrieve KUKA code*/
            Message = interpolation;
            // Each Rhino plane is converted by PRC_RHtoPRC_Plane. Convert.ToInt32 rounds the speed
            // to the nearest integer with ties to even, so 50.5 becomes 50 and 51.5 becomes 52.
            for (int landmark = 0; landmark < landmarkcount; landmark++)
            {
                PrcCommandData.Add(new GH_PRC_CommandData(KUKAprcCommands.PRC_PTPMove(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(plane[landmark]), extax_1[landmark], extax_2[landmark], extax_3[landmark], extax_4[landmark], Convert.ToInt32(speedPerc[landmark]), bitStatus[landmark], interpolation)));
            }

            // One command per plane, in input order.
            DA.SetDataList(0, PrcCommandData);
        }

        /// <summary>
        /// Hidden from the toolbar, while the Guid below still lets saved definitions load it.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Properties.Resources.ptpmovcmd;
        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("f5cef657-1696-4689-8921-86f7043032E8");
        #endregion

        #region Serialization
        /// <summary>
        /// Stores both menu states under the keys that Read looks up.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("extaxenabled", extaxenabled);
            writer.SetString("interpolation", interpolation);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // A file without this key makes GetBoolean throw, and the flag falls back to
                // false.
                extaxenabled = reader.GetBoolean("extaxenabled");
            }
            catch
            {
                extaxenabled = false;
            }
            if (extaxenabled)
            {
                // The flag is cleared first because the handler toggles it. With the flag false,
                // the handler takes the register branch, adds E01–E04 and sets the flag back to
                // true before base.Read restores the parameter data.
                extaxenabled = !extaxenabled;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }
            try
            {
                interpolation = reader.GetString("interpolation");
            }
            catch
            {
                // A missing interpolation key falls back to "C_PTP", the same value the field
                // starts with.
                interpolation = "C_PTP";
            }
            Params.OnParametersChanged();
            return base.Read(reader);
        }
        #endregion
    }
}
