/*
 * Grasshopper component that turns a list of Rhino planes, an optional speed and, when enabled,
 * four external axis values into a single spline movement command on its one output. The plane and
 * speed inputs are registered at creation. The four external axis parameters are built once in the
 * constructor, and the context menu toggle adds them to or removes them from the inputs, with
 * extaxenabled tracking which state is current. The interpolation mode picked from the menu is
 * kept as a string, shown as the component message and passed into the command. Write saves the
 * toggle state and the mode, and Read restores them, replaying the toggle so a reopened file gets
 * its extra inputs back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using LorriLor.PRC_GH_Methods;
using LorriLor.PRC_IOClasses;
using JallaRia;
using Rhino.Geometry;
using LorriLor.Properties;
using Grasshopper.Kernel.Parameters;
using LorvaLin.PRC_Classes;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class PRC_SPLMoveLEGACY2 : GH_Component, IGH_VariableParameterComponent
    {
        #region PRC Component Mode
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        #endregion



        /// <summary>
        /// True while the four external axis inputs are registered; SolveInstance reads inputs 2 to
        /// 5 only when it is set, and Read and Write persist it.
        /// </summary>
        bool extaxenabled;

        //interplation mode
        string interpolation = "C_DIS";

        //parameters
        Param_Plane plnparam = new Param_Plane();
        /// <summary>
        /// Parameter objects are kept as fields so the toggle can register and unregister the same
        /// instances repeatedly without rebuilding their settings.
        /// </summary>
        Param_Number speedparam = new Param_Number();
        Param_Number e01param = new Param_Number();
        Param_Number e02param = new Param_Number();
        Param_Number e03param = new Param_Number();
        Param_Number e04param = new Param_Number();

        //constructor
        public  PRC_SPLMoveLEGACY2() : base("SPLine Movement - KUKA|prc", "SPL MOVE", "Robot path interpolated as a spline through a list of planes. The robot will move along the smooth spline.", "KUKA|prc", "01 | Core")
        {
            //parameters
            plnparam.Name = "Path as List of Planes";
            plnparam.NickName = "PLN";
            plnparam.Description = "A list of planes through which the robot will interpolate a smooth path.";
            plnparam.Optional = false;
            plnparam.MutableNickName = false;
            // List access lets SolveInstance fetch every plane in one GetDataList call.
            plnparam.Access = GH_ParamAccess.list;

            speedparam.Name = "Speed";
            speedparam.NickName = "VEL";
            speedparam.Description = "Robot speed defined in m/sec";
            // Optional, so an empty speed input leaves the -1 default in SolveInstance instead of
            // stopping the solve.
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            speedparam.Access = GH_ParamAccess.item;

            e01param.Name = "External Axis 1";
            e01param.NickName = "E01";
            e01param.Description = "Value of external axis 1";
            // Optional, so an unconnected axis input leaves its value at NaN.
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
        #region IGH_VariableParameterComponent Methods
        /// <summary>
        /// Returning false for every side and index means the zoomable add and remove controls
        /// never appear, so the menu toggle is the only way the inputs change.
        /// </summary>
        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            //You can not insert inputs or outputs
            return false;
        }

        public bool CanRemoveParameter(GH_ParameterSide side, int index)
        {
            //You can not remove inputs or outputs
            return false;
        }

        public bool DestroyParameter(GH_ParameterSide side, int index)
        {
            //You can not destroy inputs or outputs
            return false;
        }

        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            //You can not create inputs or outputs
            return null;
        }

        #endregion
  
        #region Menu Items
        //-------------------show menu items----------------
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The external axis toggle is offered only when PRC_GH_MemberCheck returns true, and
            // the same check gates reading the axis inputs in SolveInstance.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                // Append toggle extiput
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Resources.kr150rail, true, false);
            }

            //Append dropdown option
            var _interpolationOption = Menu_AppendItem(menu, "Movement Interpolation");

            // Each entry's handler sets the interpolation string and the message, then re-solves.
            Menu_AppendItem(_interpolationOption.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Resources.linmovcmd);
            Menu_AppendItem(_interpolationOption.DropDown, "C_DIS: Interpolation by Distance", Menu_ToggleCDISClicked, Resources.linmovcmd);
            Menu_AppendItem(_interpolationOption.DropDown, "C_ORI: Interpolation by Orientation", Menu_ToggleCORIClicked, Resources.linmovcmd);
        }

        //Toggle external axis inputs
        public void Menu_ShowExtAxClicked(Object sender, System.EventArgs e)
        {
            // The parameters are appended after plane and speed, so E01 to E04 land at indices 2
            // to 5, which match the GetData calls in SolveInstance.
            if (!extaxenabled)
            {
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);
                Params.RegisterInputParam(e04param);
                extaxenabled = true;
            }
            else if (Params.Input.Count > 2)
            {
                // Each unregister shifts the later inputs down, so removing index 2 four times
                // drops E01 through E04 and keeps plane and speed at 0 and 1.
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);
                Params.UnregisterInputParameter(Params.Input[2]);

                extaxenabled = false;
            }

            // The layout change is announced before expiring so the canvas redraws the new inputs
            // before the solution reads them.
            Params.OnParametersChanged();
            ExpireSolution(true);

        }

        //Toggle interpolation types
        public void Menu_ToggleCDISClicked(Object sender, System.EventArgs e)
        {
            // The stored string is what reaches the command, and Message displays it under the
            // component.
            interpolation = "C_DIS";
            this.Message = "C_DIS";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        public void Menu_ToggleCORIClicked(Object sender, System.EventArgs e)
        {
            interpolation = "C_ORI";
            this.Message = "C_ORI";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        public void Menu_ToggleNoIntClicked(Object sender, System.EventArgs e)
        {
            // No interpolation stores an empty string, which also clears the displayed message.
            interpolation = "";
            this.Message = "";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        public void VariableParameterMaintenance()
        {
          
        }
        #endregion
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();

            // Registration order fixes the indices SolveInstance reads: the planes are at 0 and
            // the speed is at 1.
            Params.RegisterInputParam(plnparam);
            Params.RegisterInputParam(speedparam);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing a SPL movement", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Rhino.Geometry.Plane> RHPlaneL = new List<Rhino.Geometry.Plane>();
            List<double> speedL = new List<double> ();
            // -1 marks an unset speed; it survives an empty input and passes the zero check
            // further down.
            double speed = -1;
            // Each axis stays NaN unless it is read below, for example whenever the toggle is off.
            double e1 = double.NaN;
            double e2 = double.NaN;
            double e3 = double.NaN;
            double e4 = double.NaN;

            //read input
            if (!DA.GetDataList(0, RHPlaneL)) return;
            // The return value is ignored, so a missing speed keeps -1.
            DA.GetData(1, ref speed);

            try { 
                // Single & evaluates both sides, so PRC_GH_MemberCheck runs even when extaxenabled
                // is false.
                if (extaxenabled & PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                {
                    DA.GetData(2, ref e1);
                    DA.GetData(3, ref e2);
                    DA.GetData(4, ref e3);
                    DA.GetData(5, ref e4);
                }
            }
            catch
            {
                // If reading the axis inputs throws, the four parameters are registered and the
                // solution is expired so the next run can read them.
                if (extaxenabled & PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
                {
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);
                    ExpireSolution(true);
                }
            }
            

            //check lists
            if (RHPlaneL.Count <= 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "SPL needs at least two positions."); return; }

            int count = RHPlaneL.Count;


            // Builds speedL with one copy of the single speed per plane; for example, 4 planes at
            // 0.25 give [0.25, 0.25, 0.25, 0.25].
            for (int i = 0; i < count; i++)
            {
                // Declare a variable to hold each plane.
                Rhino.Geometry.Plane tempRHPlane = RHPlaneL[i];

                // Create a new speed object for each iteration
                speedL.Add(speed);

                // If the current plane isn't valid, we should know about it.
                if (!tempRHPlane.IsValid)
                {
                    // Invalid planes are reported but not removed, so the conversion below still
                    // receives every plane.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane found at index " + i + ", check your input data!");
                }
            }

            //update message // interpolation message
            Message = interpolation;
            // Create a new PRC_Plane list
            List<LorvaLin.Geometry.Plane> PRCPlaneL = new List<LorvaLin.Geometry.Plane>();

            //Add each RH plane as a PRC_Plane in the list
            foreach (Rhino.Geometry.Plane RHPlaneL_ind in RHPlaneL)
            {
                // Converts each Rhino plane to the library's plane type in input order, so indices
                // still line up with speedL.
                PRCPlaneL.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(RHPlaneL_ind));
            }

            // Trace: an unset -1 passes, 0 or -2 stop here with an error and no output, and 0.5
            // continues.
            if (speed == 0 || speed < -1)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Speed cannot be zero.");
                return;
            }

            //Generate sendable PRC_Data - GH
            GH_PRC_CommandData GH_prc = new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_SPLMoveLEGACY(PRCPlaneL, speedL, e1, e2, e3, e4, interpolation));
            // Tags the command with this component instance's GUID under the key ghguid.
            GH_prc.Value.additionaldata.Add("ghguid", InstanceGuid.ToString());

            //Write sendable PRC_Data - GH
            DA.SetData(0, GH_prc);
        }



        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.splinecmd;
            }
        }

        public override Guid ComponentGuid
        {
            // Must stay constant, because saved definitions find this component by this GUID.
            get { return new Guid("{1a82fc84-e24d-42c8-8294-ecbdc42b6993}"); }
        }

        #region Read/Write
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The keys written here must match the keys Read looks up.
            writer.SetBoolean("extaxenabled", extaxenabled);
            writer.SetString("interpolation", this.interpolation);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // Files saved without this key throw here and fall back to external axes off.
                extaxenabled = reader.GetBoolean("extaxenabled");

            }
            catch
            {
                extaxenabled = false;
            }


            if (extaxenabled == true)
            {
                // The flag is inverted first because Menu_ShowExtAxClicked toggles it; seeing
                // false, it registers E01 to E04 and sets the flag back to true.
                extaxenabled = !extaxenabled;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }

            try
            {
                // A missing key falls back to C_DIS, the same default as the field initializer.
                interpolation = reader.GetString("interpolation");
              
            } catch 
            {
                interpolation = "C_DIS";
            }


            // Base reading runs after the component's own state is restored, including any
            // re-registered axis inputs.
            return base.Read(reader);
        }
        #endregion
    }
}
