/*
 * Grasshopper component that turns four analogue output values and a continuous-movement flag into
 * one KUKA|prc command. SolveInstance reads the five inputs in order and checks each analogue
 * value against -1.0 to 1.0. It then passes all of them to JallaRia.PRC_Commands.PRC_AnOutLEGACY
 * and wraps the result for the single COMMAND output. A value outside the range raises an error
 * message but does not stop the command from being built.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

using System.Drawing;
using Rhino.Geometry;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Grasshopper;

using LorvaLin.PRC_Classes;
using JallaRia;

namespace LorriLor.PRC_Components.PRC_Commands
{
    /// <summary>
    /// The Exposure override below returns hidden, so the component does not appear on the toolbar.
    /// </summary>
    public class PRC_AnOutLEGACY : GH_Component
    {
        
        // Class constructors
        public PRC_AnOutLEGACY()
          : base("OLD Analogue Output - KUKA|prc", "ANALOGUE OUT",
              "Changes the state of an analogue output.",
              "KUKA|prc", "05 | Utilities")
        {
        }

        // Input and output registration for component
        #region Input and output

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Each analogue input defaults to 0.0, so an unconnected input still supplies a value;
            // the -1.0 to 1.0 range is only checked in SolveInstance.
            pManager.AddNumberParameter("Analogue Out 1", "AN 1", "Set Analogue Out Nr. 1 as a value between -1.0 and 1.0", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Analogue Out 2", "AN 2", "Set Analogue Out Nr. 2 as a value between -1.0 and 1.0", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Analogue Out 3", "AN 3", "Set Analogue Out Nr. 3 as a value between -1.0 and 1.0", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Analogue Out 4", "AN 4", "Set Analogue Out Nr. 4 as a value between -1.0 and 1.0", GH_ParamAccess.item, 0.0);
            // Defaults to false, which means the robot stops while the output switches.
            pManager.AddBooleanParameter("Continuous Movement", "CONT", "Output will be switched without stopping the robot if this option is enabled", GH_ParamAccess.item, false);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command setting analogue outputs", GH_ParamAccess.item);
        }

        #endregion

        // Core Solution: this is where the magic happens!
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Override-base Declaration
            PRC_IOClasses.GH_PRC_CommandData PRC_CommandData = new PRC_IOClasses.GH_PRC_CommandData();
            // The locals are initialised only so they can be passed by ref; each one is
            // overwritten by its GetData call.
            double PRC_SetAnalogGOut01 = 0; double PRC_SetAnalogGOut02 = 0; double PRC_SetAnalogGOut03 = 0; double PRC_SetAnalogGOut04 = 0; bool PRC_IsMoveCont = false;

            // :::::: GETDATA SEGMENT ::::::
            if (!DA.GetData(0, ref PRC_SetAnalogGOut01)) { return; }
            // Any failed read ends the solution early with no output, and the remaining inputs are
            // not read.
            if (!DA.GetData(1, ref PRC_SetAnalogGOut02)) { return; }
            if (!DA.GetData(2, ref PRC_SetAnalogGOut03)) { return; }
            if (!DA.GetData(3, ref PRC_SetAnalogGOut04)) { return; }
            if (!DA.GetData(4, ref PRC_IsMoveCont)) { return; }
            
            // :::::: ERROR CHECKING ::::::
            #region Error Checking

            // Checking AN Values as members in the volume
            if (PRC_SetAnalogGOut01 > 1.0 ||
                PRC_SetAnalogGOut01 < -1.0 ||
                PRC_SetAnalogGOut02 > 1.0 ||
                PRC_SetAnalogGOut02 < -1.0 ||
                PRC_SetAnalogGOut03 > 1.0 ||
                PRC_SetAnalogGOut03 < -1.0 ||
                PRC_SetAnalogGOut04 > 1.0 ||
                PRC_SetAnalogGOut04 < -1.0
                )
            { AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Only provide values between -1.0 and 1.0 for the analogue output."); }

            #endregion

            // :::::: COMPONENT SPECIFIC FUNCTION ::::::
            // External C# Function
            PRC_CommandData = new PRC_IOClasses.GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_AnOutLEGACY(PRC_SetAnalogGOut01,
                PRC_SetAnalogGOut02, PRC_SetAnalogGOut03, PRC_SetAnalogGOut04, PRC_IsMoveCont));

            // This line is reached even after the range error above, so an input such as 1.5 still
            // yields a command alongside the error message.
            DA.SetData(0, PRC_CommandData);    // outputting attribute
        }

        // Additional Component attributes
        #region Additional

       
        public override GH_Exposure Exposure { get { return GH_Exposure.hidden; } }
        /// <summary>
        /// The icon is shared through the project resources as analogueio.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return Properties.Resources.analogueio; } }
        /// <summary>
        /// The GUID identifies this component in saved documents and must stay constant for those
        /// documents to load.
        /// </summary>
        public override Guid ComponentGuid { get { return new Guid("{d19a0fc6-e0dd-4a23-b2fb-5d0499ef2e3a}"); } }

        #endregion
    }
}
