/*
 * Builds a digital output command from an output number, a boolean state, a continuous-movement
 * flag and a tool-state integer. SolveInstance reads the four inputs in order. Only when every
 * read succeeds does it pass them to JallaRia.PRC_Commands.PRC_DigOut, wrapping the result in a
 * GH_PRC_CommandData on output 0.
 */
using System;
using System.Drawing;
using JallaRia;
using Grasshopper.Kernel;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class PRC_DigOut : GH_Component
    {
        public PRC_DigOut()
          : base("Digital Output - KUKA|prc", "DIGITAL OUT", "Changes the state of a digital output.","KUKA|prc","05 | Utilities")
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Digital Output Number", "DIGOUT", "Number of output to set", GH_ParamAccess.item,1);
            pManager.AddBooleanParameter("Output State", "STATE", "Set the digital output to either TRUE or FALSE", GH_ParamAccess.item, false);
            // Defaults to false, so an unconnected input passes false to the command.
            pManager.AddBooleanParameter("Continuous Movement", "CONT", "Output will be switched without stopping the robot if this option is enabled", GH_ParamAccess.item, false);
            // When nothing is connected, the default of -1 is passed to the command unchanged;
            // this class gives it no meaning of its own.
            pManager.AddIntegerParameter("Tool State", "TOOL", "Changes the tool state, e.g. open and closed gripper.", GH_ParamAccess.item, -1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Although declared with list access, the output receives a single command item from
            // SolveInstance.
            pManager.AddParameter(new global::LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command setting digital outputs", GH_ParamAccess.list);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int outputnum = 1;
            bool state = false;
            bool continuousmovement = false;
            int toolstate = -1;
            // Every input has a default, so these nested reads normally succeed. A read that
            // returns false at any level ends the chain and leaves the output empty without a
            // message.
            if (DA.GetData(0, ref outputnum)) //Input (0) -Output nr.
            {
                if (DA.GetData(1, ref state)) //Input (1) -Output State
                {
                    if (DA.GetData(2, ref continuousmovement)) //Input (2) -Continuous Movment
                    {
                        if (DA.GetData(3, ref toolstate)) //Input (3) -Tool State
                        {

                            // Arguments follow the input order: output number, state, continuous
                            // flag, tool state.
                            LorvaLin.PRC_Classes.PRC_CommandData cmd = JallaRia.PRC_Commands.PRC_DigOut(outputnum, state, continuousmovement, toolstate);
                            DA.SetData(0, new global::LorriLor.PRC_IOClasses.GH_PRC_CommandData(cmd));
                        }

                    }

                }

            }
        }
        /// <summary>
        /// Sets the component exposure. 
        /// </summary>
        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.primary; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get { return LorriLor.Properties.Resources.digitalio; }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // Saved definitions locate this component by this id, so changing it would break
                // loading of existing instances.
                return new Guid("{11da9158-173b-4e68-bd8b-cb17ce06155d}");
            }
        }
    }
}
