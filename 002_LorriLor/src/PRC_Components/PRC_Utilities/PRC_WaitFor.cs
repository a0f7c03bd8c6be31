/*
 * Produces a single KUKA|prc wait-for command that halts the robot until the digital input
 * numbered by the integer input is triggered; it follows the same build-and-wrap steps as the
 * timed wait component but takes an input number instead of a duration.
 */
using System;
using Grasshopper.Kernel;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_WaitFor : GH_Component
    {
        public PRC_WaitFor() : base
            (
              "Wait For Digital Input - KUKA|prc"
            , "WAIT FOR"
            , "Stops the robot until a digital input is triggered."
            , "KUKA|prc"
            , "05 | Utilities"
            )
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The input number defaults to 1 and is handed to PRC_Commands.PRC_WaitFor as given;
            // this component does no range check on it.
            pManager.AddIntegerParameter("Digital Input", "DIG IN", "The robot stops until the digital input is triggered.", GH_ParamAccess.item, 1);
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new LorriLor.PRC_IOClasses.GH_PRC_CommandData_param(), "KUKA|prc Wait For Command", "CMD", "KUKA|prc Wait For command.", GH_ParamAccess.item);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int dInput = 1;
            if (!DA.GetData(0, ref dInput)) { return; }
            // Wrapping the command in the goo type lets it join other commands on the shared
            // command parameter type.
            LorriLor.PRC_IOClasses.GH_PRC_CommandData prcCommand = new LorriLor.PRC_IOClasses.GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_WaitFor(dInput));
            DA.SetData(0, prcCommand);
        }
        /// <summary>
        /// The icon is the same resource as the timed wait component's; the distinct ComponentGuid
        /// below is what tells the two components apart in saved definitions.
        /// </summary>
        protected override System.Drawing.Bitmap Icon { get { return LorriLor.Properties.Resources.wait; } }
        public override Guid ComponentGuid { get { return new Guid("{5c4eb1eb-a933-4075-86e1-9c73a1aa6064}"); } }
        public override GH_Exposure Exposure { get { return GH_Exposure.primary; } }
    }
}
