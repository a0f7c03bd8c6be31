/*
 * Grasshopper component that builds a KUKA|prc spline movement command from a list of planes,
 * per-point speeds, optional external axis values and an interpolation mode. Menu handlers change
 * two state fields, whether the four axis inputs are shown and the interpolation string, then
 * refresh the parameters and expire the solution so SolveInstance reruns. SolveInstance validates
 * planes and speeds, converts the planes and passes everything to
 * JallaRia.PRC_Commands.PRC_SPLMoveLEGACY, while Write and Read persist both fields.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Parameters;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using IGH_Param = Grasshopper.Kernel.IGH_Param;
using GH_RuntimeMessageLevel = Grasshopper.Kernel.GH_RuntimeMessageLevel;
namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// The variable-parameter interface lets the input list change at runtime, but the four
    /// Can/Destroy/Create members refuse every user insert or remove, leaving the menu toggle as
    /// the only way to add or drop inputs.
    /// </summary>
    public class PRC_SPLMoveLEGACY3 : GH_Component, IGH_VariableParameterComponent
    {
        public PRC_SPLMoveLEGACY3()
            : base("SPLine Movement - KUKA|prc", "SPL MOVE",
                    "Robot path interpolated as a spline through a list of planes. The robot will move along the smooth spline.",
                    "KUKA|prc", "01 | Core")
        {
            plnparam.Name = "Path as List of Planes";
            plnparam.NickName = "PLN";
            plnparam.Description = "A list of planes through which the robot will interpolate a smooth path."; 
            plnparam.Optional = false;
            plnparam.MutableNickName = false;
            plnparam.Access = GH_ParamAccess.list;
            speedparam.Name = "Speed";
            speedparam.NickName = "VEL";
            speedparam.Description = "Robot speed defined in m/sec";
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            speedparam.Access = GH_ParamAccess.list;
            e01param.Name = "External Axis 1";
            e01param.NickName = "E01";
            e01param.Description = "Value of external axis 1";
            e01param.Optional = true;
            e01param.MutableNickName = false;
            e01param.Access = GH_ParamAccess.item;
            e02param.Name = "External Axis 2";
            e02param.NickName = "E02";
            e02param.Description = "Value of external axis 2";
            e02param.Optional = true;
            e02param.MutableNickName = false;
            e02param.Access = GH_ParamAccess.item;
            e03param.Name = "External Axis 3";
            e03param.NickName = "E03";
            e03param.Description = "Value of external axis 3";
            e03param.Optional = true;
            e03param.MutableNickName = false;
            e03param.Access = GH_ParamAccess.item;
            e04param.Name = "External Axis 4";
            e04param.NickName = "E04";
            e04param.Description = "Value of external axis 4";
            e04param.Optional = true;
            e04param.MutableNickName = false;
            e04param.Access = GH_ParamAccess.item;
        }
        /// <summary>
        /// The parameter objects are created once and kept in fields so the same instances can be
        /// registered, unregistered and registered again by the external axis toggle.
        /// </summary>
        private Param_Plane plnparam = new Param_Plane();
        private Param_Number speedparam = new Param_Number();
        private Param_Number e01param = new Param_Number();
        private Param_Number e02param = new Param_Number();
        private Param_Number e03param = new Param_Number();
        private Param_Number e04param = new Param_Number();
        /// <summary>
        /// True while the four external axis inputs sit at input indices 2 to 5; SolveInstance
        /// reads those indices only when this is set.
        /// </summary>
        private bool extaxenabled = false;
        /// <summary>
        /// Mode passed to the command and shown as the component message: C_DIS, C_ORI, or the
        /// empty string that the No Interpolation menu item sets.
        /// </summary>
        private string interpolation = "C_DIS";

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
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The external axis toggle is offered only when PRC_GH_MemberCheck returns true, while
            // the interpolation submenu is always added.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck()) { Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Properties.Resources.kr150rail, true, false); }            
            var interpolationmenu = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(interpolationmenu.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(interpolationmenu.DropDown, "C_DIS: Interpolation by Distance", Menu_ToggleCDISClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(interpolationmenu.DropDown, "C_ORI: Interpolation by Orientation", Menu_ToggleCORIClicked, Properties.Resources.linmovcmd);
        }
        public void Menu_ShowExtAxClicked(Object sender, EventArgs e)
        {
            // Showing appends the four axis inputs after plane and speed. Hiding removes index 2
            // four times, since each removal shifts the next input down into that slot. If the
            // flag is set but only two inputs exist, nothing is removed and the flag stays true.
            if (!extaxenabled)
            {
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);
                Params.RegisterInputParam(e04param);
                extaxenabled = true;
            } else if (Params.Input.Count > 2)
            {
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                extaxenabled = false;
            }
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleCDISClicked(Object sender, EventArgs e)
        {
            interpolation = "C_DIS";
            Message = "C_DIS";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleCORIClicked(Object sender, EventArgs e)
        {
            interpolation = "C_ORI";
            Message = "C_ORI";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleNoIntClicked(Object sender, EventArgs e)
        {
            interpolation = "";
            Message = "";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void VariableParameterMaintenance()
        {
        }
        /// <summary>
        /// Only plane (index 0) and speed (index 1) are registered here; the axis inputs are added
        /// later by the toggle or by Read.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();

            Params.RegisterInputParam(plnparam);
            Params.RegisterInputParam(speedparam);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(),
                "KUKA|prc Command", "COMMAND", "KUKA|prc command containing a SPL movement", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            var points = new List<Plane>();
            var speed = new List<double>();
            double extaxis1 = Double.NaN;
            double extaxis2 = Double.NaN;
            double extaxis3 = Double.NaN;
            double extaxis4 = Double.NaN;
            // Without any planes the solve stops with no output; the speed list is optional and
            // may stay empty.
            if (!DA.GetDataList(0, points)) return;
            DA.GetDataList(1, speed);

            // The axis values stay NaN unless the inputs are shown and the member check passes. If
            // reading them throws, the four axis parameters are registered again and a new
            // solution is requested.
            try
            {
                if (extaxenabled & PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                {
                    DA.GetData(2, ref extaxis1);
                    DA.GetData(3, ref extaxis2);
                    DA.GetData(4, ref extaxis3);
                    DA.GetData(5, ref extaxis4);
                }
            }
            catch
            {
                if (extaxenabled & PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                {
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);
                    ExpireSolution(true);
                }
            }

            var count = points.Count;
            for (int i = 0; i < count; i++)
            {
                Plane plane = points[i];
                // Every plane is checked before anything else, so one invalid plane at any index
                // aborts with an error naming that index.
                if (!plane.IsValid)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane found at index " + i.ToString() + ", check your input data!"); 
                    return;
                }
            }

            if (count <= 1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,  "SPL needs at least two positions.");
                return;
            }

            // When the speed count differs from the plane count, the list is rebuilt with one
            // value per plane, using the first given speed or -1.0 if none was given. For example,
            // 4 planes with speeds [0.5, 0.8] become [0.5, 0.5, 0.5, 0.5], and 4 planes with no
            // speeds become four -1.0 entries.
            if (speed != null && speed.Count != count)
            {
                var defaultSpeed = -1.0;
                if (speed.Count > 0)
                    defaultSpeed = speed[0]; 
                speed.Clear();
                for (int i = 0; i < count; i++)
                    speed.Add(defaultSpeed); 
            }

            for (int i = 0; i < count; i++)
            {
                // Zero and anything below -1 are rejected, so -1 itself passes and reaches the
                // command unchanged.
                if (speed[i] == 0 | speed[i] < -1)
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Speed cannot be zero.");
                    return;
                }     
            }

            // Setting the message here keeps the label in step with the interpolation field after
            // a file is read, not only after a menu click.
            Message = interpolation;

            // GEOMETRY
            var plane_kukaprc = new List<LorvaLin.Geometry.Plane>();
            foreach (Plane pl in points)
            {
                plane_kukaprc.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(pl));
            }
            var command = new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_SPLMoveLEGACY(plane_kukaprc, speed, extaxis1, extaxis2, extaxis3, extaxis4, interpolation));
            // The component's instance GUID is stored under "ghguid" in the command's additional
            // data, tying the command to the component that made it.
            command.Value.additionaldata.Add("ghguid", InstanceGuid.ToString());
            DA.SetData(0, command);
        }

        protected override System.Drawing.Bitmap Icon {
            get
            {
                return Properties.Resources.splinecmd;
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                return new Guid("{b84991fc-825f-4417-9a4c-10cf7bcf4553}");
            }
        }

        #region Writing and reading
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetBoolean("extaxenabled", extaxenabled);
            writer.SetString("interpolation", interpolation);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // If the key cannot be read, the axis inputs are treated as hidden.
            try
            {
                extaxenabled = reader.GetBoolean("extaxenabled");
            }
            catch
            {
                extaxenabled = false;
            }
            // The flag is cleared before calling the toggle handler, because the handler adds the
            // four inputs only when the flag is false and then sets it back to true.
            if (extaxenabled)
            {
                extaxenabled = !extaxenabled;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }
            try
            {
                interpolation = reader.GetString("interpolation");
            }
            catch
            {
                // If the interpolation key cannot be read, the mode falls back to C_DIS, matching
                // the field's initial value.
                interpolation = "C_DIS";
            }        
            return base.Read(reader);
        }
        #endregion
        #region Register exposure
        /// <summary>
        /// Hidden exposure keeps this component off the toolbar while saved definitions that use it
        /// still open.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        #endregion
    }
}
