/*
 * Builds a robot tool object for Grasshopper from an optional list of meshes plus an XYZABC offset
 * and tool number that the user enters in a separate settings window. The window can be opened
 * three ways: the context menu item, the "Set Tool" button drawn by Attributes_CustomTool, or a
 * double-click on the component. Each way goes through showtoolmenu. When the window reports new
 * values, PRC_ToolUpdated copies them into the fields and expires the solution, and SolveInstance
 * then packages the fields and meshes into the output tool. The fields are saved and restored
 * through Write/Read so the settings survive reopening the document.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using Rhino.Geometry;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using JallaRia.Win;
using JallaRia;
using JallaRia.Win.GUI;
using Mesh = Rhino.Geometry.Mesh;

namespace LorriLor.PRC_Components.PRC_Tools
{
    /// <summary>
    /// Wrapper for Grasshopper-Rhino
    /// </summary>
    public class PRC_CustomTool : GH_Component
    {
        /// <summary>
        /// Toolmenu
        /// </summary>
        public KUKAprc_CustomToolGUI toolmenu = null;

        /// <summary>
        /// values from toolmenu
        /// </summary>
        private double toolvalx, toolvaly, toolvalz, toolvala, toolvalb, toolvalc;
        /// <summary>
        /// Filled from the settings window event and saved and restored with the document.
        /// </summary>
        private string configdat = "";
        /// <summary>
        /// Initial tool number handed to the settings window before the user has set any values.
        /// </summary>
        private int toolid = 6;
        /// <summary>
        /// Gates SolveInstance: it becomes true only through PRC_ToolUpdated or when Read loads a
        /// stored true value.
        /// </summary>
        private bool valuesset = false;
        /// <summary>
        /// Passed both to the settings window and to the tool constructor in SolveInstance; it is
        /// replaced whenever the window reports new values.
        /// </summary>
        private bool isExternal = false;

        /// <summary>
        /// Initializes a new instance of the PRC_CustomTool class.
        /// </summary>
        public PRC_CustomTool()
            : base("Custom Tool - LANDALIA|prc", "CUSTOM TOOL",
                "Defines a custom tool. Plugin a flattened list of meshes (optional: assign mesh colors) and then double-click the component to set the XYZABC values of the tool as well as its number. You can get the actual tool number and XYZABC values after you have calibrated the tool at the physical robot.",
                "LANDALIA|prc", "03 | Virtual Tool")
        { }

        /// <summary>
        /// Add additional entries to contextmenu, eg open toolmenu etc
        /// </summary>
        /// <param name="menu"></param>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // Routes to the same showtoolmenu used by the canvas button and double-click, so all
            // three entry points share one window.
            GH_DocumentObject.Menu_AppendItem(menu, "Tool Settings", Menu_ToggleDisplayClicked, Properties.Resources.customtool, true, false);
        }

        /// <summary>
        /// Additional contextmenu entries trigger this event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Menu_ToggleDisplayClicked(Object sender, EventArgs e)
        {
            showtoolmenu();
        }

        /// <summary>
        /// Creates the window lazily on first use from the current field values; later calls reuse
        /// that instance, so values loaded afterwards by Read are not pushed into a window that
        /// already exists.
        /// </summary>
        public void showtoolmenu()
        {

            if (this.toolmenu == null)
            {              
                
                this.toolmenu = new KUKAprc_CustomToolGUI(this.toolvalx, this.toolvaly, this.toolvalz, this.toolvala, this.toolvalb,this.toolvalc, this.toolid, this.isExternal);
                this.toolmenu.Topmost = true;

                // The handler is attached only when the window is created, so repeated opens never
                // subscribe it twice.
                this.toolmenu.tool_Updated += new EventHandler<PRC_ToolUpdatedEventArgs>(PRC_ToolUpdated);
                this.toolmenu.Show();
            }
            else
            {
                // Show makes a hidden window visible again and Activate brings it to the front.
                this.toolmenu.Show();
                this.toolmenu.Activate();
            }
            

      
        }

        private void PRC_ToolUpdated(object sender, PRC_ToolUpdatedEventArgs e)
        {
            if (e != null)
            {
                // Events with no tool values are ignored: the fields stay unchanged and no
                // recompute is triggered.
                if (e.toolVals != null)
                {
                    this.toolvalx = e.toolVals.x_val;
                    this.toolvaly = e.toolVals.y_val;
                    this.toolvalz = e.toolVals.z_val;
                    this.toolvala = e.toolVals.a_val;
                    this.toolvalb = e.toolVals.b_val;
                    this.toolvalc = e.toolVals.c_val;
                    this.toolid = e.toolVals.index_val;
                    this.configdat = e.configdat;
                    isExternal = e.isExternal;
                    // Once set, the flag is what lets SolveInstance produce output instead of the
                    // warning.
                    valuesset = true;
                    // Expiring with recompute makes the output reflect the new values right away.
                    this.ExpireSolution(true);
                }


            }
        }
        
        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // List access delivers all meshes in a single SolveInstance call, and the optional
            // flag lets a tool be defined with no geometry at all.
            pManager.AddMeshParameter("Custom Tool Geometry", "GEOMETRY", "Custom tool geometry, tool axis has to be along positive X-axis", GH_ParamAccess.list);
            pManager[0].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            
            pManager.AddParameter(new GH_PRC_ToolData_param(), "LANDALIA|prc Tool", "TOOL", "LANDALIA|prc Tool", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve deomdata and store results.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // tool man. data
            PRC_CartesianVals toolvals = new PRC_CartesianVals(toolvalx, toolvaly, toolvalz, toolvala, toolvalb,toolvalc, toolid);
            
            // tool meshes      
            List<Mesh> toolgeommesh = new List<Mesh>(); 
            // GetDataList returns false when the optional input is empty, so an empty list is used
            // and the tool is built without geometry.
            if (!DA.GetDataList(0, toolgeommesh))
            {
                toolgeommesh = new List<Mesh>();
            }

            // This check runs after the meshes are read but before anything is built; returning
            // here leaves the output unset, so downstream components receive nothing.
            if (valuesset == false)
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Set the tool properties via right-click/settings before proceeding");
                return;
            }

            // the final geometry obj to send
            PRC_MeshCollection toolgeom = new PRC_MeshCollection();

            // Running total of vertices across all non-null meshes, used only for the performance
            // remark below.
            int vertrawcount = 0;

            if (toolgeommesh != null && toolgeommesh.Count > 0)
            {
                foreach (Mesh mesh in toolgeommesh)
                {
                    // Null entries are skipped entirely and add nothing to the vertex count.
                    if (mesh != null)
                    {
                        vertrawcount += mesh.Vertices.Count;
                        LorvaLin.Geometry.Color meshcol = new LorvaLin.Geometry.Color();
                        // Only the first vertex color is used for the whole mesh, so a mesh whose
                        // vertices are red then blue is treated as entirely red.
                        if (mesh.VertexColors != null && mesh.VertexColors.Count > 0)
                        {
                            meshcol.A = mesh.VertexColors[0].A;
                            meshcol.R = mesh.VertexColors[0].R;
                            meshcol.G = mesh.VertexColors[0].G;
                            meshcol.B = mesh.VertexColors[0].B;
                        }
                        else
                        {
                            // A mesh without vertex colors passes a null color to the conversion
                            // instead of a default-constructed one.
                            meshcol = null;
                        }
                        
                        
                        // Every mesh goes into the high-resolution list of one collection, which
                        // is later wrapped as the single element of the list given to the tool.
                        toolgeom.highresmesh.Add(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(mesh, meshcol));
                    }
                }
            }

            // mesh geometry warning
            if(vertrawcount>4000)
            {
                // Triggered only above 4000; for example, meshes of 2500 and 1600 vertices total
                // 4100 and get the remark, while a total of exactly 4000 does not.
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Remark, "Your toolmesh has got " + vertrawcount.ToString() + " vertices, consider reducing the amount (ReduceMesh in Rhino) to improve performance");
            }

            // create tool object
            GH_PRC_ToolData toolout = new GH_PRC_ToolData(JallaRia.PRC_Tools.PRC_CustomTool(new List<PRC_MeshCollection>() { toolgeom }, toolvals, isExternal));

            // The tool is written to the single item output at index 0.
            DA.SetData(0, toolout);
        }

        /// <summary>
		/// Provides an Icon for every component that will be visible in the User Interface.
		/// Icons need to be 24x24 pixels.
		/// </summary>
        protected override Bitmap Icon
        {
            get
            {
                return Properties.Resources.customtool;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            // The fixed GUID identifies this component in saved documents.
            get { return new Guid("e0658ad1-5572-44a4-a152-7fb0202f3304"); }
        }

        public override GH_Exposure Exposure
        {
            get
            {
                return GH_Exposure.primary;
            }
        }

        #region archive check and create buttons

        /// <summary>
        /// The keys written here must match those in Read, or stored settings will not come back on
        /// load.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetDouble("toolvalx", this.toolvalx);
            writer.SetDouble("toolvaly", this.toolvaly);
            writer.SetDouble("toolvalz", this.toolvalz);
            writer.SetDouble("toolvala", this.toolvala);
            writer.SetDouble("toolvalb", this.toolvalb);
            writer.SetDouble("toolvalc", this.toolvalc);
            writer.SetInt32("toolid", this.toolid);
            writer.SetBoolean("valuesset", this.valuesset);
            writer.SetBoolean("isExternal", this.isExternal);
            writer.SetString("configdat", this.configdat);

            return base.Write(writer);
        }

        /// <summary>
        /// The first eight values are read without a guard, while isExternal and configdat are
        /// wrapped so that archives lacking those entries load as false and an empty string.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            
            
            toolvalx = reader.GetDouble("toolvalx");
            toolvaly = reader.GetDouble("toolvaly");
            toolvalz = reader.GetDouble("toolvalz");
            toolvala = reader.GetDouble("toolvala");
            toolvalb = reader.GetDouble("toolvalb");
            toolvalc = reader.GetDouble("toolvalc");
            toolid = reader.GetInt32("toolid");
            this.valuesset = reader.GetBoolean("valuesset");
            try
            {
                this.isExternal = reader.GetBoolean("isExternal");
            }
            catch
            {
                this.isExternal = false;
            }

            try
            {
                this.configdat = reader.GetString("configdat");
            }
            catch
            {
                this.configdat = "";
            }
                
            // The base class restores the remaining component state after the custom fields.
            return base.Read(reader);
        }

        #region ui buttons

        /// <summary>
        /// Replaces the default attributes with the button-drawing ones and subscribes HandleButton
        /// to their click event each time attributes are created.
        /// </summary>
        public override void CreateAttributes()
        {

            base.CreateAttributes();

            m_attributes = new Attributes_CustomTool(this);

            (m_attributes as Attributes_CustomTool).PRCComponentclicked += new EventHandler<PRCComponentclickedArgs>(HandleButton);      
        }

        private void HandleButton(object sender, PRCComponentclickedArgs e)
        {
            // Only the "Tool" id is acted on, which is the id raised by a click on the drawn
            // button.
            if (e.buttonid == "Tool")
            {
                showtoolmenu();
            }
            
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Component attributes that add a 22-pixel strip below the standard box, draw a "Set Tool"
    /// button in it, and forward clicks on it to the component.
    /// </summary>
    public class Attributes_CustomTool : GH_ComponentAttributes
    {
        // my event
        public event EventHandler<PRCComponentclickedArgs> PRCComponentclicked;

        /// <summary>
        /// Raises the PRCComponentclicked event.
        /// </summary>
        protected virtual void OnPRCComponentclicked(PRCComponentclickedArgs e)
        {
            if (this.PRCComponentclicked != null)
            {
                PRCComponentclicked(this, e);
            }
        }


        public Attributes_CustomTool(GH_Component owner) : base(owner) { }

        /// <summary>
        /// Example: if the base layout gives a box at Y=100 with height 60, rec0 grows to height 82
        /// with its bottom at 182. The button strip then starts at Y=160 with height 22, and the -2
        /// inflation shrinks it to Y=162, height 18, inset 2 pixels on each side.
        /// </summary>
        protected override void Layout()
        {
            base.Layout();

            Rectangle rec0 = GH_Convert.ToRectangle(Bounds);
            rec0.Height += 22;

            Rectangle rec1 = rec0;
            rec1.Y = rec1.Bottom - 22;
            rec1.Height = 22;
            rec1.Inflate(-2, -2);


            Bounds = rec0;

            this.ButtonBoundsMenu = rec1;
        }

        private Rectangle ButtonBoundsMenu { get; set; }
        private Rectangle ButtonBoundsSave { get; set; }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            // render Set Tool Button
            if (channel == GH_CanvasChannel.Objects)
            {
                // Drawing only in the Objects channel renders the button once per redraw; the
                // capsule is disposed right after it is rendered.
                GH_Capsule button = GH_Capsule.CreateTextCapsule(this.ButtonBoundsMenu, this.ButtonBoundsMenu, GH_Palette.Black, "Set Tool", 2, 0);
                button.Render(graphics, Selected, Owner.Locked, false);
                button.Dispose();


            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {

                // The hit test uses canvas coordinates, the same space as Bounds, and returning
                // Handled consumes the click so the base class does not also process it.
                if (((RectangleF)ButtonBoundsMenu).Contains(e.CanvasLocation))
                {
                    PRCComponentclickedArgs args = new PRCComponentclickedArgs();
                    args.buttonid = "Tool";
                    OnPRCComponentclicked(args);

                    return GH_ObjectResponse.Handled;
                }
            }

            // Clicks outside the button, or with other mouse buttons, fall back to the default
            // behaviour.
            return base.RespondToMouseDown(sender, e);
        }

        /// <summary>
        /// A double-click anywhere on the component opens the settings window; Owner is the
        /// PRC_CustomTool passed in by CreateAttributes.
        /// </summary>
        public override GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e)
        {

            (this.Owner as PRC_CustomTool).showtoolmenu();
            return GH_ObjectResponse.Handled;
        }
    }

    /// <summary>
    /// Event data carrying the string id of the clicked button, which HandleButton compares against
    /// "Tool".
    /// </summary>
    public class PRCComponentclickedArgs : EventArgs
    {
        public string buttonid { get; set; }

        public PRCComponentclickedArgs()
        {
        }
    }
}
