/*
 * Grasshopper component that builds a robot with a rotary external axis from four inputs: a robot,
 * a rotation axis vector, a mesh for the fixed base and a mesh for the rotating table. The axis
 * root frame is not an input. Six text fields (X, Y, Z, A, B, C) hold it. The context menu edits
 * them, Enter in a menu box recomputes, and Read/Write keep them in the saved document.
 * SolveInstance checks membership, reads the inputs and colours the meshes. It then merges the
 * optional preview meshes, parses the six fields into the root frame and builds the axis through
 * the library. Finally it attaches the axis to robot data built from the input and wraps that as
 * the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
//GH Internal Libraries
using Grasshopper.Kernel;
using Rhino.Geometry;

//PRC Assebmly link
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using JallaRia;

//User Interface
using Grasshopper.GUI;

//PRC IO Classes
using LorriLor.PRC_IOClasses;

//PRC General Methods
using LorriLor.PRC_GH_Methods;
using Vector3d = Rhino.Geometry.Vector3d;
using Mesh = Rhino.Geometry.Mesh;




namespace LorriLor.PRC_Components.PRC_ExternalAxes
{
    public class PRC_TTCustom : GH_Component
    {
        public PRC_TTCustom()
            : base("Custom Turntable - KUKA|prc", "CUSTOM TT", "Customizable, vertical turntable.", "KUKA|prc", "02 | Virtual Robot")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // SolveInstance reads inputs by index (0 robot, 1 axis, 2 base, 3 turntable, 4
            // preview). Reordering these calls means changing those indices and the Optional index
            // below.
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Connect the robot that is to be connected with the rotary axis.", GH_ParamAccess.item);
            // The default vector gives this input a value when nothing is connected, so GetData on
            // index 1 still succeeds and the table turns about world Z.
            pManager.AddVectorParameter("Rotation Axis", "AXIS", "Vector defining the rotation axis of the rotary axis.", GH_ParamAccess.item, new Vector3d(0.0, 0.0, 1.0));
            pManager.AddMeshParameter("Rotary Axis Base", "BASE", "Mesh geometry representing the non-moving base of the vertical rotary axis.", GH_ParamAccess.item);
            pManager.AddMeshParameter("Rotary Axis Turntable", "TURNTABLE", "Mesh geometry representing the turntable of the vertical rotary axis.", GH_ParamAccess.item);
            pManager.AddMeshParameter("Turntable Preview Geometry", "GEO", "Optional. A mesh that represents the current geometry of the output. Used only for a better visualization of the turntable movement.", GH_ParamAccess.list);
            // Only the preview list is optional. Missing robot, axis, base or turntable data makes
            // SolveInstance return before any output is set.
            pManager[4].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot with turntable", "ROBOT", "Combined geometric and kinematic definition of robot and rotary axis.", GH_ParamAccess.item);
        }

        /// <summary>
        /// The root frame values are kept as raw strings and parsed only in SolveInstance. The
        /// defaults place the frame at X 1500, Y 0, Z 500 with zero rotations.
        /// </summary>
        string root_xval = "1500.0";
        string root_yval = "0.0";
        string root_zval = "500.0";
        string root_aval = "0.0";
        string root_bval = "0.0";
        string root_cval = "0.0";

        /// <summary>
        /// Populates the context menu of this component.
        /// </summary>
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // This item has no handler and serves as a heading above the six text boxes.
            GH_DocumentObject.Menu_AppendItem(menu, "Positioner Root Frame");

            // The lambda writes the field on every text change, while the key handler recomputes
            // only on Enter. Typed text is therefore stored even without Enter, but it takes
            // effect only at the next solution.
            GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "X Value").DropDown, root_xval, root_x_changed, (s, t) => root_xval = t, true).ToolTipText = "X-Value of the Root Frame";
            GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "Y Value").DropDown, root_yval, root_y_changed, (s, t) => root_yval = t, true).ToolTipText = "Y-Value of the Root Frame";
            GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "Z Value").DropDown, root_zval, root_z_changed, (s, t) => root_zval = t, true).ToolTipText = "Z-Value of the Root Frame";
            GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "A Value").DropDown, root_aval, root_a_changed, (s, t) => root_aval = t, true).ToolTipText = "A-Value of the Root Frame";
            GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "B Value").DropDown, root_bval, root_b_changed, (s, t) => root_bval = t, true).ToolTipText = "B-Value of the Root Frame";
            GH_DocumentObject.Menu_AppendTextItem(GH_DocumentObject.Menu_AppendItem(menu, "C Value").DropDown, root_cval, root_c_changed, (s, t) => root_cval = t, true).ToolTipText = "C-Value of the Root Frame";

            GH_DocumentObject.Menu_AppendSeparator(menu);
        }

        //METHODS
        #region
        private void root_x_changed(GH_MenuTextBox sender, KeyEventArgs e)
        {
            // Other keys are ignored. On Enter the box text is stored (the lambda has already
            // written the same text) and the solution is expired, so the new root frame is used at
            // once.
            if (e.KeyCode != Keys.Enter) return;
            root_xval = sender.Text;
            this.ExpireSolution(true);
        }

        private void root_y_changed(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_yval = sender.Text;
            this.ExpireSolution(true);
        }

        private void root_z_changed(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_zval = sender.Text;
            this.ExpireSolution(true);
        }
        private void root_a_changed(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_aval = sender.Text;
            this.ExpireSolution(true);
        }

        private void root_b_changed(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_bval = sender.Text;
            this.ExpireSolution(true);
        }

        private void root_c_changed(GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_cval = sender.Text;
            this.ExpireSolution(true);
        }

        #endregion

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // When the membership check fails, an error message is shown and no output is set, so
            // downstream components receive no robot.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@prc-vendor.example");
                return;
            }

            //Initialize
            GH_PRC_RobotData GH_robot = new GH_PRC_RobotData();
            // These start values are placeholders. Each GetData below either overwrites them or
            // makes the method return.
            Rhino.Geometry.Mesh rotaryBaseMesh = new Mesh();
            Rhino.Geometry.Mesh rotaryTurntableMesh = new Mesh();
            Vector3d rotAxis = new Vector3d(0, 0, 1);
            List<Mesh> GH_PairedMeshes = new List<Mesh>();

            //Read inputs
            if (!DA.GetData(0, ref GH_robot)) { return; }
            if (!DA.GetData(1, ref rotAxis)) { return; }
            if (!DA.GetData(2, ref rotaryBaseMesh)) { return; }
            if (!DA.GetData(3, ref rotaryTurntableMesh)) { return; }


            //Read optional input
            Color baseCol = Color.Gray;
            Color ttCol = Color.DarkGray;
            // Each mesh is passed on with a single colour: its first vertex colour when it has
            // any, otherwise gray for the base and dark gray for the table. Example: a base with
            // vertex 0 red and vertex 1 blue is converted with red.
            if (rotaryBaseMesh.VertexColors != null)
            {
                if (rotaryBaseMesh.VertexColors.Count > 0)
                {
                    baseCol = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(rotaryBaseMesh.VertexColors[0]);
                }
            }
            if (rotaryTurntableMesh.VertexColors != null)
            {
                if (rotaryTurntableMesh.VertexColors.Count > 0)
                {
                    ttCol = PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Color(rotaryTurntableMesh.VertexColors[0]);
                }
            }
            // The return value is ignored, so with nothing connected the list simply stays empty.
            DA.GetDataList(4, GH_PairedMeshes);

            //Component methods
            PRC_RobotData robot = new PRC_RobotData(GH_robot.getKUKAprcRobot());
            PRC_MeshCollection Prc_rotaryBaseMeshCollection = new PRC_MeshCollection(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(rotaryBaseMesh, baseCol));
            PRC_MeshCollection Prc_rotaryTurntableMeshCollection = new PRC_MeshCollection(PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(rotaryTurntableMesh, ttCol));

            Rhino.Geometry.Mesh GH_previewMesh = new Mesh();
            // All preview meshes are joined into one mesh. An empty list yields an empty mesh,
            // which is still passed to the axis.
            foreach (Mesh m in GH_PairedMeshes)
            {
                GH_previewMesh.Append(m);
            }
            // The six strings are parsed in the order X, Y, Z, A, B, C into the root frame. The
            // converted axis vector, base, turntable and merged preview mesh follow in the order
            // the library call takes them.
            PRC_ExtAxData rotaryAxis = JallaRia.PRC_ExternalAxes.PRC_TTCustom(new PRC_CartesianVals(PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_xval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_yval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_zval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_aval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_bval), PRC_GH_Methods.PRC_GH_Methods.PRC_ParseRootValue(root_cval),0), PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Vector(rotAxis), Prc_rotaryBaseMeshCollection, Prc_rotaryTurntableMeshCollection, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Mesh(GH_previewMesh));


            // The axis is attached to the robot data built from the input, and that object is
            // wrapped as the single output.
            robot.AttachExternalAxis(rotaryAxis);
            //Set outputs
            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.tertiary);

        protected override System.Drawing.Bitmap Icon => Properties.Resources.TTCustom;

        public override Guid ComponentGuid => new Guid("{dd684513-0322-429c-96cd-99332df89325}");

        /// <summary>
        /// Keys match those Write stores. Anything thrown is caught, so fields read before a
        /// failure keep their new values and the rest keep their current ones. base.Read runs
        /// either way.
        /// </summary>
        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                root_xval = reader.GetString("root_xval");
                root_yval = reader.GetString("root_yval");
                root_zval = reader.GetString("root_zval");
                root_aval = reader.GetString("root_aval");
                root_bval = reader.GetString("root_bval");
                root_cval = reader.GetString("root_cval");
            }
            catch
            {

            }
            return base.Read(reader);

        }
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // These keys must match the ones in Read, or saved root frame values will not be
            // restored.
            writer.SetString("root_xval", root_xval);
            writer.SetString("root_yval", root_yval);
            writer.SetString("root_zval", root_zval);
            writer.SetString("root_aval", root_aval);
            writer.SetString("root_bval", root_bval);
            writer.SetString("root_cval", root_cval);
            
            return base.Write(writer);

        }

        
    }
}
