/*
 * A Grasshopper component drives one KUKAprc_mxA controller for mxAutomation, and its custom
 * attributes draw an "mxA Settings" button under the component. On each solve it checks
 * membership, reads inputs, writes robot and tool into the stored settings, and hands flags,
 * settings, commands and override speed to the controller. It then outputs a reference to that
 * controller. The settings window is opened from the context menu or the button; when the window
 * reports an update, the settings object is replaced and the solution expired. Settings are stored
 * as JSON in the document through Write and Read, and removing the component cleans up the
 * controller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper;
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Windows.Forms;
using LorriLor.PRC_IOClasses;
using LorvaLin;
using LorvaLin.PRC_Classes;
using LorvaLin.mxA;
using LorvaLin.mxA.mxA_Classes;
using JallaRia.Win.GUI;
using LorriLor.PRC_GH_Methods;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using System.Drawing;
using static LorriLor.PRC_GH_Methods.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_mxA
{
    public class PRC_mxASetup : GH_Component
    {
        /// <summary>
        /// The window is created on first request and reused afterwards, so its mxA_Updated
        /// subscription is made only once.
        /// </summary>
        private KUKAprc_mxAGUI mxA_Setup;
        /// <summary>
        /// Append additional menu items when component is right clicked
        /// </summary>
        /// <param name="menu"></param>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Open KUKA|prc Settings", Menu_ToggleDisplayClicked);
        }
        /// <summary>
        /// Opens the mxA settings window
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Menu_ToggleDisplayClicked(Object sender, EventArgs e)
        {
            mxA_ShowGUI();
        }
        public void mxA_ShowGUI()
        {
            // The current settings are passed only when the window is first built; later calls
            // just show and focus the existing window.
            if (mxA_Setup == null)
            {
                mxA_Setup = new KUKAprc_mxAGUI(mxA_Settings, null);
                mxA_Setup.Topmost = true;
                mxA_Setup.mxA_Updated += mxA_GUIUpdated;
                mxA_Setup.Show();
                return;
            }
            mxA_Setup.Show();
            mxA_Setup.Activate();
        }

        /// <summary>
        /// Updates with null arguments or null settings are ignored, so the stored settings stay as
        /// they were.
        /// </summary>
        private void mxA_GUIUpdated(object sender, mxA_UpdatedEventArgs e)
        {
            if (e != null)
            {
                if (e.mxA_GUISettings != null)
                {
                    mxA_Settings = e.mxA_GUISettings;
                    // Expiring with recompute makes the next solve send the new settings to the
                    // controller.
                    ExpireSolution(true);
                }
            }
        }

        public override void CreateAttributes()
        {
            // The base attributes are replaced right after, so the button event is wired to the
            // instance actually used by the canvas.
            base.CreateAttributes();
            Attributes_Custom attributes = new Attributes_Custom(this);
            attributes.mxAPRCComponentclicked += HandleButton;
            m_attributes = attributes;
        }

        private void HandleButton(object sender, PRCComponentclickedArgs e)
        {
            // This id must match the string set by Attributes_Custom.RespondToMouseDown, or the
            // click does nothing.
            if (e.buttonid == "mxASettings")
            {
                mxA_ShowGUI();
            }
        }

        private PRC_mxA_Settings mxA_Settings = new PRC_mxA_Settings();
        public string mxA_SerializedSettings = "";

        /// <summary>
        /// One controller lives for the component's lifetime, so its state carries over between
        /// solves and is shared with the LINK output.
        /// </summary>
        private KUKAprc_mxA mxA_Controller = new KUKAprc_mxA();

        /// <summary>
        /// Initializes a new instance of the PRC_mxASetup class.
        /// </summary>
        public PRC_mxASetup()
          : base("mxA Setup - KUKA|prc", "mxA SETUP", "Setup component for direct robot control via KUKA mxAutomation",
              "KUKA|prc", "06 | Online")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddBooleanParameter("GO", "GO", "Starts/Stops the server", GH_ParamAccess.item, false);
            pManager.AddBooleanParameter("RESET", "RESET", "Resets the program. Also use at startup.", GH_ParamAccess.item, false);
            pManager.AddParameter(new GH_PRC_RobotData_param(), "Robot", "ROBOT", "Currently connected robot.", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_ToolData_param(), "Tool", "TOOL", "Currently mounted tool.", GH_ParamAccess.item);
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "KUKA|prc Commands.", GH_ParamAccess.list);
            // The 0 to 100 range is only stated in the description; the value reaches the
            // controller through a cast to short.
            pManager.AddIntegerParameter("OV Speed", "OV", "Override speed. Provide a value between 0 and 100", GH_ParamAccess.item, 10);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_mxA_Reference_param(), "KUKA|prc mxA LINK", "LINK", "Links the mxAutomation core component with the visualization component.", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The check runs before inputs are read, so on failure the controller is not called
            // and nothing is output.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@prc-association.example");
                return;
            }
            bool server = false;
            bool reset = false;
            GH_PRC_RobotData GH_Robot = new GH_PRC_RobotData();
            GH_PRC_ToolData GH_Tool = new GH_PRC_ToolData();
            List<GH_PRC_CommandData> GH_CommandsIn = new List<GH_PRC_CommandData>();
            List<PRC_CommandData> CommandsIn = new List<PRC_CommandData>();
            int ov_speed = 10;

            // If any input yields no data, the solve stops here without calling the controller.
            if (!DA.GetData(0, ref server)) return;
            if (!DA.GetData(1, ref reset)) return;
            if (!DA.GetData(2, ref GH_Robot)) return;
            if (!DA.GetData(3, ref GH_Tool)) return;
            if (!DA.GetDataList(4, GH_CommandsIn)) return;
            if (!DA.GetData(5, ref ov_speed)) return;

            // Null command entries are dropped, and the remaining commands keep their input order.
            foreach (GH_PRC_CommandData val in GH_CommandsIn)
            {
                if (val == null)
                    continue;

                CommandsIn.Add(val.Value);
            }

            // Robot and tool from the inputs overwrite whatever the settings window set for them
            // on every solve.
            this.mxA_Settings.robot = new PRC_RobotData(GH_Robot.Value);
            this.mxA_Settings.tool = new PRC_ToolData(GH_Tool.Value);

            mxA_Controller.PRC_ControlmxA(server, reset, mxA_Settings, CommandsIn, (short)ov_speed);

            //Write Output
            DA.SetData(0, new GH_mxA_Reference(mxA_Controller));
        }

        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.primary);
        /// <summary>
        /// The controller is cleaned up before its reference is cleared, then base handling runs.
        /// </summary>
        public override void RemovedFromDocument(GH_Document document)
        {
            mxA_Controller.CleanUp();
            mxA_Controller = null;
            base.RemovedFromDocument(document);
        }
        /// <summary>
        /// Provides an Icon for the component.
        /// </summary>
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.mxAcomp;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{0f932065-fb24-42bc-a358-292119064789}"); }
        }

        /// <summary>
        /// If serializing the settings throws, the component is still written, only without the
        /// "mxAsettings" entry.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            try
            {
                writer.SetString("mxAsettings", Newtonsoft.Json.JsonConvert.SerializeObject(this.mxA_Settings));
                return base.Write(writer);
            }
            catch
            {
                return base.Write(writer);
            }
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Fresh defaults are set first, so they remain whenever reading or parsing the stored
            // entry throws.
            mxA_Settings = new PRC_mxA_Settings();
            try
            {
                mxA_Settings = Newtonsoft.Json.JsonConvert.DeserializeObject<PRC_mxA_Settings>(reader.GetString("mxAsettings"));
            }
            catch (Exception e)
            {
                // The exception text is discarded, so a failed settings read leaves no message and
                // the document still loads.
                e.Message.ToString();
            }
            return base.Read(reader);
        }
    }

    /// <summary>
    /// Attributes for custom buttons
    /// </summary>
    public class Attributes_Custom : GH_ComponentAttributes
    {
        /// <summary>
        /// Raised when the settings button is clicked; PRC_mxASetup subscribes to it in
        /// CreateAttributes.
        /// </summary>
        public event EventHandler<PRCComponentclickedArgs> mxAPRCComponentclicked;

        protected virtual void OnsPRCComponentclicked(PRCComponentclickedArgs e)
        {
            if (mxAPRCComponentclicked != null) mxAPRCComponentclicked(this, e);
        }

        public Attributes_Custom(GH_Component owner) : base(owner)
        {
        }
        /// <summary>
        /// After the base layout, the bounds grow by 22 pixels, and the button fills that bottom
        /// strip inset by 2 on each side; a 60-high component becomes 82 high with an 18-high
        /// button.
        /// </summary>
        protected override void Layout()
        {
            base.Layout();
            Rectangle rect = GH_Convert.ToRectangle(Bounds);
            rect.Height += 22;

            var buttonLeft = rect;
            buttonLeft.Y = buttonLeft.Bottom - 22;
            buttonLeft.Height = 22;
            buttonLeft.Inflate(-2, -2);

            Bounds = rect;
            ButtonBoundsMenu = buttonLeft;
        }

        Rectangle ButtonBoundsMenu { get; set; }
        Rectangle ButtonBoundsSave { get; set; }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            // The capsule is drawn only on the Wires channel pass and disposed right after
            // rendering.
            if (channel == GH_CanvasChannel.Wires)
            {
                GH_Capsule but1 = GH_Capsule.CreateTextCapsule(ButtonBoundsMenu, ButtonBoundsMenu, GH_Palette.Grey, "mxA Settings", 2, 0);
                // Selected and Owner.Locked are passed so the button shows the same selected and
                // locked look as its component.
                but1.Render(graphics, Selected, Owner.Locked, false);
                but1.Dispose();
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Converted to RectangleF so it can be tested against the float canvas location of
                // the click.
                RectangleF rec0 = ButtonBoundsMenu;
                if (rec0.Contains(e.CanvasLocation))
                {
                    var component_args = new PRCComponentclickedArgs();
                    component_args.buttonid = "mxASettings";
                    OnsPRCComponentclicked(component_args);
                    // Handled ends processing for clicks on the button; other clicks fall through
                    // to the base handler.
                    return GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseDown(sender, e);
        }
    }
    /// <summary>
    /// Custom Args
    /// </summary>
    public class PRCComponentclickedArgs : EventArgs
    {
        /// <summary>
        /// Identifies the clicked button; only "mxASettings" is set and checked in this code.
        /// </summary>
        public string buttonid { get; set; }
    }
}
