/*
 * Keeps a retired play-button component loadable in Grasshopper. SolveInstance still reads its
 * four inputs, but it only posts a warning that the component is no longer supported and sets no
 * output. The class still holds playback machinery: sPRC_VisualLoop starts a cancellable
 * background task, a custom attributes object reports PlayButton clicks that expire the solution,
 * and savedtime is persisted through Write and Read.
 */
using System;
using System.Windows.Forms;
using System.Threading.Tasks;
using System.Threading;
using System.Drawing;
using LorriLor.PRC_IOClasses;
using Grasshopper.Kernel;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public partial class PRC_PlayComponent : GH_Component
    {
        /// <summary>
        /// Holds the most recently started background task; each call to sPRC_VisualLoop overwrites
        /// it.
        /// </summary>
        public Task visualtask;
        /// <summary>
        /// A single token source is created with the component and shared by every task, so once it
        /// is cancelled it stays cancelled for all later tasks too.
        /// </summary>
        CancellationTokenSource visualcts = new CancellationTokenSource();
        private enum PlaybackState { Running, Paused }
        private PlaybackState PlayState;
        public double savedtime;

        enum ClickedState { HasClicked, StandBy }
        ClickedState ButtonState = ClickedState.StandBy;

        /// <summary>
        /// Starts at 0; its simtime is the fallback value for the TIME input in SolveInstance.
        /// </summary>
        public PRC_GHSimTimeContainer simtimedata = new PRC_GHSimTimeContainer(0);
        GH_PRCNumber prcnum = new GH_PRCNumber();
        double simoutval = 1;

        public PRC_PlayComponent() : base("KUKA|prc Play", "PLAY", "Play-button for real-time simulation. Replaces the simulation slider by generating values between 0.0 and 1.0.", "KUKA|prc", "01 | Core")
        {
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddNumberParameter("Simulation Time", "TIME", "Simulation time in seconds. If no value is set the component will use the automatically transferred value. Core component needs to run after connecting the components.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Loop", "LOOP", "Loop simulation", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Frame Rate", "FPS", "Set the frame rate in frames per second. Leave empty to use dynamic FPS.", GH_ParamAccess.item);
            pManager.AddBooleanParameter("Reset", "RESET", "Reset simulation", GH_ParamAccess.item, false);
            pManager[0].Optional = true;
            pManager[2].Optional = true; 
        }
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRCNumber_param(), "Simulation Position", "SIM", "Number between 0.0 and 1.0 representing the current simulation stage. Replaces the manual simulation slider.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Starts a task on the default scheduler that waits time milliseconds and then calls
        /// sPRC_UpdateGHOutputs on that background thread. The token is checked only before the
        /// wait. Because the token is also passed to StartNew, a task started after cancellation
        /// never runs its body.
        /// </summary>
        public void sPRC_VisualLoop(int time)
        {
            visualtask = Task.Factory.StartNew(() =>
                                               {
                                                   if (visualcts.IsCancellationRequested)
                                                   {
                                                       visualcts.Token.ThrowIfCancellationRequested();
                                                   }
                                                   try
                                                   {
                                                       // Thread.Sleep takes milliseconds and blocks the
                                                       // pool thread for the whole wait, for example 40 for
                                                       // roughly 25 updates per second.
                                                       Thread.Sleep(time);
                                                       sPRC_UpdateGHOutputs();
                                                   }
                                                   catch (TaskCanceledException e)
                                                   {
                                                       var messag = e.Message;
                                                   }
                                               }, visualcts.Token, TaskCreationOptions.None, TaskScheduler.Default);
        }
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            bool loopplay = false;
            bool reset = false;
            double framerateval = -1;
            // Seeding t from simtimedata means an empty TIME input keeps the container's value,
            // because GetData does not overwrite on failure.
            double t = simtimedata.simtime;

            // Recreates the number object if it was cleared, so code after this point has one to
            // use.
            if (prcnum == null) prcnum = new GH_PRCNumber();
            DA.GetData(0, ref t);
            // Loop and reset both default to false, so these reads normally succeed; if one fails,
            // the solve ends before the warning is posted.
            if (!DA.GetData(1, ref loopplay)) return;
            DA.GetData(2, ref framerateval);
            if (!DA.GetData(3, ref reset)) return;

            // The warning is the only effect of a solve, and no output is set.
            AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "The component is no longer supported, please use the Play function in the Analysis window or an earlier KUKA|prc release.");
        }
        public override GH_Exposure Exposure
        {
            // Hidden exposure keeps the component off the toolbar, while definitions that already
            // contain it still load it by its GUID.
            get { return GH_Exposure.hidden; }
        }
        protected override System.Drawing.Bitmap Icon => Properties.Resources.playbutton;
        public override System.Guid ComponentGuid => new Guid("{20d9c0b0-8b0e-490a-aa44-6d5fefeff682}");

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // If writing savedtime throws, the catch still writes the base component data, so the
            // rest of the component is saved.
            try
            {
                writer.SetDouble("savedtime", this.savedtime);
                return base.Write(writer);
            }
            catch
            {
                return base.Write(writer);
            }
        }
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // The key must match the one used in Write, or the stored time cannot be found on
            // load.
            this.savedtime = reader.GetDouble("savedtime");
            return base.Read(reader);
        }

        //add button to component

        public override void CreateAttributes()
        {
            base.CreateAttributes();
            // The default attributes from base.CreateAttributes are replaced by Attributes_Custom.
            // The click handler is attached to that new object, so subscribing must come after the
            // replacement.
            this.m_attributes = new Attributes_Custom(this);
            ((Attributes_Custom)m_attributes).PRCComponentclicked += HandleButton;
        }

        void HandleButton(object sender, PRCComponentclickedArgs e)
        {
            // Only the button id "PlayButton" triggers anything; other ids are ignored.
            if (e.buttonid == "PlayButton")
            {
                ButtonState = ClickedState.HasClicked;
                // Records the click, then ExpireSolution(true) marks the component stale and asks
                // Grasshopper for a new solution right away.
                ExpireSolution(true);
            }
        }
    }
}
