/*
 * Produces a single KUKA|prc wait command from one number, the pause the robot takes at that point
 * of the program, ready to be placed into a command sequence.
 */
using System;
using Grasshopper.Kernel;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_Wait : GH_Component
    {
        public PRC_Wait() : base
            (
              "Wait - KUKA|prc"
            , "WAIT"
            , "Stops the robot for a time provided in seconds."
            , "KUKA|prc"
            , "05 | Utilities"
            )
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The pause defaults to 1 and is passed to PRC_Commands.PRC_Wait unchanged, with no
            // range check here, so zero or negative values reach the command builder as given.
            pManager.AddNumberParameter("KUKA|prc Wait", "WAIT", "The robot will stop for a given time", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Wait Command", "CMD", "KUKA|prc Wait command.", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            double wait = 1;
            if (!DA.GetData(0, ref wait)) { return; }
            // The built command is wrapped in the plug-in's command goo type so it can travel on
            // the command parameter to downstream components.
            LorriLor.PRC_IOClasses.GH_PRC_CommandData prcCommand = new LorriLor.PRC_IOClasses.GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_Wait(wait));
            DA.SetData(0, prcCommand);
        }
        protected override System.Drawing.Bitmap Icon { get { return LorriLor.Properties.Resources.wait; } }
        public override Guid ComponentGuid { get { return new Guid("{69206d47-f3b1-4dbc-a856-ed9e02132955}"); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
    }
}
