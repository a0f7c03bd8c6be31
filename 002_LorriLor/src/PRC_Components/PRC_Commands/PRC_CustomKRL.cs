/*
 * Grasshopper component that takes a single text input holding KRL code and passes it unchanged to
 * JallaRia's PRC_KRL command factory. It wraps the result as a KUKA|prc command on its one output,
 * without checking whether the text is valid KRL.
 */
using System;
using System.Drawing;
using JallaRia;
using LorriLor.PRC_IOClasses;
using Grasshopper.Kernel;
using LorriLor.Properties;

namespace LorriLor.PRC_Components.PRC_Commands
{
    public class PRC_CustomKRL : GH_Component
    {
        public PRC_CustomKRL() : base("KRL Code - KUKA|prc", "KRL CODE", "The KRL Code component will take the provided text and write it at the according position into the KRL file. Only provide valid KUKA code, as the entire file will otherwise fail to execute at the robot. For more details on KRL refer e.g. to the KUKA Expert Programming Manual (PDF via Google).", "KUKA|prc", "01 | Core")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("KRL as Text", "KRL", "Input text will be written into the KRL file by the KUKA|prc Core component.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "COMMAND", "KUKA|prc command with a custom KRL command", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string krl = "";
            // When the input has no value, the method returns before setting any output, so
            // nothing is emitted downstream.
            if (!DA.GetData(0, ref krl)) { return; }
            
            // The command is wrapped in GH_PRC_CommandData so it can travel through the command
            // parameter registered as output 0.
            GH_PRC_CommandData controller = new GH_PRC_CommandData(JallaRia.PRC_Commands.PRC_KRL(krl));
            DA.SetData(0, controller);
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override Bitmap Icon => Resources.krlcmd;

        /// <summary>
        /// Grasshopper identifies the component in saved documents by this fixed GUID, so changing
        /// it would stop existing files from resolving this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{11a46c3d-20c1-4a57-b704-bce0ea919cef}");
    }
}
