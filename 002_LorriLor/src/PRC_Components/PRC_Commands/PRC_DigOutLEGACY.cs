/*
 * Grasshopper component that reads eight boolean output states plus a continuous-movement flag and
 * wraps them, through JallaRia.PRC_Commands.PRC_DigOutLEGACY, into one KUKA|prc command on its
 * single output. Inputs are registered in a fixed order and SolveInstance reads them back by the
 * same indices, so the two lists must stay aligned.
 */
using System;

using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class PRC_DigOutLEGACY : GH_Component
    {
        public PRC_DigOutLEGACY()
            : base("OLD Digital Output - KUKA|prc", "DIGITAL OUT",
                 "Changes the state of a digital output.",
                 "KUKA|prc", "05 | Utilities") {}

        /// <summary>
        /// None of these nine inputs is marked optional, so each one needs a value before
        /// SolveInstance produces a command.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("Digital Out 1", "DIG 1", "Set Digital Output 1 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 2", "DIG 2", "Set Digital Output 2 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 3", "DIG 3", "Set Digital Output 3 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 4", "DIG 4", "Set Digital Output 4 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 5", "DIG 5", "Set Digital Output 5 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 6", "DIG 6", "Set Digital Output 6 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 7", "DIG 7", "Set Digital Output 7 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Digital Out 8", "DIG 8", "Set Digital Output 8 to either TRUE or FALSE", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Continuous Movement", "CONT", "Output will be switched without stopping the robot if this option is enabled", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command setting digital outputs", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool digitalout1 = false;
            bool digitalout2 = false;
            bool digitalout3 = false;
            bool digitalout4 = false;
            bool digitalout5 = false;
            bool digitalout6 = false;
            bool digitalout7 = false;
            bool digitalout8 = false;
            bool continuous = false;

            // Each read returns early when its input yields no value, so one missing input leaves
            // the output empty for this solution instead of sending a command with false defaults.
            if (!DA.GetData(0, ref digitalout1)) return;
            if (!DA.GetData(1, ref digitalout2)) return;
            if (!DA.GetData(2, ref digitalout3)) return;
            if (!DA.GetData(3, ref digitalout4)) return;
            if (!DA.GetData(4, ref digitalout5)) return;
            if (!DA.GetData(5, ref digitalout6)) return; 
            if (!DA.GetData(6, ref digitalout7)) return;
            if (!DA.GetData(7, ref digitalout8)) return;
            if (!DA.GetData(8, ref continuous)) return;

            // Arguments follow input order, outputs 1 to 8 and then the continuous flag;
            // reordering them here would switch the wrong outputs.
            var command = new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_DigOutLEGACY(digitalout1, digitalout2, digitalout3, digitalout4,
                digitalout5, digitalout6, digitalout7, digitalout8, continuous));

            DA.SetData(0, command);
        }

        protected override System.Drawing.Bitmap Icon {
            get
            {
                return Properties.Resources.digitalio;
            }
        }

        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper matches saved definitions to this component by this fixed GUID, so
                // changing it would stop existing files from finding it.
                return new Guid("{87f02760-b128-45dd-8d1c-ef7eb70b9c2b}");
            }
        }

        #region Register exposure
        /// <summary>
        /// Hidden exposure keeps the component off the toolbar while documents that already contain
        /// it still load.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;
        #endregion
    }
}
