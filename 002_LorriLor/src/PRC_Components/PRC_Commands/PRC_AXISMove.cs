/*
 * Builds one robot AXIS movement command from six axis angles, an optional speed and, when
 * switched on, four external axis values. The constructor sets up the parameter objects that are
 * held in fields. RegisterInputParams adds the six axes and speed as inputs 0–6. The context menu
 * can append the external axes as inputs 7–10 and chooses the interpolation string, which is also
 * shown as the component message. SolveInstance reads the inputs, turns away a speed of 0 or below
 * -1, and hands the values to JallaRia.PRC_Commands.PRC_AXISMove. Write and Read save and restore
 * the external-axis flag and the interpolation, and Read rebuilds the external inputs through the
 * same menu toggle.
 */
using System;
using LorvaLin.PRC_Classes;
using LorriLor.PRC_GH_Methods;
using JallaRia;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorriLor.PRC_IOClasses;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using LorvaLin.PRC_Static;
using System.Windows.Forms;
using Grasshopper.Kernel.Types;

namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// Implements IGH_VariableParameterComponent, but its insert and remove callbacks refuse every
    /// request, so inputs change only through the external-axis menu toggle.
    /// </summary>
    public class PRC_AXISMove : GH_Component, IGH_VariableParameterComponent
    {
                                                   
        #region constructor

        /// <summary>
        /// Field initialisers run before this body, so every parameter object already exists here.
        /// The axis defaults (0, -90, 90, 0, 0, 0) are persistent data, so the component solves
        /// without any wires connected.
        /// </summary>
        public PRC_AXISMove() : base("AXIS Movement - KUKA|prc", "AXIS MOVE", "Robot movement defined through axis values. The robot will move to the given axis position in the most efficient manner.", "KUKA|prc", "01 | Core")
        {
            a01param.Name = string.Format("Axis 1");
            a01param.NickName = string.Format("A01");
            a01param.Description = string.Format("Axis 1 value in degrees");
            a01param.Optional = false;
            a01param.MutableNickName = false;
            a01param.Access = GH_ParamAccess.item;
            a01param.SetPersistentData(0d);

            a02param.Name = string.Format("Axis 2");
            a02param.NickName = string.Format("A02");
            a02param.Description = string.Format("Axis 2 value in degrees");
            a02param.Optional = false;
            a02param.MutableNickName = false;
            a02param.Access = GH_ParamAccess.item;
            a02param.SetPersistentData(-90d);

            a03param.Name = string.Format("Axis 3");
            a03param.NickName = string.Format("A03");
            a03param.Description = string.Format("Axis 3 value in degrees");
            a03param.Optional = false;
            a03param.MutableNickName = false;
            a03param.Access = GH_ParamAccess.item;
            a03param.SetPersistentData(90d);

            a04param.Name = string.Format("Axis 4");
            a04param.NickName = string.Format("A04");
            a04param.Description = string.Format("Axis 4 value in degrees");
            a04param.Optional = false;
            a04param.MutableNickName = false;
            a04param.Access = GH_ParamAccess.item;
            a04param.SetPersistentData(0d);

            a05param.Name = string.Format("Axis 5");
            a05param.NickName = string.Format("A05");
            a05param.Description = string.Format("Axis 5 value in degrees");
            a05param.Optional = false;
            a05param.MutableNickName = false;
            a05param.Access = GH_ParamAccess.item;
            a05param.SetPersistentData(0d);

            a06param.Name = string.Format("Axis 6");
            a06param.NickName = string.Format("A06");
            a06param.Description = string.Format("Axis 6 value in degrees");
            a06param.Optional = false;
            a06param.MutableNickName = false;
            a06param.Access = GH_ParamAccess.item;
            a06param.SetPersistentData(0d);

            // External axes are optional and get no persistent data, so an unconnected one leaves
            // its variable at NaN in SolveInstance.
            e01param.Name = string.Format("External Axis 1");
            e01param.NickName = string.Format("E01");
            e01param.Description = string.Format("Value of external axis 1");
            e01param.Optional = true;
            e01param.MutableNickName = false;
            e01param.Access = GH_ParamAccess.item;

            e02param.Name = string.Format("External Axis 2");
            e02param.NickName = string.Format("E02");
            e02param.Description = string.Format("Value of external axis 2");
            e02param.Optional = true;
            e02param.MutableNickName = false;
            e02param.Access = GH_ParamAccess.item;

            e03param.Name = string.Format("External Axis 3");
            e03param.NickName = string.Format("E03");
            e03param.Description = string.Format("Value of external axis 3");
            e03param.Optional = true;
            e03param.MutableNickName = false;
            e03param.Access = GH_ParamAccess.item;

            e04param.Name = string.Format("External Axis 4");
            e04param.NickName = string.Format("E04");
            e04param.Description = string.Format("Value of external axis 4");
            e04param.Optional = true;
            e04param.MutableNickName = false;
            e04param.Access = GH_ParamAccess.item;

            // Speed has no default; when it is not supplied, SolveInstance keeps its -1
            // placeholder.
            speedparam.Name = string.Format("Speed");
            speedparam.NickName = string.Format("VEL");
            speedparam.Description = string.Format("Robot speed defined in percent");
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            speedparam.Access = GH_ParamAccess.item;
        }

        #endregion
        #region flags

        /// <summary>
        /// Must match what is registered in Params.Input, because SolveInstance reads inputs 7–10
        /// only while this is true.
        /// </summary>
        private bool extaxenabled;
        /// <summary>
        /// "C_PTP" by default, "" after choosing "No Interpolation"; passed to the command and
        /// shown as Message.
        /// </summary>
        private string interpolation = "C_PTP";

        #endregion
        #region params

        private Param_Number a01param = new Param_Number();
        private Param_Number a02param = new Param_Number();
        private Param_Number a03param = new Param_Number();
        private Param_Number a04param = new Param_Number();
        private Param_Number a05param = new Param_Number();
        private Param_Number a06param = new Param_Number();
        private Param_Number e01param = new Param_Number();
        private Param_Number e02param = new Param_Number();
        private Param_Number e03param = new Param_Number();
        private Param_Number e04param = new Param_Number();
        private Param_Integer speedparam = new Param_Integer();

        #endregion
        #region variable params

        /// <summary>
        /// Returning false here, and from the two methods below, keeps the zoomable UI from
        /// offering add or remove buttons.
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

        /// <summary>
        /// Never called for creation, since CanInsertParameter always refuses.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return null;
        }

        /// <summary>
        /// The external-axis toggle appears only when PRC_GH_MemberCheck returns true; the
        /// interpolation submenu is always added.
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // external axes
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Properties.Resources.kr150rail, true, false);
            }
            // movement
            var movementMenu = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(
                movementMenu.DropDown,
                "No Interpolation",
                Menu_ToggleNoIntClicked,
                Properties.Resources.linmovcmd
            );
         
            Menu_AppendItem(movementMenu.DropDown, "C_PTP: PTP interpolation", Menu_ToggleCPTPClicked, Properties.Resources.linmovcmd);
        }

        // define context menu clicks
        public void Menu_ShowExtAxClicked(Object sender, EventArgs e)
        {
            // update ports depending on the current state
            if (extaxenabled)
            {
                // With the external axes on, the inputs are 0–5 axes, 6 speed and 7–10 external
                // axes. Removing index 7 four times takes out all four, because each removal
                // shifts the later inputs down by one.
                if (this.Params.Input.Count > 6)
                {
                    this.Params.UnregisterInputParameter(this.Params.Input[7]);
                    this.Params.UnregisterInputParameter(this.Params.Input[7]);
                    this.Params.UnregisterInputParameter(this.Params.Input[7]);
                    this.Params.UnregisterInputParameter(this.Params.Input[7]);
                    extaxenabled = false;
                }
            }
            else
            {
                // Registered after speed so they land on indices 7–10, the indices SolveInstance
                // reads.
                this.Params.RegisterInputParam(e01param);
                this.Params.RegisterInputParam(e02param);
                this.Params.RegisterInputParam(e03param);
                this.Params.RegisterInputParam(e04param);
                extaxenabled = true;
            }
            // Tells the canvas the layout changed, then forces a recompute with the new inputs.
            this.Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Message is set at once for immediate feedback; SolveInstance sets it again from the
        /// field on every solve.
        /// </summary>
        public void Menu_ToggleCPTPClicked(Object sender, EventArgs e)
        {
            // set message
            interpolation = "C_PTP";
            this.Message = "C_PTP";

            // expire solution
            this.Params.OnParametersChanged();
            ExpireSolution(true);
        }

        public void Menu_ToggleNoIntClicked(Object sender, EventArgs e)
        {
            // set message
            interpolation = "";
            this.Message = "";

            // expire solution
            this.Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Left empty; RegisterInputParams still calls it.
        /// </summary>
        public void VariableParameterMaintenance()
        {
        }

        #endregion
        #region I/O

        /// <summary>
        /// Registers the field instances directly through this.Params rather than through pManager,
        /// so the objects configured in the constructor are the live inputs. The order fixes
        /// indices 0–6.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();
            this.Params.RegisterInputParam(a01param);
            this.Params.RegisterInputParam(a02param);
            this.Params.RegisterInputParam(a03param);
            this.Params.RegisterInputParam(a04param);
            this.Params.RegisterInputParam(a05param);
            this.Params.RegisterInputParam(a06param);
            this.Params.RegisterInputParam(speedparam);
        }
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            // Declared with list access, although SolveInstance sets a single item.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing an AXIS movement", GH_ParamAccess.list);
        }
        #endregion
        #region solve instance

        /// <summary>
        /// Produces nothing if any of the six axes is missing or the speed check fails; otherwise
        /// it emits one command tagged with this component's guid.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PRC_CommandData newCommand = new GH_PRC_CommandData();
            // declare variables
            double a1 = Double.NaN;
            double a2 = Double.NaN;
            double a3 = Double.NaN;
            double a4 = Double.NaN;
            double a5 = Double.NaN;
            double a6 = Double.NaN;
            double e1 = Double.NaN;
            double e2 = Double.NaN;
            double e3 = Double.NaN;
            double e4 = Double.NaN;
            int speed = -1;
            // collect data
            if (!DA.GetData(0, ref a1)) return;
            if (!DA.GetData(1, ref a2)) return;
            if (!DA.GetData(2, ref a3)) return;
            if (!DA.GetData(3, ref a4)) return;
            if (!DA.GetData(4, ref a5)) return;
            if (!DA.GetData(5, ref a6)) return;
            DA.GetData(6, ref speed);

            // get external axes
            try
            {
                // Uses non-short-circuit &, so PRC_GH_MemberCheck runs even when the flag is
                // false. The do/while(false) body runs exactly once.
                if (extaxenabled & PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                {
                    do
                    {
                        DA.GetData(7, ref e1);
                        DA.GetData(8, ref e2);
                        DA.GetData(9, ref e3);
                        DA.GetData(10, ref e4);
                    }
                    while (false);
                }
            }
            catch
            {
                // display it anyway:
                if (extaxenabled & PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                {
                    // If reading inputs 7–10 throws while the flag is set, the four inputs are
                    // registered again and the solution is expired, so the next solve can find
                    // them.
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);
                    ExpireSolution(true);
                }

            }

            // Refreshed on every solve, so an interpolation restored by Read is displayed without
            // a menu click.
            this.Message = interpolation;
            LorvaLin.PRC_Static.GenerateHash.Next(32767);
            // throw a warning and return if Speed is 0
            if (speed == 0 || speed < -1)
            {
                // Example: a speed of 0 or -5 gives this warning and no output; -1 (unset) and any
                // positive value pass through.
                do
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Speed cannot be zero.");
                    return;
                }
                while (false);
            }

            // NaN external axes and a -1 speed go to the library as they are; the result is
            // wrapped in the Grasshopper goo type for output.
            newCommand = new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_AXISMove(a1, a2, a3, a4, a5, a6, e1, e2, e3, e4, speed, interpolation));
            // The instance guid is stored under "ghguid" so the command can be traced back to the
            // component that made it.
            newCommand.Value.additionaldata.Add("ghguid", InstanceGuid.ToString());

            // set the data to the output
            DA.SetData(0, newCommand);
        }
        #endregion


        protected override Bitmap Icon => Properties.Resources._6amovcmd;

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        /// <summary>
        /// Grasshopper identifies saved components by this guid; changing it stops existing
        /// documents from loading this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{2e389289-4ccb-4f4a-9ee3-71dc7f62ee25}");



        /// <summary>
        /// Saves the flag and interpolation alongside the base component data.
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
                // Files without this key throw here, and the flag then falls back to false.
                extaxenabled = reader.GetBoolean("extaxenabled");
            }
            catch
            {
                extaxenabled = false;
            }
            // bugfix for extaxenabled problems
            if (extaxenabled)
            {
                // The flag is cleared first so that the toggle takes its "register" branch, adding
                // inputs 7–10 and setting the flag back to true. Calling the toggle while the flag
                // is still true would remove inputs instead.
                extaxenabled = !extaxenabled;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }
            try
            {
                interpolation = reader.GetString("interpolation");
            }
            catch
            {
                // A missing key falls back to "C_DIS", which is not one of the two values the menu
                // offers.
                interpolation = "C_DIS";
            }
            

            // Runs after the external inputs are registered, so the base read sees them as part of
            // the parameter list.
            return base.Read(reader);
        }
    }
}
