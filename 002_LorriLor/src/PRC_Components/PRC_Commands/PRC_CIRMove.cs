/*
 * Builds a circular-arc move command from exactly three planes, an optional speed and, when
 * switched on, four optional lists of external axis values. The parameter objects are fields built
 * once in the constructor. RegisterInputParams adds the plane and speed inputs at indices 0 and 1,
 * and the context-menu toggle adds or removes the four axis inputs at indices 2 to 5. The
 * interpolation mode picked from the menu is kept in a string, shown as the component message and
 * passed into the command. Write and Read persist both settings, so a reopened definition rebuilds
 * the same inputs.
 */
using System.Drawing;
using System;
using System.Collections.Generic;
using JallaRia;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Grasshopper.Kernel.Parameters;
using System.Windows.Forms;

using static LorriLor.PRC_GH_Methods.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// The IGH_VariableParameterComponent members all refuse changes, so the inputs change only
    /// through the menu handler.
    /// </summary>
    public class PRC_CIRMove : GH_Component, IGH_VariableParameterComponent
    {
        // State 
        bool extaxenabled = false;
        /// <summary>
        /// Holds "C_DIS", "C_ORI" or an empty string for no interpolation. The value goes verbatim
        /// to the command builders.
        /// </summary>
        string interpolation = "C_DIS";


        //Input Parameter
        Param_Plane plnparam = new Param_Plane();
        /// <summary>
        /// Kept as fields so the same objects can be registered, unregistered and registered again
        /// by the menu toggle.
        /// </summary>
        Param_Number speedparam = new Param_Number();

        //External Axis Input Parameters
        Param_Number e01param = new Param_Number();
        /// <summary>
        /// These inputs are configured in the constructor but are not registered there. They appear
        /// on the component only while extaxenabled is true.
        /// </summary>
        Param_Number e02param = new Param_Number();
        Param_Number e03param = new Param_Number();
        Param_Number e04param = new Param_Number();

        // Constructor   
        public PRC_CIRMove()
          : base("CIRcular Movement - KUKA|prc", "CIR MOVE", "Robot movement defined through an arc. The robot will move along the arc.", "KUKA|prc", "01 | Core")
        {
            //Plane Param Configuration
            plnparam.Name = string.Format("Arc via Three Planes");
            plnparam.NickName = string.Format("PLN");
            plnparam.Description = string.Format("Arc defined through three planes");
            plnparam.Optional = false;
            plnparam.MutableNickName = false;
            // List access lets one input carry all three arc planes; SolveInstance rejects any
            // other count.
            plnparam.Access = GH_ParamAccess.list;

            //Speed Param Configuration
            speedparam.Name = string.Format("Speed");
            speedparam.NickName = string.Format("VEL");
            speedparam.Description = string.Format("Robot speed defined in m/sec");
            // Optional, so an empty speed input leaves SolveInstance with its default of -1.
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            speedparam.Access = GH_ParamAccess.item;

            //External Axis 1 Configuration
            e01param.Name = string.Format("External Axis 1");
            e01param.NickName = string.Format("E01");
            // The list is passed unchanged to PRC_CIRMoveEXT, and its length is not checked in
            // this class.
            e01param.Description = string.Format("Value of external axis 1. Provide either one or two values.");
            e01param.Optional = true;
            e01param.MutableNickName = false;
            e01param.Access = GH_ParamAccess.list;

            //External Axis 2 Configuration
            e02param.Name = string.Format("External Axis 2");
            e02param.NickName = string.Format("E02");
            e02param.Description = string.Format("Value of external axis 2 Provide either one or two values.");
            e02param.Optional = true;
            e02param.MutableNickName = false;
            e02param.Access = GH_ParamAccess.list;

            //External Axis 3 Configuration
            e03param.Name = string.Format("External Axis 3");
            e03param.NickName = string.Format("E03");
            e03param.Description = string.Format("Value of external axis 3 Provide either one or two values.");
            e03param.Optional = true;
            e03param.MutableNickName = false;
            e03param.Access = GH_ParamAccess.list;

            //External Axis 4 Configuration
            e04param.Name = string.Format("External Axis 4");
            e04param.NickName = string.Format("E04");
            e04param.Description = string.Format("Value of external axis 4 Provide either one or two values.");
            e04param.Optional = true;
            e04param.MutableNickName = false;
            e04param.Access = GH_ParamAccess.list;

        }
        //Optional Parameters for external axis and interpolation

        public bool CanInsertParameter(GH_ParameterSide side, int index)
        {
            // Returning false on both sides hides the zoomable-UI insert and remove buttons, which
            // leaves the menu toggle as the only way to change inputs.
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
            // Not reached while CanInsertParameter returns false.
            return null;

        }
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {

            // The axis toggle is offered only when PRC_GH_MemberCheck returns true, while the
            // interpolation submenu is always added.
            if (PRC_GH_MemberCheck())
            {
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, LorriLor.Properties.Resources.kr150rail, true, false);
            }

            // Each entry sets the interpolation field and recomputes. None of them is drawn as
            // checked.
            ToolStripMenuItem InterpolationSettings = Menu_AppendItem(menu, "Movement Interpolation");

            Menu_AppendItem(InterpolationSettings.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, LorriLor.Properties.Resources.linmovcmd);
            Menu_AppendItem(InterpolationSettings.DropDown, "C_DIS: Interpolation by Distance", Menu_ToggleCDISClicked, LorriLor.Properties.Resources.linmovcmd);
            Menu_AppendItem(InterpolationSettings.DropDown, "C_ORI: Interpolation by Orientation", Menu_ToggleCORIClicked, LorriLor.Properties.Resources.linmovcmd);
        }

        /// <summary>
        /// Flips between the two-input and six-input layouts.
        /// </summary>
        public void Menu_ShowExtAxClicked(Object sender, EventArgs e)
        {
            if (extaxenabled == false)
            {
                base.Params.RegisterInputParam(e01param);
                base.Params.RegisterInputParam(e02param);
                base.Params.RegisterInputParam(e03param);
                base.Params.RegisterInputParam(e04param);
                extaxenabled = true;
            }
            else
            {
                // Removing index 2 four times works because each removal shifts the next axis
                // input down to index 2. [PLN, VEL, E01, E02, E03, E04] becomes [PLN, VEL]. With
                // two or fewer inputs nothing is removed and extaxenabled stays true.
                if (Params.Input.Count > 2)
                {
                    base.Params.UnregisterInputParameter(Params.Input[2]);
                    base.Params.UnregisterInputParameter(Params.Input[2]);
                    base.Params.UnregisterInputParameter(Params.Input[2]);
                    base.Params.UnregisterInputParameter(Params.Input[2]);
                    extaxenabled = false;
                }
            }

            // To avoid wrong count
            Params.OnParametersChanged();
            // Schedules a new solution so the output matches the changed input layout.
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
            // An empty string selects no interpolation and also clears the text shown under the
            // component.
            interpolation = "";
            Message = "";

            Params.OnParametersChanged();
            ExpireSolution(true);
        }

        /// <summary>
        /// Has no body, so calls to it have no effect.
        /// </summary>
        public void VariableParameterMaintenance()
        {

        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {

            // Add the mandatory input parameter
            VariableParameterMaintenance();
            // Registers the field objects directly rather than through pManager. This keeps the
            // planes at index 0 and the speed at index 1, and the axis inputs added later land at
            // 2 to 5.
            base.Params.RegisterInputParam(plnparam);
            base.Params.RegisterInputParam(speedparam);

        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new global::LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing a CIR movement", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The lists start empty, so a disabled or unconnected axis adds nothing to the count
            // that picks the builder below.
            List<Plane> arcplanes = new List<Plane>();
            double speed = -1;
            List<double> extax1list = new List<double>();
            List<double> extax2list = new List<double>();
            List<double> extax3list = new List<double>();
            List<double> extax4list = new List<double>();


            // Without any plane data the component returns with no message and no output.
            if (DA.GetDataList(0, arcplanes)) //INPUT (0) - Plane List
            {

                // The return value is ignored, so an empty input leaves speed at -1. The later
                // check warns only for exactly zero or values below -1, so -1, 0.5 or -0.5 all
                // reach the builder unchanged.
                DA.GetData(1, ref speed); //INPUT (1) - Speed

                //External Axis Support

                try
                {
                    // Reads inputs 2 to 5 only when the toggle is on and PRC_GH_MemberCheck
                    // passes. Otherwise the lists stay empty and the plain builder is used.
                    if (extaxenabled & PRC_GH_MemberCheck())
                    {
                        DA.GetDataList(2, extax1list);
                        DA.GetDataList(3, extax2list);
                        DA.GetDataList(4, extax3list);
                        DA.GetDataList(5, extax4list);
                    }
                }
                catch
                {
                    // If reading the axis inputs throws, the four axis parameters are registered
                    // again and a new solution is requested, under the same two conditions.
                    if (extaxenabled & PRC_GH_MemberCheck())
                    {
                        base.Params.RegisterInputParam(e01param);
                        base.Params.RegisterInputParam(e02param);
                        base.Params.RegisterInputParam(e03param);
                        base.Params.RegisterInputParam(e04param);
                        ExpireSolution(true);
                    }
                }

                //Needs 3 planes
                if (arcplanes.Count != 3)
                {
                    // Two or four planes, for example, stop here with an error and no command;
                    // only exactly three continue.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide three planes to define the arc!");
                    return;
                }


                for (int i = 0; i < arcplanes.Count; i++)
                {
                    var pln = arcplanes[i];

                    if (!pln.IsValid)
                    {
                        // The first invalid plane ends the solve with a warning, so no command is
                        // built from partial input.
                        AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Invalid plane found at index " + i.ToString() + ", check your input data!");
                        return;
                    }
                }
                //Show interpolation message
                Message = interpolation;
                //Speed cannot be zero
                if (speed == 0 | speed < -1)
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Speed cannot be zero.");
                else
                {
                    //Convert rhino planes to kuka planes
                    List<LorvaLin.Geometry.Plane> arcplanestp = new List<LorvaLin.Geometry.Plane>();
                    // Converts each Rhino plane with PRC_RHtoPRC_Plane, keeping the input order
                    // that indices 0, 1 and 2 are passed to the builders in.
                    foreach (Plane pln in arcplanes)
                    {
                        arcplanestp.Add(pln.PRC_RHtoPRC_Plane());
                    }
                    //Check if external axis support is enabled
                    if ((extax1list.Count + extax2list.Count + extax3list.Count + extax4list.Count) == 0)
                    {
                        //External axis support not enabled.
                        LorvaLin.PRC_Classes.PRC_CommandData cmd = JallaRia.PRC_Commands.PRC_CIRMove(arcplanestp[0], arcplanestp[1], arcplanestp[2], Double.NaN, Double.NaN, Double.NaN, Double.NaN, speed, interpolation);
                        // NaN is passed for all four axis values whenever every axis list is
                        // empty. This also happens when the toggle is on but nothing is connected.
                        var cmdghcomp = new global::LorriLor.PRC_IOClasses.GH_PRC_CommandData(cmd);
                        // Records this component's InstanceGuid under the key "ghguid" in the
                        // command's additional data.
                        cmdghcomp.Value.additionaldata.Add("ghguid", this.InstanceGuid.ToString());

                        DA.SetData(0, cmdghcomp);
                    }
                    else
                    {
                        // Any single non-empty axis list selects this builder, and the other lists
                        // are passed along even if they are empty.
                        LorvaLin.PRC_Classes.PRC_CommandData cmd = JallaRia.PRC_Commands.PRC_CIRMoveEXT(arcplanestp[0], arcplanestp[1], arcplanestp[2], extax1list, extax2list, extax3list, extax4list, speed, interpolation);
                        var cmdghcomp = new global::LorriLor.PRC_IOClasses.GH_PRC_CommandData(cmd);
                        cmdghcomp.Value.additionaldata.Add("ghguid", this.InstanceGuid.ToString());

                        DA.SetData(0, cmdghcomp);
                    }
                }
            }
        }
        /// <summary>
        /// Sets the component exposure. 
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.secondary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return LorriLor.Properties.Resources.circ_move; }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // Saved definitions find this component by this id, so it must not change.
                return new Guid("{67e627db-f0e7-4528-9145-6cbcbf36a797}");
            }
        }

        #region I/O
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            //Variable parameters
            writer.SetBoolean("extaxenabled", extaxenabled);

            //Toggle settings
            writer.SetString("interpolation", interpolation);

            // Calls base.Write after storing the two custom keys, so the standard component data
            // is written as well.
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // Definitions saved without this key throw here and fall back to the two-input
                // layout.
                extaxenabled = reader.GetBoolean("extaxenabled");
            }
            catch
            {
                extaxenabled = false;
            }
            if (extaxenabled == true)
            {
                // Clears the flag first because Menu_ShowExtAxClicked treats false as "add the
                // axis inputs". The call then registers them and sets the flag back to true, all
                // before base.Read runs.
                extaxenabled = !(extaxenabled);
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }
            try
            {
                interpolation = reader.GetString("interpolation");
            }
            catch
            {
                // Falls back to C_DIS when the key is missing. Message is not set here; the next
                // solve refreshes it.
                interpolation = "C_DIS"; //Default Value
            }
            return base.Read(reader);
        }
        #endregion
    }

}
