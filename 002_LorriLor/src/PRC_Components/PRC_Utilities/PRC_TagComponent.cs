/*
 * Grasshopper component that attaches a text tag to a single movement command so the command can
 * be identified later. After a license check, it reads the tag and the command. Anything that is
 * not a movement command is rejected with a warning. Otherwise the tag is stored through
 * JallaRia.PRC_Utilities.PRC_SetMetadata under the key "tag", and the returned command is wrapped
 * for output.
 */
using Grasshopper.Kernel;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorriLor.PRC_IOClasses;
using JallaRia;
using Rhino.Geometry;
using System;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_TagComponent : GH_Component
    {

        public PRC_TagComponent()
            : base("Tag - KUKA|prc",
                "TAG",
                "Tags a movement component so that you can identify it in the Analysis component, use e.g. for automatic optimization.",
                "KUKA|prc", 
                "05 | Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("KUKA|prc Command Tag", "TAG", "A tag that will be saved in the KUKA|prc command", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMD", "KUKA|prc command to tag.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Command", "CMD", "Tagged KUKA|prc command.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // The license check comes first, so no input is read and no output is produced for
            // unlicensed use.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@plugin-support.example");
                return;
            }

            GH_PRC_CommandData command = new GH_PRC_CommandData();
            string tag = "";

            // The tag is read before the command; if either is missing, the solve ends with no
            // output.
            if (!DA.GetData(0, ref tag)) { return; }
            if (!DA.GetData(1, ref command)) { return; }

            // A non-movement command produces a warning naming its cmdtype and no output; it is
            // not passed through unchanged.
            if (!AuxMethods.PRC_IsMovementCommand(command.getKUKAprcCommand()))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Only movement commands can be tagged. Skipping " + command.getKUKAprcCommand().cmdtype.ToString() + " command");
                return;
            }

            PRC_CommandData cmdData = new PRC_CommandData();
            // The metadata key is the fixed string "tag", so any code reading the tag back must
            // use that same key.
            GH_PRC_CommandData outCmd = new GH_PRC_CommandData(JallaRia.PRC_Utilities.PRC_SetMetadata(command.getKUKAprcCommand(), tag, "tag"));

            DA.SetData(0, outCmd);
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // The secondary placement goes through PRC_GH_SetComponentExposure, which decides
                // the exposure actually reported.
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary);
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.prctag; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{3d03b408-45ec-4ed2-86ed-55323215d2c9}"); }
        }
    }
}
