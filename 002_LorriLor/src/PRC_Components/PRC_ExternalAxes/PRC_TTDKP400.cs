/*
 * Grasshopper component that adds two external axes, built by
 * JallaRia.PRC_ExternalAxes.PRC_TTDKP400, to an incoming robot definition. The root frame of the
 * positioner lives as six text fields that the context menu edits. Two booleans toggled from the
 * menu are also passed in. Each menu change calls ExpireSolution, which reruns SolveInstance.
 * SolveInstance parses the six strings, merges the optional preview meshes and attaches the two
 * returned axes. Write and Read store all eight fields, so the settings stay with the saved
 * definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using LorvaLin.PRC_Classes;

using Grasshopper.Kernel;
using LorriLor.PRC_IOClasses;
using Rhino.Geometry;
using Grasshopper.Kernel.Types;
using static LorriLor.PRC_GH_Methods.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_ExternalAxes
{
    public class PRC_TTDKP400 : GH_Component
    {
        /// <summary>
        /// Both flags go straight to JallaRia.PRC_ExternalAxes.PRC_TTDKP400. The menu shows them as
        /// checkmarks, and they start out checked.
        /// </summary>
        bool switchedes = true;
        bool infiniterot = true;
        /// <summary>
        /// The root frame is held as text, not as doubles, so the menu text boxes can show it
        /// unchanged. It is parsed only in SolveInstance, where a bad entry becomes a runtime
        /// error.
        /// </summary>
        string root_xval = "1500.0";
        string root_yval = "0.0";
        string root_zval = "830.0";
        string root_aval = "0.0";
        string root_bval = "0.0";
        string root_cval = "0.0";

        public PRC_TTDKP400()
          : base("DKP 400 - KUKA|prc", "DKP400",
              "Geometric and kinematic definition of the KUKA DKP400 two-axis positioner",
              "KUKA|prc", "02 | Virtual Robot")
        {
        }

        // Toggle Axes - Details
        protected override void AppendAdditionalComponentMenuItems(ToolStripDropDown menu)
        {
            // This first item has no click handler and works only as a heading for the six text
            // boxes below it.
            Menu_AppendItem(menu, "Positioner Root Frame");
            // The text-changed lambda updates the field as the user types, but the solution is
            // recomputed only when the key handler sees Enter.
            Grasshopper.GUI.GH_MenuTextBox textbox_x = Menu_AppendTextItem(Menu_AppendItem(menu, "X Value").DropDown, root_xval, root_x_changed, (s, t) => root_xval = t, true);
            textbox_x.ToolTipText = "X-Value of the Root Frame";
            Grasshopper.GUI.GH_MenuTextBox textbox_y = Menu_AppendTextItem(Menu_AppendItem(menu, "Y Value").DropDown, root_yval, root_y_changed, (s, t) => root_yval = t, true);
            textbox_y.ToolTipText = "Y-Value of the Root Frame";
            Grasshopper.GUI.GH_MenuTextBox textbox_z = Menu_AppendTextItem(Menu_AppendItem(menu, "Z Value").DropDown, root_zval, root_z_changed, (s, t) => root_zval = t, true);
            textbox_z.ToolTipText = "Z-Value of the Root Frame";
            Grasshopper.GUI.GH_MenuTextBox textbox_a = Menu_AppendTextItem(Menu_AppendItem(menu, "A Value").DropDown, root_aval, root_a_changed, (s, t) => root_aval = t, true);
            textbox_a.ToolTipText = "A-Value of the Root Frame";
            Grasshopper.GUI.GH_MenuTextBox textbox_b = Menu_AppendTextItem(Menu_AppendItem(menu, "B Value").DropDown, root_bval, root_b_changed, (s, t) => root_bval = t, true);
            textbox_b.ToolTipText = "B-Value of the Root Frame";
            Grasshopper.GUI.GH_MenuTextBox textbox_c = Menu_AppendTextItem(Menu_AppendItem(menu, "C Value").DropDown, root_cval, root_c_changed, (s, t) => root_cval = t, true);
            textbox_c.ToolTipText = "C-Value of the Root Frame";
            Menu_AppendSeparator(menu);
            // The last argument sets the checkmark from the current flag, so the menu always shows
            // the state that will be used.
            Menu_AppendItem(menu, "Toggle Infinite Axis Rotation", Menu_InfiniteAxClicked, Properties.Resources.infiniterot, true, infiniterot);
            Menu_AppendSeparator(menu);
            Menu_AppendItem(menu, "Switch E1/E2", Menu_SwitchEClicked, Properties.Resources.dkp400_24px, true, switchedes);
        }

        // SWITCH E1/E2
        void Menu_SwitchEClicked(Object sender, EventArgs e)
        {
            // The toggle only lasts past a save because Write stores switchedes and Read restores
            // it.
            switchedes = !(switchedes);

            // update component:
            ExpireSolution(true);
        }

        // SWITCH INFINITE AXIS
        void Menu_InfiniteAxClicked(Object sender, EventArgs e)
        {
            infiniterot = !(infiniterot);

            // update component:
            ExpireSolution(true);
        }

        // CHANGE ROOT FRAME X
        void root_x_changed(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
        {
            // Other keys are ignored here; the lambda in the menu has already copied the typed
            // text into the field.
            if (e.KeyCode != Keys.Enter) return;
            root_xval = sender.Text;
            ExpireSolution(true);
        }

        // CHANGE ROOT FRAME Y
        void root_y_changed(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_yval = sender.Text;
            ExpireSolution(true);
        }

        // CHANGE ROOT FRAME Z
        void root_z_changed(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_zval = sender.Text;
            ExpireSolution(true);
        }

        // CHANGE ROOT FRAME A
        void root_a_changed(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_aval = sender.Text;
            ExpireSolution(true);
        }

        // CHANGE ROOT FRAME B
        void root_b_changed(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_bval = sender.Text;
            ExpireSolution(true);
        }

        // CHANGE ROOT FRAME C
        void root_c_changed(Grasshopper.GUI.GH_MenuTextBox sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            root_cval = sender.Text;
            ExpireSolution(true);
        }

        /// <summary>
        /// Tries the invariant culture first and then the current culture. NumberStyles.Float
        /// allows no thousands separator, so "1,5" fails the first parse. Under a culture that uses
        /// a decimal comma it then gives 1.5, while "1500.0" succeeds at once as 1500.
        /// </summary>
        private static bool TryParseRootValue(string text, out double value)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);
        }

        // Input
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot Input", "ROBOT", "Robot that is to be connected with the rotary axis.", GH_ParamAccess.item);
            pManager.AddMeshParameter("Turntable Preview Geometry", "GEO", "Optional. A mesh that represents the current geometry of the output. Used only for a better visualization of the turntable movement.", GH_ParamAccess.list);
            // Input 1 is optional, so an unconnected mesh input leaves the list empty and does not
            // stop the solve.
            pManager[1].Optional = true;
        }

        // Output
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_RobotData_param(), "KUKA|prc Robot with TT", "ROBOT", "Combined geometric and kinematic definition of robot and rotary axis.", GH_ParamAccess.item);
        }

        //SOLVE
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_PRC_RobotData gH_PRC_RobotData = default;
            List<Mesh> geo = default;
            if (!PRC_GH_MemberCheck())
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with license@association.example");
                return;
            }

            gH_PRC_RobotData = new GH_PRC_RobotData();
            geo = new List<Mesh>();

            // Without a robot the solve stops before the root values are checked, so bad root text
            // only shows an error once a robot is connected.
            if (!DA.GetData(0, ref gH_PRC_RobotData))
            {
                return;
            }

            DA.GetDataList(1, geo);
            
            PRC_RobotData robot = new PRC_RobotData(gH_PRC_RobotData.getKUKAprcRobot());

            double rx, ry, rz, ra, rb, rc;
            // The || chain stops at the first failure, and any of the six failing cancels the
            // whole solve with output 0 left unset.
            if (!TryParseRootValue(root_xval, out rx) || !TryParseRootValue(root_yval, out ry) || !TryParseRootValue(root_zval, out rz)
                || !TryParseRootValue(root_aval, out ra) || !TryParseRootValue(root_bval, out rb) || !TryParseRootValue(root_cval, out rc))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Root frame values must be numbers.");
                return;
            }

            PRC_CartesianVals frame = new PRC_CartesianVals(rx, ry, rz, ra, rb, rc, 0);

            // All preview meshes are merged into one mesh. An empty or missing list gives an empty
            // mesh, which is still passed on.
            Mesh modelgeometry = new Mesh();
            foreach (Mesh m in geo)
            {
                modelgeometry.Append(m);
            }

            // The number of external axes the robot already has is passed in together with the
            // frame, the two flags and the converted preview mesh.
            var axes = JallaRia.PRC_ExternalAxes.PRC_TTDKP400(frame, switchedes, infiniterot, modelgeometry.PRC_RHtoPRC_Mesh(), robot.externalaxes.Count);

            // The two returned axes are attached in array order, first axes[0] and then axes[1].
            robot.AttachExternalAxis(axes[0]);
            robot.AttachExternalAxis(axes[1]);

            DA.SetData(0, new GH_PRC_RobotData(robot));
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.dkp400_24px;
            }
        }

        public override GH_Exposure Exposure
        {
            get { return PRC_GH_SetComponentExposure(GH_Exposure.tertiary); }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("{cf20d60d-0165-484d-8aaf-2f19b35865d6}"); }
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // Each key is read in order. If one throws, the keys after it keep their current
            // values, while those already read stay set.
            try
            {
                root_xval = reader.GetString("root_xval");
                root_yval = reader.GetString("root_yval");
                root_zval = reader.GetString("root_zval");
                root_aval = reader.GetString("root_aval");
                root_bval = reader.GetString("root_bval");
                root_cval = reader.GetString("root_cval");
                infiniterot = reader.GetBoolean("infiniterot");
                switchedes = reader.GetBoolean("switchedes");
            }
            catch
            {
            }
            // base.Read runs even when the try block failed, so the component's standard saved
            // data is still restored.
            return base.Read(reader);
        }

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // The key names here must match the ones in Read exactly, or the saved values are not
            // found on load.
            writer.SetString("root_xval", root_xval);
            writer.SetString("root_yval", root_yval);
            writer.SetString("root_zval", root_zval);
            writer.SetString("root_aval", root_aval);
            writer.SetString("root_bval", root_bval);
            writer.SetString("root_cval", root_cval);
            writer.SetBoolean("infiniterot", infiniterot);
            writer.SetBoolean("switchedes", switchedes);
            return base.Write(writer);
        }
    }
}
