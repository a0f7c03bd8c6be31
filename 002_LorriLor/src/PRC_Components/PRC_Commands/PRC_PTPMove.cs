/*
 * Grasshopper component that turns a target plane, an optional STATUS/TURN string, an optional
 * speed and, when switched on, four external axis values into one PTP movement command. The input
 * parameter objects live in fields and are registered by hand. A context menu adds or removes the
 * four external axis inputs and picks the interpolation string, and both settings are saved with
 * the document and restored on load. SolveInstance reads the inputs by index, validates them,
 * converts the plane, builds the command through PRC_Commands.PRC_PTPMove and tags it with this
 * component's instance id.
 */
using System;
using System.Linq;
using System.Text;
using LorriLor.PRC_IOClasses;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System.Windows.Forms;
using System.Drawing;
using Grasshopper.Kernel.Parameters;
using LorriLor.PRC_GH_Methods;
using JallaRia;
using LorvaLin.PRC_Classes;
using LorvaLin.Geometry;

namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// Implements the variable parameter interface, but every insert and remove request is refused,
    /// so the input list only changes through the external axis menu toggle and Read.
    /// </summary>
    public class PRC_PTPMove : GH_Component, IGH_VariableParameterComponent
    {
        /// <summary>
        /// True while the four external axis inputs are registered. It decides whether
        /// SolveInstance reads indexes 3 to 6, and Write and Read persist it.
        /// </summary>
        bool extaxenabled = false;
        /// <summary>
        /// Passed unchanged into the command and shown as the component message. The menu sets it
        /// to "C_PTP" or to an empty string for no interpolation.
        /// </summary>
        string interpolation = "C_PTP";

        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public PRC_PTPMove()
          : base("PTP Movement - KUKA|prc", "PTP MOVE",
              "Robot target defined through a plane. The robot will in the most efficient manner to the provided plane.",
              "KUKA|prc", "01 | Core")
        {
            #region variable parameters setup
            //plane
            plnparam.Name = $"Target as Plane";
            plnparam.NickName = $"PLN";
            plnparam.Description = $"Robot target defined as a plane";
            (plnparam as Grasshopper.Kernel.GH_PersistentParam<GH_Plane>).Optional = false;
            plnparam.MutableNickName = false;
            (plnparam as Grasshopper.Kernel.GH_PersistentParam<GH_Plane>).Access = GH_ParamAccess.item;
            //status       
            statusparam.Name = $"Status / Turn";
            // Status is optional. When nothing is connected, SolveInstance keeps its default
            // "010".
            statusparam.NickName = $"STATUS / TURN";
            statusparam.Description = $"Separate STATUS and TURN with an empty space. You can omit TURN and only provide a three binary numbers for STATUS. Status defines the robot's posture using three binary numbers, e.g. 010 or 110. Defaults to 010. Turn consists of 6 binary numbers for each axis, starting from A6-A1. A value of 0 signifies that an axis is >=0. E.g. 010010";
            (statusparam as Grasshopper.Kernel.GH_PersistentParam<GH_String>).Optional = true;
            statusparam.MutableNickName = false;
            (statusparam as Grasshopper.Kernel.GH_PersistentParam<GH_String>).Access = GH_ParamAccess.item;
            //velocity           
            speedparam.Name = $"Speed";
            // Speed is optional. When nothing is connected, SolveInstance keeps the value -1,
            // which passes the speed check and goes into the command as is.
            speedparam.NickName = $"VEL";
            speedparam.Description = $"Robot speed defined in percent";
            (speedparam as Grasshopper.Kernel.GH_PersistentParam<GH_Integer>).Optional = true;
            speedparam.MutableNickName = false;
            (speedparam as Grasshopper.Kernel.GH_PersistentParam<GH_Integer>).Access = GH_ParamAccess.item;
            //ext ax        
            e01param.Name = $"External Axis 1";
            // The four external axis inputs are set up here but only registered when the menu
            // toggle or Read turns them on.
            e01param.NickName = $"E01";
            e01param.Description = $"Value of external axis 1";
            (e01param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Optional = true;
            e01param.MutableNickName = false;
            (e01param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Access = GH_ParamAccess.item;

            e02param.Name = $"External Axis 2";
            e02param.NickName = $"E02";
            e02param.Description = $"Value of external axis 2";
            (e02param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Optional = true;
            e02param.MutableNickName = false;
            (e02param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Access = GH_ParamAccess.item;           

            e03param.Name = $"External Axis 3";
            e03param.NickName = $"E03";
            e03param.Description = $"Value of external axis 3";
            (e03param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Optional = true;
            e03param.MutableNickName = false;
            (e03param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Access = GH_ParamAccess.item;

            e04param.Name = $"External Axis 4";
            e04param.NickName = $"E04";
            e04param.Description = $"Value of external axis 4";
            (e04param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Optional = true;
            e04param.MutableNickName = false;
            (e04param as Grasshopper.Kernel.GH_PersistentParam<GH_Number>).Access = GH_ParamAccess.item;
            #endregion

        }

        #region important methods
        /// <summary>
        /// Returning false here, and null from CreateParameter, stops users from adding or removing
        /// inputs on the canvas.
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
        #endregion

        #region include axtra parameters
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The external axis toggle only appears when PRC_GH_MemberCheck returns true. The same
            // check gates reading those inputs in SolveInstance.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
            {
                GH_DocumentObject.Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, LorriLor.Properties.Resources.kr150rail, true, false);
            }
            // The two submenu entries only switch the interpolation string and the message. They
            // do not change the inputs.
            ToolStripMenuItem subItem = GH_DocumentObject.Menu_AppendItem(menu, "Movement Interpolation");
            GH_DocumentObject.Menu_AppendItem(subItem.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, LorriLor.Properties.Resources.ptpmovcmd);
            GH_DocumentObject.Menu_AppendItem(subItem.DropDown, "C_PTP: PTP interpolation", Menu_ToggleCPTPClicked, LorriLor.Properties.Resources.ptpmovcmd);
        }
        public void Menu_ShowExtAxClicked(object sender, EventArgs e)
        {
            if (extaxenabled == false)
            {
                #region set component parameters
                // The inputs are appended after plane, status and speed, so E01 to E04 take
                // indexes 3 to 6 in that order, matching the reads in SolveInstance.
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);
                Params.RegisterInputParam(e04param);
                extaxenabled = true;
            }
            else
            {
                if (Params.Input.Count > 2)
                {
                    // Each removal shifts the following inputs down by one, so removing index 3
                    // four times removes E01, E02, E03 and E04 in turn.
                    Params.UnregisterInputParameter(Params.Input[3]);
                    Params.UnregisterInputParameter(Params.Input[3]);
                    Params.UnregisterInputParameter(Params.Input[3]);
                    Params.UnregisterInputParameter(Params.Input[3]);
                    extaxenabled = false;
                }
            }
            // Tells Grasshopper the input layout changed, then requests a new solution so the
            // output reflects the new inputs.
            Params.OnParametersChanged();
            ExpireSolution(true);
            #endregion
        }
        public void Menu_ToggleCPTPClicked(object sender, EventArgs e)
        {
            interpolation = "C_PTP";
            // Sets the message at once so the canvas shows the mode before the recompute.
            // SolveInstance sets it again on every solve.
            this.Message = "C_PTP";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        public void Menu_ToggleNoIntClicked(object sender, EventArgs e)
        {
            interpolation = "";
            this.Message = "";
            Params.OnParametersChanged();
            ExpireSolution(true);
        }
        /// <summary>
        /// Does nothing. It is only called at the start of RegisterInputParams.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            //nothing     
        }
        #endregion

        // Parameters
        Grasshopper.Kernel.Parameters.Param_Plane plnparam = new Grasshopper.Kernel.Parameters.Param_Plane();
        /// <summary>
        /// These parameter objects are created once per component and reused. Each registration
        /// adds these same instances, so the names, access and optional flags set in the
        /// constructor apply every time they are added again.
        /// </summary>
        Grasshopper.Kernel.Parameters.Param_Integer speedparam = new Grasshopper.Kernel.Parameters.Param_Integer();
        Grasshopper.Kernel.Parameters.Param_String statusparam = new Grasshopper.Kernel.Parameters.Param_String();

        Grasshopper.Kernel.Parameters.Param_Number e01param = new Grasshopper.Kernel.Parameters.Param_Number();
        Grasshopper.Kernel.Parameters.Param_Number e02param = new Grasshopper.Kernel.Parameters.Param_Number();
        Grasshopper.Kernel.Parameters.Param_Number e03param = new Grasshopper.Kernel.Parameters.Param_Number();
        Grasshopper.Kernel.Parameters.Param_Number e04param = new Grasshopper.Kernel.Parameters.Param_Number();

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();

            // Registration order fixes the indexes used by DA.GetData: plane 0, status 1, speed 2.
            Params.RegisterInputParam(plnparam);
            Params.RegisterInputParam(statusparam);
            Params.RegisterInputParam(speedparam);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The single output at index 0 carries the command built in SolveInstance.
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing a PTP movement", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            #region input
            // NaN is the value passed to the command for every external axis that is not read.
            double e1 = Double.NaN, e2 = Double.NaN, e3 = Double.NaN, e4 = Double.NaN;
            LorvaLin.Geometry.Plane prcpln;
            #region plane        
            Rhino.Geometry.Plane rhpln = new Rhino.Geometry.Plane();
            // The plane is required. Without it the solve ends with no output and no message.
            if (!DA.GetData(0, ref rhpln)) { return; }
            #endregion  
            #region status      
            string status = "010";
            DA.GetData(1, ref status);
            #endregion
            #region speed       
            // -1 stands for "no speed given", so the later check can tell it apart from an invalid
            // value.
            int speedinput = -1;
            DA.GetData(2, ref speedinput);
            #endregion
            #region ext ax 
            try
            {
                // The single & evaluates both sides, so PRC_GH_MemberCheck runs even when the
                // toggle is off. Values are read only when both sides are true.
                if ((extaxenabled == true) & (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true))
                {
                    DA.GetData(3, ref e1);
                    DA.GetData(4, ref e2);
                    DA.GetData(5, ref e3);
                    DA.GetData(6, ref e4);
                }
            }
            catch 
            {
                //if all handlers fail, create extax parameters again
                if ((extaxenabled == true) & (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true))
                {
                    // If reading indexes 3 to 6 throws while the toggle is on, the four inputs are
                    // registered again and a new solution is requested.
                    Params.RegisterInputParam(e01param);
                    Params.RegisterInputParam(e02param);
                    Params.RegisterInputParam(e03param);
                    Params.RegisterInputParam(e04param);

                    ExpireSolution(true);
                }
            }         
            #endregion
            #endregion

            #region error / warnings
            if (!rhpln.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane found, check your input data!"); return; }

            // Checking only happens when the string contains a space. A value without spaces, such
            // as "0101", reaches the command unchecked.
            if (status.Contains(' '))
            {
                string[] s = status.Split(' ');
                // Split on a string that contains a space always gives at least two parts, so this
                // rejects inputs with more than one space. For example, "010  110110" splits into
                // three parts and raises an error.
                if (s.Length != 2 & s.Length != 1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. Either provide three binary numbers (e.g. 010) or two sets of binary numbers separated by an empty space (e.g. 010 110110)"); return; }
                if (s[0].Length != 3) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. STATUS should consist of three binary numbers (e.g. 010)"); return; }
                // With a trailing space, "010 " splits into "010" and an empty string. The empty
                // TURN part has length 0 and triggers this error.
                if (s.Length == 2 && s[1].Length != 6) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "STATUS/TURN input error. TURN should consist of six binary numbers (e.g. 010100)"); return; }
            }
            #endregion

            #region main stuff   
            // Keeps the message in step with interpolation, including after Read, which does not
            // set it.
            this.Message = interpolation;
            // Converts the Rhino plane into the plane type that the command library takes.
            prcpln = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(rhpln);
            // Worked cases: -1 (unconnected) passes, 50 passes, 0 is rejected, and -5 is rejected
            // because it is below -1.
            if (speedinput == 0 || speedinput < -1) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Speed cannot be zero."); return; }
            // The command receives the plane, the four axis values (NaN when not read), speed, the
            // raw status string and the interpolation string.
            GH_PRC_CommandData var = new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_PTPMove(prcpln, e1, e2, e3, e4, speedinput, status, interpolation));
            // Records this component's instance id under "ghguid" in the command's additional
            // data, linking the command to the component that made it.
            var.Value.additionaldata.Add("ghguid", this.InstanceGuid.ToString());
            #endregion
            #region output  
            // Index 0 is the only output, registered in RegisterOutputParams.
            DA.SetData(0, var);
            #endregion
        }

        public override GH_Exposure Exposure
        {
            // Places the component in the secondary group of its panel.
            get { return GH_Exposure.secondary; }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.ptpmovcmd;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // Saved documents identify this component type by this id.
            get { return new Guid("{3cd923ab-373a-43fe-a14c-67b091260999}"); }
        }
        #region save settings
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Both settings are stored next to the base data, so Read can rebuild the inputs and
            // restore the mode.
            writer.SetBoolean("extaxenabled", extaxenabled);
            writer.SetString("interpolation", interpolation);
            return base.Write(writer);
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // If the key is missing or cannot be read, the external axis inputs stay off.
            try { extaxenabled = ((bool)reader.GetBoolean("extaxenabled")); } catch { extaxenabled = false; }
            if (extaxenabled == true)
            {
                // Flipping the flag to false first makes the menu handler take its register
                // branch. That branch adds the four inputs and sets the flag back to true.
                extaxenabled = !extaxenabled;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }
            // If the key is missing, the mode falls back to "C_PTP", the same as a new component.
            try { interpolation = ((string)reader.GetString("interpolation")); } catch { interpolation = "C_PTP"; }
            return base.Read(reader);
        }
        #endregion
    }
}
