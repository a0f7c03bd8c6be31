/*
 * Grasshopper component that turns lists of six robot axis angles, an optional speed and optional
 * external axis values into one KUKA|prc AXIS movement command per index. Inputs 0 to 5 are the
 * axes and input 6 is speed. The context menu can register four more external axis inputs at 7 to
 * 10, and it picks the interpolation string passed into every command. SolveInstance reads the
 * lists, requires the axis lists to match in length, and stretches or defaults speed and external
 * axis values to that length. It then builds the commands with PRC_Commands.PRC_AXISMove. The
 * external axis flag and the interpolation setting are fields that Write and Read store with the
 * document, and Read registers the external inputs again before the base class reads the
 * parameters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using Grasshopper.Kernel;
using LorvaLin.PRC_Static;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_IOClasses;
using Grasshopper.Kernel.Types;
using JallaRia;
using Grasshopper.Kernel.Parameters;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Commands
{

    /// <summary>
    /// Implements IGH_VariableParameterComponent so that the user cannot add or remove inputs by
    /// hand; the input list changes only through the external axis menu item and Read.
    /// </summary>
    public class PRC_AXISMoveLEGACY : GH_Component, IGH_VariableParameterComponent
    {

        // External Axis Toggle
        bool extaxenabled = false;

        // PTP movement interpolation toggle
        string interpolation = "C_PTP";

        /// <summary>
        /// The solver does not read this flag; it is only written to and read from the document
        /// together with the other two settings, and it defaults to false when it cannot be read.
        /// </summary>
        bool impedancemode = false;

        // INPUTS
        Param_Number a01param = new Param_Number();
        Param_Number a02param = new Param_Number();
        Param_Number a03param = new Param_Number();
        Param_Number a04param = new Param_Number();
        Param_Number a05param = new Param_Number();
        Param_Number a06param = new Param_Number();
        Param_Number e01param = new Param_Number();
        Param_Number e02param = new Param_Number();
        Param_Number e03param = new Param_Number();
        Param_Number e04param = new Param_Number();
        /// <summary>
        /// Declared as an integer parameter, yet SolveInstance reads it as doubles and converts
        /// each value back with Convert.ToInt32 when it builds the commands.
        /// </summary>
        Param_Integer speedparam = new Param_Integer();




        // ######################################################################
        // #                    CLASS STRUCTURE AND BARE BONES                  #
        // ######################################################################

        // ==================================================
        // 01 | CLASS INITIALIZATION
        // ==================================================

        public PRC_AXISMoveLEGACY()
          : base("OLD AXIS Movement - KUKA|prc", "AXIS MOVE",
              @"Robot movement defined through axis values. The robot will move to the given axis position in the most efficient manner.",
              "KUKA|prc", "01 | Core")
        {
            // INPUTS
            #region [input params]
            a01param.Name = $"Axis 1";
            a01param.NickName = $"A01";
            a01param.Description = $"Axis 1 value in degrees";
            a01param.Optional = false;
            a01param.MutableNickName = false;
            a01param.Access = GH_ParamAccess.list;
            // Persistent data lets the component solve with nothing wired in; together the six
            // defaults give the pose 0, -90, 90, 0, 0, 0.
            a01param.SetPersistentData(0d);

            a02param.Name = $"Axis 2";
            a02param.NickName = $"A02";
            a02param.Description = $"Axis 2 value in degrees";
            a02param.Optional = false;
            a02param.MutableNickName = false;
            a02param.Access = GH_ParamAccess.list;
            a02param.SetPersistentData(-90d);

            a03param.Name = $"Axis 3";
            a03param.NickName = $"A03";
            a03param.Description = $"Axis 3 value in degrees";
            a03param.Optional = false;
            a03param.MutableNickName = false;
            a03param.Access = GH_ParamAccess.list;
            a03param.SetPersistentData(90d);

            a04param.Name = $"Axis 4";
            a04param.NickName = $"A04";
            a04param.Description = $"Axis 4 value in degrees";
            a04param.Optional = false;
            a04param.MutableNickName = false;
            a04param.Access = GH_ParamAccess.list;
            a04param.SetPersistentData(0d);

            a05param.Name = $"Axis 5";
            a05param.NickName = $"A05";
            a05param.Description = $"Axis 5 value in degrees";
            a05param.Optional = false;
            a05param.MutableNickName = false;
            a05param.Access = GH_ParamAccess.list;
            a05param.SetPersistentData(0d);

            a06param.Name = $"Axis 6";
            a06param.NickName = $"A06";
            a06param.Description = $"Axis 6 value in degrees";
            a06param.Optional = false;
            a06param.MutableNickName = false;
            a06param.Access = GH_ParamAccess.list;
            a06param.SetPersistentData(0d);

            e01param.Name = $"External Axis 1";
            e01param.NickName = $"E01";
            e01param.Description = $"Value of external axis 1";
            // External axes carry no default, so SolveInstance gives an unwired or unread external
            // input an empty list and turns it into NaN for every set.
            e01param.Optional = true;
            e01param.MutableNickName = false;
            e01param.Access = GH_ParamAccess.list;

            e02param.Name = $"External Axis 2";
            e02param.NickName = $"E02";
            e02param.Description = $"Value of external axis 2";
            e02param.Optional = true;
            e02param.MutableNickName = false;
            e02param.Access = GH_ParamAccess.list;

            e03param.Name = $"External Axis 3";
            e03param.NickName = $"E03";
            e03param.Description = $"Value of external axis 3";
            e03param.Optional = true;
            e03param.MutableNickName = false;
            e03param.Access = GH_ParamAccess.list;

            e04param.Name = $"External Axis 4";
            e04param.NickName = $"E04";
            e04param.Description = $"Value of external axis 4";
            e04param.Optional = true;
            e04param.MutableNickName = false;
            e04param.Access = GH_ParamAccess.list;

            speedparam.Name = $"Speed";
            speedparam.NickName = $"VEL";
            speedparam.Description = $"Robot speed defined in percent";
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            // Speed also has no default; SolveInstance fills an empty speed list with -1 for each
            // set.
            speedparam.Access = GH_ParamAccess.list;
            #endregion
        }

        // ======================================
        // 01 | INPUT / OUTPUT
        // ======================================

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Refusing inserts and removals keeps the zoomable UI from changing the inputs, so the
            // fixed indices that SolveInstance reads by number stay valid.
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
        /// <summary>
        /// Insertion is always refused, so no parameter is created here and null is returned.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return null;
        }

        // ==================================================
        // 02 | COMPONENT LAYOUT
        // ==================================================

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The external axis toggle appears only when this membership check returns true.
            // SolveInstance applies its own license status check before it reads inputs 7 to 10.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Properties.Resources.kr150rail, true, false);
            }

            // A submenu with two choices that set the interpolation field to an empty string or to
            // C_PTP.
            var ptpToggles = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(ptpToggles.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(ptpToggles.DropDown, "C_PTP: PTP interpolation", Menu_ToggleCPTPClicked, Properties.Resources.linmovcmd);
        }


        public void Menu_ShowExtAxClicked(Object sender, EventArgs e)
        {
            // Registering appends the inputs after speed, so the external axes take input indices
            // 7 to 10.
            if (!extaxenabled)
            {
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);
                Params.RegisterInputParam(e04param);
                extaxenabled = true;
            }
            else
            {
                // Index 7 is removed four times because each removal shifts the next external axis
                // down into slot 7. For example, with 11 inputs the removals take E01, E02, E03
                // and E04 in turn and leave inputs 0 to 6 intact.
                if (Params.Input.Count > 6)
                {
                    Params.UnregisterInputParameter(Params.Input[7]);
                    Params.UnregisterInputParameter(Params.Input[7]);
                    Params.UnregisterInputParameter(Params.Input[7]);
                    Params.UnregisterInputParameter(Params.Input[7]);
                    extaxenabled = false;
                }
            }

            // OnParametersChanged refreshes the component layout after the inputs change, and
            // ExpireSolution(true) runs SolveInstance again with the new input set.
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleCPTPClicked(Object sender, EventArgs e)
        {
            interpolation = "C_PTP";
            // Message shows the choice under the component; SolveInstance also sets it from the
            // field on every run that gets past validation.
            Message = "C_PTP";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleNoIntClicked(Object sender, EventArgs e)
        {
            // The empty string is passed as the interpolation of each command and clears the
            // label.
            interpolation = "";
            Message = "";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        // ==================================================
        // 03 | GH COMPONENT PROPERTIES OVERRIDE
        // ==================================================

        public void VariableParameterMaintenance()
        {

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();

            // Inputs are registered directly on Params with the preconfigured fields rather than
            // through pManager. Their order fixes indices 0 to 5 for the axes and 6 for speed.
            Params.RegisterInputParam(a01param);
            Params.RegisterInputParam(a02param);
            Params.RegisterInputParam(a03param);
            Params.RegisterInputParam(a04param);
            Params.RegisterInputParam(a05param);
            Params.RegisterInputParam(a06param);
            Params.RegisterInputParam(speedparam);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // A single list output that holds one wrapped command per axis set.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing an AXIS movement", GH_ParamAccess.list);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<double> axis1 = new List<double>();
            List<double> axis2 = new List<double>();
            List<double> axis3 = new List<double>();
            List<double> axis4 = new List<double>();
            List<double> axis5 = new List<double>();
            List<double> axis6 = new List<double>();
            List<double> exa1 = new List<double>();
            List<double> exa2 = new List<double>();
            List<double> exa3 = new List<double>();
            List<double> exa4 = new List<double>();
            List<double> speed = new List<double>();

            // Any axis input that yields no data ends the solve with no output. Speed is optional,
            // so the result of reading it is ignored and an empty list is handled below.
            if (!DA.GetDataList<double>(0, axis1)) { return; }
            if (!DA.GetDataList<double>(1, axis2)) { return; }
            if (!DA.GetDataList<double>(2, axis3)) { return; }
            if (!DA.GetDataList<double>(3, axis4)) { return; }
            if (!DA.GetDataList<double>(4, axis5)) { return; }
            if (!DA.GetDataList<double>(5, axis6)) { return; }
            DA.GetDataList<double>(6, speed);

            try
            {
                // External axes are read only when the toggle is on and the license status is
                // member; otherwise the four lists stay empty and become NaN below. Here == binds
                // before &, and & evaluates both sides.
                if (extaxenabled & PRC_LicenseCheck.CheckLicense == PRC_LicenseStatus.member)
                {
                    DA.GetDataList<double>(7, exa1);
                    DA.GetDataList<double>(8, exa2);
                    DA.GetDataList<double>(9, exa3);
                    DA.GetDataList<double>(10, exa4);
                }
            }
            catch
            {
                // If reading indices 7 to 10 throws, the four external axis parameters are
                // registered again and the solution is expired, so the component solves once more.
                if (extaxenabled & PRC_LicenseCheck.CheckLicense == PRC_LicenseStatus.member)
                {
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);
                    ExpireSolution(true);
                }
            }

            // The first axis list sets how many commands are produced, and every other list must
            // match it or be stretched to it.
            int count = axis1.Count;



            // MAKE ALL LENGTHS EQUAL
            if (!(count == axis2.Count) | !(count == axis3.Count) | !(count == axis4.Count) | !(count == axis5.Count) | !(count == axis6.Count))
            { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide the same number of axis values."); return; }

            // ERROR CHECKING
            if (speed.Count == 0)
            {
                // With no speed given, each set gets -1.
                for (int i = 0; i < count; i++)
                {
                    speed.Add(-1);
                }
            }
            else if (speed.Count == 1)  //speed is optional, if user only provides a single speed value, this is applied to all sets of axis. If user provides multiple speed values, these are assigned in order
            {
                // A single speed is copied to every set, so [50] with a count of 3 becomes [50,
                // 50, 50]. A list longer than one but shorter than count is rejected with a
                // warning. A longer list is accepted, and the command loop ignores values past
                // count.
                double speedVal = speed[0];
                speed.Clear();
                for (int i = 0; i < count; i++)
                {
                    speed.Add(speedVal);
                }
            }
            else if (speed.Count < count)
            { this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no speed value, one speed value for all planes, or one speed value per plane."); return; }

            // The four external axis lists follow the same rule. An empty list first gets one NaN,
            // which the next check copies to every set, so a count of 3 gives [NaN, NaN, NaN]. A
            // single value is copied the same way. Any other length that differs from count, such
            // as 2 values for 3 sets, stops the solve with a warning.
            if (exa1.Count != count)
            {
                if (exa1.Count == 0) exa1.Add(double.NaN);
                if (exa1.Count == 1)
                {
                    var temp = exa1[0];
                    exa1.Clear();
                    for (int i = 0; i < count; i++)
                    { exa1.Add(temp); }
                }
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                    return;
                }
            }

            // Same rule as external axis 1, applied to external axis 2.
            if (exa2.Count != count)
            {
                if (exa2.Count == 0) exa2.Add(double.NaN);
                if (exa2.Count == 1)
                {
                    var temp = exa2[0];
                    exa2.Clear();
                    for (int i = 0; i < count; i++)
                    { exa2.Add(temp); }
                }
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                    return;
                }
            }

            // Same rule as external axis 1, applied to external axis 3.
            if (exa3.Count != count)
            {
                if (exa3.Count == 0) exa3.Add(double.NaN);
                if (exa3.Count == 1)
                {
                    var temp = exa3[0];
                    exa3.Clear();
                    for (int i = 0; i < count; i++)
                    { exa3.Add(temp); }
                }
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                    return;
                }
            }

            // Same rule as external axis 1, applied to external axis 4.
            if (exa4.Count != count)
            {
                if (exa4.Count == 0) exa4.Add(double.NaN);
                if (exa4.Count == 1)
                {
                    var temp = exa4[0];
                    exa4.Clear();
                    for (int i = 0; i < count; i++)
                    { exa4.Add(temp); }
                }
                else
                {
                    this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide either no external axis value, one external axis value for all planes, or one external axis value per plane.");
                    return;
                }
            }

            // Message is set from the field here, so an interpolation restored by Read appears on
            // the label after the next solve that passes validation.
            Message = interpolation;

            List<LorriLor.PRC_IOClasses.GH_PRC_CommandData> ghcommands = new List<PRC_IOClasses.GH_PRC_CommandData>();
            for (int i = 0; i < count; i++)
            {
                // Each index i combines the six axes, four external values, speed and the current
                // interpolation string into one AXIS command, wrapped for Grasshopper output.
                // Convert.ToInt32 rounds to the nearest integer, so 42.6 becomes 43, while -1
                // stays -1.
                ghcommands.Add(new PRC_IOClasses.GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_AXISMove(
                    axis1[i],
                    axis2[i],
                    axis3[i],
                    axis4[i],
                    axis5[i],
                    axis6[i],
                    exa1[i],
                    exa2[i],
                    exa3[i],
                    exa4[i],
                    Convert.ToInt32(speed[i]),
                    this.interpolation)));
            }


            DA.SetDataList(0, ghcommands);
        }

        // ======================================
        // 04 | PROPERTIES + GUID
        // ======================================

        #region (properties + guid)

        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps the component off the toolbar, while documents that already
            // contain it still load it.
            get { return GH_Exposure.hidden; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources._6amovcmd;
            }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // This GUID identifies the component in saved documents; changing it would stop
                // existing definitions from finding it.
                return new Guid("{d3d7b1dd-90f2-4999-8297-59602c3d48b3}");
            }
        }

        #endregion




        // ==================================================
        // 08 | COMPONENT OBJECT DATA
        // ==================================================


        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // These three keys must match the ones Read asks for.
            writer.SetBoolean("extaxenabled", this.extaxenabled);
            writer.SetString("interpolation", this.interpolation);
            writer.SetBoolean("impedancemode", this.impedancemode);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try { this.extaxenabled = reader.GetBoolean("extaxenabled"); }
            catch { this.extaxenabled = false; }
            // The flag is set back to false and the toggle is called, which registers E01 to E04
            // and sets the flag to true again; without the flip the toggle would try to remove
            // inputs instead. This runs before base.Read, so the input list already has eleven
            // entries.
            if (this.extaxenabled) { this.extaxenabled = !this.extaxenabled; Menu_ShowExtAxClicked(this, EventArgs.Empty); }

            // If the interpolation entry cannot be read, it falls back to C_DIS, a value that
            // neither menu item sets.
            try { this.interpolation = reader.GetString("interpolation"); }
            catch { this.interpolation = "C_DIS"; }

            try { this.impedancemode = reader.GetBoolean("impedancemode"); }
            catch { this.impedancemode = false; }
            return base.Read(reader);
        }
    }
}
