/*
 * Turns an analog output number and a value into a command, or raises a warning instead when the
 * value lies outside -1.0 to 1.0. SolveInstance reads both inputs and checks the range. It then
 * wraps the command from JallaRia.PRC_Commands.PRC_AnOut in a GH_PRC_CommandData on output 0.
 */
using System;
using System.Drawing;
using JallaRia;
using Grasshopper.Kernel;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class PRC_AnOut : GH_Component
    {
        public PRC_AnOut()
          : base("Analog Output - KUKA|prc", "ANALOG OUT", "Changes the state of an analogue output." ,"KUKA|prc","05 | Utilities")
        {
        }
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Analog Output Number", "ANOUT", "Number of output to set", GH_ParamAccess.item, 1);
            // The default of 0.0 means an unconnected STATE input still yields an in-range
            // command.
            pManager.AddNumberParameter("Output State", "STATE", "Set analogue output as a value between -1.0 and 1.0", GH_ParamAccess.item, 0.0);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new global::LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command setting analog outputs", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int outputnum = 1;
            double state = 0.0;
            // The two reads are nested, so if either returns false the output stays empty and no
            // message is added.
            if (DA.GetData(0, ref outputnum)) //Input (0) -Output nr.
            {
                if (DA.GetData(1, ref state)) //Changes state of the Output
                {
                    {
                        // Both bounds are inclusive. 1.0 and -1.0 produce a command, while 1.0001
                        // or -1.5 only raise the warning and leave the output empty.
                        if(state > 1.0 | state < -1.0)
                        {
                            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only provide values between -1.0 and 1.0 for the analog output.");
                        }
                        else
                        {
                            // Output number and state are passed through unchanged; nothing here
                            // clamps or rounds them.
                            LorvaLin.PRC_Classes.PRC_CommandData cmd = JallaRia.PRC_Commands.PRC_AnOut(outputnum, state);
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
            get { return LorriLor.Properties.Resources.analogueio; }
        }
        public override Guid ComponentGuid
        {
            get
            {
                // Grasshopper matches saved definitions to this component by this id, so it must
                // not change.
                return new Guid("{bb6975eb-401a-48ea-b813-33cc86583e21}");
            }
        }

    }
}
