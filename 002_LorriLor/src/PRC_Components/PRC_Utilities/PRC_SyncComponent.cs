using Grasshopper.Kernel;
using System;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorriLor.PRC_IOClasses;
using Rhino.Geometry;
using JallaRia;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// Emits a command that synchronises several robots using the chosen sync mode.
    /// </summary>
    public class PRC_SyncComponent : GH_Component
    {

        public PRC_SyncComponent()
            : base("Synchronize Robots - KUKA|prc",
                "SYNC",
                "Synchronizes multiple robots.",
                "KUKA|prc", 
                "05 | Utilities")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddIntegerParameter("Sync Mode", "MODE", "0 = Prog, 1 = Move, 2 = Fake", GH_ParamAccess.item, 0);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Sync Command", "SYNC", "KUKA|prc sync command.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {


            // Licence gate: without a valid membership the component reports an error and outputs
            // nothing.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@plugin-support.example");
                return;
            }
            
            int syncmode = 0;
   

            // The input has a default of 0, so this only returns early when the supplied data
            // cannot be read as an integer.
            if (!DA.GetData(0, ref syncmode)) { return; }

            PRC_RTSyncType syncparam;

            // Maps 0, 1 and 2 to Prog, Move and Fake; any other integer, including negatives,
            // falls back to NoWait, which the input description does not list.
            switch (syncmode)
            {
                case 0:
                    syncparam = PRC_RTSyncType.PROG;
                    break;

                case 1:
                    syncparam = PRC_RTSyncType.MOVE;
                    break;

                case 2:
                    syncparam = PRC_RTSyncType.FAKE;
                    break;

                default:
                    syncparam = PRC_RTSyncType.NOSYNC;
                    break;
            }

            PRC_CommandData syncCmd = JallaRia.PRC_Utilities.PRC_Sync(syncparam);

            DA.SetData(0, new GH_PRC_CommandData(syncCmd));
        }

        public override GH_Exposure Exposure
        {
            get
            {
                // The licence-aware helper decides the final exposure; secondary is only the
                // requested level.
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.secondary);
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get { return Properties.Resources.rt_psync; }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{cd69ae56-4fbc-4309-a4f7-dcadc5d960a9}"); }
        }

    }
}
