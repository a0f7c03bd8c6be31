/*
 * Grasshopper component that builds a circular robot move from three planes, an optional speed and
 * up to four optional external axis values. The input parameters are field objects.
 * RegisterInputParams registers the plane and speed inputs, and a context menu adds or removes the
 * four axis inputs. That menu item appears only when PRC_GH_MemberCheck returns true. A second
 * menu picks the interpolation string, which is also shown as the component Message. SolveInstance
 * requires exactly three valid planes, converts them to LorvaLin planes and outputs the command
 * list from JallaRia.PRC_Commands.PRC_CIRMoves. Write and Read persist the axis toggle and
 * interpolation, and Read rebuilds the axis inputs through the same toggle handler.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Windows.Forms;

using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper;

using LorvaLin.PRC_Classes;

using JallaRia;

using LorriLor.PRC_GH_Methods;

using Grasshopper.Kernel.Parameters;
using System.Runtime.CompilerServices;

namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// The IGH_VariableParameterComponent methods below refuse every insert and remove, so the
    /// input layout changes only through the menu handlers.
    /// </summary>
    public class PRC_CIRMoveLEGACY : GH_Component, IGH_VariableParameterComponent
    {
        // Boolean controlling show method
        private bool extaxenabled = false;

        // String controlling interpolation parameter
        private string interpolation = "C_DIS";

        // Class constructors
        public PRC_CIRMoveLEGACY()
          : base("OLD CIRcular Movement - KUKA|prc", "CIR MOVE",
              "Robot movement defined through an arc. The robot will move along the arc.",
              "KUKA|prc", "01 | Core")
        {
            // Field initialisers run before the base constructor, so these objects already exist
            // when the base class registers the inputs. Their names and access are set here on
            // those same registered objects.
            plnparam.Name = string.Format("Arc via Three Planes");
            plnparam.NickName = string.Format("PLN");
            plnparam.Description = string.Format("Arc defined through three planes");
            plnparam.Optional = false;
            plnparam.MutableNickName = false;
            // List access is used because the arc is built from exactly three planes, a count that
            // SolveInstance enforces.
            plnparam.Access = GH_ParamAccess.list;

            speedparam.Name = string.Format("Speed");
            speedparam.NickName = string.Format("VEL");
            speedparam.Description = string.Format("Robot speed defined in m/sec");
            // The speed input is optional; when it is left unconnected, SolveInstance keeps its
            // -1.0 default.
            speedparam.Optional = true;
            speedparam.MutableNickName = false;
            speedparam.Access = GH_ParamAccess.item;

            e01param.Name = string.Format("External Axis 1");
            e01param.NickName = string.Format("E01");
            e01param.Description = string.Format("Value of external axis 1");
            e01param.Optional = true;
            e01param.MutableNickName = false;
            // The axis inputs use list access, but FirstAxisValue reads only the first value of
            // each.
            e01param.Access = GH_ParamAccess.list;

            e02param.Name = string.Format("External Axis 2");
            e02param.NickName = string.Format("E02");
            e02param.Description = string.Format("Value of external axis 2");
            e02param.Optional = true;
            e02param.MutableNickName = false;
            e02param.Access = GH_ParamAccess.list;

            e03param.Name = string.Format("External Axis 3");
            e03param.NickName = string.Format("E03");
            e03param.Description = string.Format("Value of external axis 3");
            e03param.Optional = true;
            e03param.MutableNickName = false;
            e03param.Access = GH_ParamAccess.list;

            e04param.Name = string.Format("External Axis 4");
            e04param.NickName = string.Format("E04");
            e04param.Description = string.Format("Value of external axis 4");
            e04param.Optional = true;
            e04param.MutableNickName = false;
            e04param.Access = GH_ParamAccess.list;
        }

        /// <summary>
        /// Returning false on both sides hides the zoomable add buttons, so users cannot insert
        /// inputs.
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
        /// This is never called, because CanInsertParameter always refuses.
        /// </summary>
        public IGH_Param CreateParameter(GH_ParameterSide side, int index)
        {
            return null;
        }

        // Appending menu items
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The axis toggle appears only after the member check; SolveInstance repeats the same
            // check before reading axis values.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
            {
                Menu_AppendItem(menu, "Toggle External Axis Inputs", Menu_ShowExtAxClicked, Properties.Resources.kr150rail, true, false);
            };

            // Each submenu item sets interpolation and Message to the same string and then
            // re-solves.
            var Menu_InterpolationOptions = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(Menu_InterpolationOptions.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(Menu_InterpolationOptions.DropDown, "C_DIS: Interpolation by Distance", Menu_ToggleCDISClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(Menu_InterpolationOptions.DropDown, "C_ORI: Interpolation by Orientation", Menu_ToggleCORIClicked, Properties.Resources.linmovcmd);
        }

        // Menu_ShowExtAxClicked: Toggling the external axis inputs
        public void Menu_ShowExtAxClicked(Object sender, EventArgs e)
        {
            if (extaxenabled){
                // Each unregister shifts the next input down to index 2, so four removals at index
                // 2 drop E01, E02, E03 and E04 in turn. With only PLN and VEL present, nothing is
                // removed and the flag stays true.
                if (Params.Input.Count > 2)
                {
                    Params.UnregisterInputParameter(Params.Input[2]);
                    Params.UnregisterInputParameter(Params.Input[2]);
                    Params.UnregisterInputParameter(Params.Input[2]);
                    Params.UnregisterInputParameter(Params.Input[2]);

                    extaxenabled = false;
                }
            }
            else{
                // The four inputs are appended after PLN and VEL, landing at indices 2 to 5, which
                // are the indices SolveInstance reads.
                Params.RegisterInputParam(e01param);
                Params.RegisterInputParam(e02param);
                Params.RegisterInputParam(e03param);


                Params.RegisterInputParam(e04param);

                extaxenabled = true;
            };

            // The layout change is announced first, then the solution is expired so it re-runs
            // against the new inputs.
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }

        // Menu_ToggleCDIS...
        public void Menu_ToggleCDISClicked(Object sender, EventArgs e)
        {
            interpolation = "C_DIS";
            this.Message = "C_DIS";
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }

        // Menu_ToggCORI...
        public void Menu_ToggleCORIClicked(Object sender, EventArgs e)
        {
            interpolation = "C_ORI";
            this.Message = "C_ORI";
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }

        // Menu_ToggleNoInt...
        public void Menu_ToggleNoIntClicked(Object sender, EventArgs e)
        {
            // An empty string is what the No Interpolation choice passes on to PRC_CIRMoves.
            interpolation = "";
            this.Message = "";
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }


        // Alterable Input Params
        Param_Plane plnparam = new Param_Plane();
        /// <summary>
        /// These are kept as fields so the constructor, the toggle and the scheduled
        /// re-registration all work on the same objects.
        /// </summary>
        Param_Number speedparam = new Param_Number();
        Param_Number e01param = new Param_Number();
        Param_Number e02param = new Param_Number();
        Param_Number e03param = new Param_Number();
        Param_Number e04param = new Param_Number();

        /// <summary>
        /// This is an interface member; the inputs are added and removed only by the menu handlers.
        /// </summary>
        public void VariableParameterMaintenance()
        {
            // Method should be empty as Number of parameters is STATIC
        }

        // Input and output registration for component
        #region Input and output

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            VariableParameterMaintenance();
            // Inputs are registered through Params instead of pManager, and only PLN (index 0) and
            // VEL (index 1) are registered here.
            Params.RegisterInputParam(plnparam);
            Params.RegisterInputParam(speedparam);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command containing a CIR movement", GH_ParamAccess.item);
        }

        #endregion

        // Core Solution: this is where the magic happens!
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // :::::: INPUT DECLARATION ::::::
            // Override-base Declaration
            int i;
            List<Plane> planeList = new List<Plane>();
            

            // Because the result of GetData for speed is ignored, -1.0 reaches PRC_CIRMoves
            // whenever VEL is not connected.
            double SetSpeed = -1.0;
 
            // A missing plane list stops the solution with no output.
            if (!DA.GetDataList(0, planeList)) { return; }
            DA.GetData(1, ref SetSpeed);

            // NaN is what reaches PRC_CIRMoves for any axis that is disabled, unconnected or
            // empty.
            double E01 = double.NaN;
            double E02 = double.NaN;
            double E03 = double.NaN;
            double E04 = double.NaN;

            try
            {
                if (extaxenabled && PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true)
                {
                    E01 = FirstAxisValue(DA, 2);
                    E02 = FirstAxisValue(DA, 3);
                    E03 = FirstAxisValue(DA, 4);
                    E04 = FirstAxisValue(DA, 5);
                }
            }
            catch (Exception ex)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, ex.Message);
                // If reading failed while axes should be shown and their inputs are missing, the
                // inputs are re-registered after this solution and the solution expired to retry
                // with a matching layout.
                GH_Document doc = OnPingDocument();
                if (extaxenabled && PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == true && Params.Input.Count == 2 && doc != null)
                {
                    // Inputs are not changed inside the running solution. The change is queued to
                    // run before the next scheduled solution, one millisecond later.
                    doc.ScheduleSolution(1, d =>
                    {
                        // This guard stops duplicate registration if the inputs were already
                        // restored before the callback runs.
                        if (Params.Input.Count != 2) { return; }
                        Params.RegisterInputParam(e01param);
                        Params.RegisterInputParam(e02param);
                        Params.RegisterInputParam(e03param);
                        Params.RegisterInputParam(e04param);
                        Params.OnParametersChanged();

                        // The expiry passes false because the scheduled solution that follows
                        // recomputes anyway.
                        ExpireSolution(false);
                    });
                }
            }


            // SUPER SHORT:
            int count = planeList.Count;
            // Two or four planes, for example, produce a warning and no output.
            if (count != 3) { AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide three planes to define the arc!"); return; }

            for (i = 0; i < count; i++)
            {
                Plane pln = planeList[i];
                // The first invalid plane stops the solution, and its index is reported.
                if (!pln.IsValid) { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Invalid plane found at index " + i.ToString() + ", check your input data!"); return; }
            }

            // Message is refreshed on every solve, which also shows a value restored by Read,
            // where Message is not set.
            this.Message = interpolation;

            // PRC function [PRC_Commands.PRC_CIRMoves(planes, external axes, speed, interpolation)]
            List<LorvaLin.Geometry.Plane> prcplnList = new List<LorvaLin.Geometry.Plane>();
            foreach (Plane item in planeList)
                prcplnList.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Plane(item));

            // The planes are passed in input order as the three arc planes, together with the four
            // axis values, speed and interpolation.
            List<PRC_CommandData> prcmovePTP = JallaRia.PRC_Commands.PRC_CIRMoves(prcplnList[0],prcplnList[1],prcplnList[2],E01,E02,E03,E04,SetSpeed,interpolation);
            List<PRC_IOClasses.GH_PRC_CommandData> GH_prcmovePTP = new List<PRC_IOClasses.GH_PRC_CommandData>();
            // Each returned command is wrapped so Grasshopper can carry it on the COMMAND output.
            foreach (PRC_CommandData item in prcmovePTP) GH_prcmovePTP.Add(new PRC_IOClasses.GH_PRC_CommandData(item));
            DA.SetDataList(0, GH_prcmovePTP);

        }

        private static double FirstAxisValue(IGH_DataAccess DA, int index)
        {
            List<double> values = new List<double>();
            // Only the first value counts, so an input of 5, 7 gives 5; a missing or empty input
            // gives NaN.
            return (DA.GetDataList(index, values) && values.Count > 0) ? values[0] : double.NaN;
        }

        // Additional Component attributes
        #region Additional

        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.circ_move; } }
        public override Guid ComponentGuid { get { return new Guid("{3b56c6b2-c318-4374-a77e-c044ee212854}"); } }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The menu state is saved alongside the base component data, so a reopened document
            // restores both settings.
            writer.SetBoolean("extaxenabled", extaxenabled);
            writer.SetString("interpolation", interpolation);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // Files saved without this key throw, and the catch falls back to false.
                extaxenabled = reader.GetBoolean("extaxenabled");
            }
            catch
            {
                extaxenabled = false;
            }
            if (extaxenabled == true)
            {
                // The flag is cleared so the toggle takes its enable branch, registers the four
                // axis inputs and sets the flag back to true.
                extaxenabled = !extaxenabled;
                Menu_ShowExtAxClicked(this, EventArgs.Empty);
            }

            try
            {
                interpolation = reader.GetString("interpolation");
            }
            catch
            {
                // Without a stored value, interpolation falls back to C_DIS, matching the field
                // default.
                interpolation = "C_DIS";
            }

            // The base Read runs after the axis inputs have been rebuilt.
            return base.Read(reader);
        }

        #endregion
    }
}
