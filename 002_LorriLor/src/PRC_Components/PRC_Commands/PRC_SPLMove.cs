/*
 * Builds a spline movement command in Grasshopper from a list of planes, per-plane speeds,
 * optional external axis values and an interpolation mode. SolveInstance reads the inputs, checks
 * plane validity, plane count and speed, converts each Rhino plane, and passes everything to
 * JallaRia.PRC_Commands.PRC_SPLMove. It then tags the resulting command with this component's
 * instance GUID. The context menu toggles four external axis inputs and sets the interpolation
 * mode; SolveInstance reads both settings from fields, and Write and Read persist them. Read has
 * to replay the axis toggle, because the saved axis inputs are not registered at construction.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using LorriLor.Properties;
using LorriLor.PRC_IOClasses;
using JallaRia;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// Calculates a movement command for a LANDALIA|prc command that can then be translated.
    /// </summary>
    public class PRC_SPLMove : GH_Component, IGH_VariableParameterComponent
    {
        #region General Settings

        /// <summary>
        /// Initializes a new instance of the PRC_SPLMove class.
        /// </summary>
        public PRC_SPLMove() : base("SPLine Movement - LANDALIA|prc", "SPL MOVE",
            "Robot path interpolated as a spline through a list of planes. The robot will move along the smooth spline.",
            "LANDALIA|prc", "01 | Core")
        {
            //---Input Params
            plnparam.Name = "Path as List of Planes";
            plnparam.NickName = "PLN";
            plnparam.Description = "A list of planes through which the robot will interpolate a smooth path.";
            plnparam.Optional = false;
            plnparam.MutableNickName = false;
            plnparam.Access = GH_ParamAccess.list;

            // Speed is optional. SolveInstance broadcasts a single value or a mismatched list to
            // one speed per plane, so this input needs no entry for each plane.
            speedparam.Name = "Speed";
            speedparam.NickName = "VEL";
            speedparam.Description = "Robot speed defined in m/sec";
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            speedparam.Access = GH_ParamAccess.list;

            // The four external axis parameters are configured here but not registered. Only
            // Menu_ShowExtAxClicked adds them, as inputs 2 to 5, in this order.
            e01param.Name = "External Axis 1";
            e01param.NickName = "E01";
            e01param.Description = "Value of external axis 1";
            e01param.Optional = true;
            e01param.MutableNickName = false;
            e01param.Access = GH_ParamAccess.list;

            e02param.Name = "External Axis 2";
            e02param.NickName = "E02";
            e02param.Description = "Value of external axis 2";
            e02param.Optional = true;
            e02param.MutableNickName = false;
            e02param.Access = GH_ParamAccess.list;

            e03param.Name = "External Axis 3";
            e03param.NickName = "E03";
            e03param.Description = "Value of external axis 3";
            e03param.Optional = true;
            e03param.MutableNickName = false;
            e03param.Access = GH_ParamAccess.list;

            e04param.Name = "External Axis 4";
            e04param.NickName = "E04";
            e04param.Description = "Value of external axis 4";
            e04param.Optional = true;
            e04param.MutableNickName = false;
            e04param.Access = GH_ParamAccess.list;
        }

        /// <summary>
        /// Set only by Menu_ShowExtAxClicked and Read. SolveInstance reads inputs 2 to 5 only while
        /// this is true.
        /// </summary>
        bool extaxenabled = false;

        /// <summary>
        /// These instances are kept as fields so the menu toggle can register and unregister the
        /// same objects repeatedly, keeping their names and settings.
        /// </summary>
        Param_Plane plnparam = new Param_Plane();
        Param_Number speedparam = new Param_Number();
        Param_Number e01param = new Param_Number();
        Param_Number e02param = new Param_Number();
        Param_Number e03param = new Param_Number();
        Param_Number e04param = new Param_Number();

        /// <summary>
        /// Gets whether a new input can be inserted in the component
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Always false, so users cannot add or remove inputs from the zoomable UI; the input
            // layout changes only through the menu toggle.
            return false;
        }

        /// <summary>
        /// Gets whether an existing input can be removed from the component
        /// </summary>
        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            return false;
        }

        /// <summary>
        /// Not yet used
        /// </summary>
        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            return false;
        }

        /// <summary>
        /// Not yet used
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return null;
        }
        #endregion

        #region Menus

        /// <summary>
        /// Adds the external axis toggle and the interpolation menu to the component.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The axis toggle appears only when PRC_GH_MemberCheck returns true. SolveInstance
            // applies the same check again, so axis inputs left over from a saved file are ignored
            // when the check fails.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Resources.kr150rail);

            // Each submenu item sets the interpolation field, which is shown as the component
            // message and passed unchanged to the command.
            ToolStripMenuItem containingmenu = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(containingmenu.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Resources.linmovcmd);
            Menu_AppendItem(containingmenu.DropDown, "C_DIS: Interpolation by Distance", Menu_ToggleCDISClicked, Resources.linmovcmd);
            Menu_AppendItem(containingmenu.DropDown, "C_ORI: Interpolation by Orientation", Menu_ToggleCORIClicked, Resources.linmovcmd);
        }

        /// <summary>
        /// Toggles enabling the external axis inputs.
        /// </summary>
        public void Menu_ShowExtAxClicked(object sender, EventArgs e)
        {
            // When the flag is false, the four axis inputs are appended after PLN and VEL.
            if (extaxenabled == false)
            {
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);
                Params.RegisterInputParam(e04param);
                extaxenabled = true;
            }
            else if (Params.Input.Count > 2)
            {
                // Each removal shifts the following inputs down by one, so removing index 2 four
                // times takes out E01, E02, E03 and E04 in turn. The Count guard skips the removal
                // when no axis inputs are present.
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                extaxenabled = false;
            }
            // The parameter change notification is raised and the solution expired, so the canvas
            // redraws the new inputs and the command is recomputed.
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Holds one of "C_DIS" (default), "C_ORI" or "" for no interpolation. Read falls back to
        /// "C_DIS" when the saved value is missing.
        /// </summary>
        string interpolation = "C_DIS";
        /// <summary>
        /// Toggles C_DIS interpolation
        /// </summary>
        public void Menu_ToggleCDISClicked(object sender, EventArgs e)
        {
            interpolation = "C_DIS";
            Message = interpolation;
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Toggles C_ORI interpolation
        /// </summary>
        public void Menu_ToggleCORIClicked(object sender, EventArgs e)
        {
            interpolation = "C_ORI";
            Message = interpolation;
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Turns interpolation off
        /// </summary>
        public void Menu_ToggleNoIntClicked(object sender, EventArgs e)
        {
            // An empty string marks no interpolation and also clears the component message.
            interpolation = "";
            Message = interpolation;
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Maintains the component when it's updated.
        /// </summary>
        public void VariableParameterMaintenance()
        {

        }
        #endregion

        #region General Funcionality

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();

            // Registration goes through Params with the field instances rather than through
            // pManager, so PLN is input 0 and VEL input 1, matching the indices SolveInstance
            // uses.
            Params.RegisterInputParam(plnparam);
            Params.RegisterInputParam(speedparam);

        }
        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "LANDALIA|prc Command", "COMMAND", "LANDALIA|prc command containing a SPL movement", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Rhino.Geometry.Plane> pln = new List<Rhino.Geometry.Plane>();

            List<double> speed = new List<double>();
            List<double> e01 = new List<double>();
            List<double> e02 = new List<double>();
            List<double> e03 = new List<double>();
            List<double> e04 = new List<double>();

            // Planes are the only required input; without them the solve stops and no command is
            // output.
            if (DA.GetDataList(0, pln) == false) { return; }
            DA.GetDataList(1, speed);
            try
            {
                if (extaxenabled == true && PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
                {
                    // Axis lists stay empty unless the inputs are enabled, and empty lists are
                    // passed on as they are.
                    DA.GetDataList(2, e01);
                    DA.GetDataList(3, e02);
                    DA.GetDataList(4, e03);
                    DA.GetDataList(5, e04);
                }
            }
            catch
            {
                if (extaxenabled == true && PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
                {
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);
                    ExpireSolution(true);
                }
            }

            int planecount = pln.Count;
            // The first invalid plane stops the solve with an error naming its index. This check
            // runs before the count check, so a single invalid plane produces this error rather
            // than the count warning.
            for (int i = 0; i < planecount; i++)
            {
                Rhino.Geometry.Plane y = pln[i];
                if (!y.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane found at index " + i + ", check your input data!"); return; }
            }

            if (planecount < 2) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "SPL needs at least two positions."); return; }

            // -1 is the value used when no speed is supplied.
            double tempspeed = -1;

            // When the speed count differs from the plane count, the list is rebuilt as one value
            // per plane: the first given speed, or -1 if none was given. For example, 4 planes
            // with speeds [0.2, 0.5] become [0.2, 0.2, 0.2, 0.2], and 4 planes with no speed
            // become [-1, -1, -1, -1]. A list that already matches is kept unchanged.
            if (speed != null && speed.Count != planecount)
            {
                if (speed.Count > 0)
                {
                    tempspeed = speed[0];
                    speed.Clear();
                }
                for (int i = 0; i < planecount; i++)
                {
                    speed.Add(tempspeed);
                }
            }

            for (int i = 0; i < planecount; i++)
            {
                // Zero and values below -1 are rejected with an error, while -1 itself passes. The
                // non-short-circuit | evaluates both comparisons, which gives the same result
                // here.
                if (speed[i] == 0 | speed[i] < -1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Speed cannot be zero."); return; }
            }

            // The message is refreshed on every solve, so it also shows the mode restored by Read.
            Message = interpolation;

            List<LorvaLin.Geometry.Plane> convertedpln = new List<LorvaLin.Geometry.Plane>();
            foreach (Rhino.Geometry.Plane rhplane in pln)
            {
                // Planes are converted one by one in input order, so the order of the path points
                // is kept.
                convertedpln.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(rhplane));
            }

            GH_PRC_CommandData commanddata = new GH_PRC_CommandData(
                JallaRia.PRC_Commands.PRC_SPLMove(
                    convertedpln, speed, e01, e02, e03, e04, interpolation)
                    );

            // The key "ghguid" stores this component's InstanceGuid as a string in the command's
            // additional data.
            commanddata.Value.additionaldata.Add("ghguid", this.InstanceGuid.ToString());
            DA.SetData(0, commanddata);
        }

        /// <summary>
        /// Places the component in the secondary section of its panel.
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }

        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.splinecmd;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{b2fb622d-6875-44d2-a4c0-c0985ceaf355}"); }
        }

        #endregion

        #region Save and Open

        /// <summary>
        /// This saves the properties of the component when the file was saved.
        /// </summary>
        /// <param name="writer"></param>
        /// <returns></returns>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // These two keys must match the names Read looks up; base.Write saves the rest of the
            // component state.
            writer.SetBoolean("extaxenabled", extaxenabled);
            writer.SetString("interpolation", interpolation);
            return base.Write(writer);
        }
        /// <summary>
        /// This opens the component when the file is loaded.
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Files without the key fall back to false through the catch.
            try { extaxenabled = reader.GetBoolean("extaxenabled"); }
            catch { extaxenabled = false; }
            if (extaxenabled == true)
            {
                // The flag is reset first because Menu_ShowExtAxClicked flips it. If it were left
                // true, the call would take the removal branch and fail to register the axis
                // inputs.
                extaxenabled = false;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }
            // A missing or unreadable key restores the default "C_DIS" mode.
            try { interpolation = reader.GetString("interpolation"); }
            catch { interpolation = "C_DIS"; }
            return base.Read(reader);
        }
        #endregion
    }
}
