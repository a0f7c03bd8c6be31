/*
 * Grasshopper component that reads a G-code file for 3D printing and turns it into robot movement
 * commands, with a gray wire preview of the resulting toolpath. SolveInstance gathers the file
 * path, two tolerances, the extrusion mode and an orientation point, then passes them with the
 * current interpolation mode to an external import routine. Only the linear (LIN) commands it
 * returns are kept: they go to the output, and their tool origins are joined into a polyline that
 * showwire stores in m_items. DrawViewportWires then draws whatever m_items holds. The
 * interpolation mode is picked from the context menu, shown as the component message, and saved
 * and restored with the document through Write and Read.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;

using LorvaLin.PRC_Classes;
using JallaRia;

using RhinoMath = Rhino.RhinoMath;
using Rhino.Geometry;
using Rhino.Display;

using System.Drawing;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_Import3DP : GH_Component
    {
        /// <summary>
        /// Preview items for the current solution. SolveInstance recreates the list on iteration 0
        /// and showwire appends to it. Until the first solve it is null, so DrawViewportWires draws
        /// nothing.
        /// </summary>
        private List<GH_CustomPreviewItem> m_items;
        /// <summary>
        /// Interpolation mode passed to the import routine. An empty string means no interpolation,
        /// and the default is "C_DIS".
        /// </summary>
        private string interpolation = "C_DIS";

        public PRC_Import3DP() : base("G-Code Import for 3D Printing - KUKA|prc", "IMPORT G-CODE",
             "Imports g-code for 3D Printing. Tested with Netfabb, but should work with most slicers.",
         "KUKA|prc", "04 | Toolpath Utilities")
        {
        }
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "PATH", "Path towards NC file", GH_ParamAccess.item);
            pManager.AddNumberParameter("Tolerance: Points in Cartesian Space", "REDUCE PT", "Tolerance in mm. Higher values will result in a smaller, less accurate toolpath.", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Tolerance: Extrusion Speed", "REDUCE E", "Maximum change in extrusion distance per toolpath segment length. Higher values will result in a smaller, less accurate toolpath, but extrusion speed accuracy may be negatively impacted.", GH_ParamAccess.item, 0.0);
            pManager.AddTextParameter("Extrusion Mode", "EXTRUSION MODE", "Sets how the extrusion speed is output. Entering \"E1\", \"E2\" etc. will map the E value to an external axis. Entering \"D1\", \"D2\", etc. will map a boolean on/off value to a digital output. Entering any other string will map the extrusion value to a variable, that needs to be declared first at the robot, e.g. as a global variable in $config.dat ", GH_ParamAccess.item, "E1");
            // Unlike inputs 1 to 4, this input has no default, so SolveInstance returns with no
            // output until a point is connected.
            pManager.AddPointParameter("Orientation Point", "ORIENT", "Fusion provides 5-axis data. The orientation point defines the rotation of the tool around its axis. By default the X-axis of the plane will face away from the orientation point. So placing the orientation point close to the robot's base is usually a good place to start. If you want a static orientation, provide a very large vector with a length of > 50.000mm", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "A series of KUKA|prc Commands (e.g. LINear, PTP, AXIS movements) that define the robot's toolpath.", GH_ParamAccess.list);
        }

        /// <summary>
        /// Adds a submenu with three entries. Each entry sets interpolation and Message to one of
        /// "", "C_DIS" or "C_VEL".
        /// </summary>
        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            ToolStripMenuItem item = Menu_AppendItem(menu, "Movement Interpolation");
            Menu_AppendItem(item.DropDown, "No Interpolation", Menu_ToggleNoIntClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(item.DropDown, "C_DIS: Interpolation by Distance", Menu_ToggleCDISClicked, Properties.Resources.linmovcmd);
            Menu_AppendItem(item.DropDown, "C_VEL: Interpolation by Velocity", Menu_ToggleCVELClicked, Properties.Resources.linmovcmd);
        }

        public void Menu_ToggleCDISClicked(object sender, EventArgs e)
        {
            interpolation = "C_DIS";
            Message = "C_DIS";
            // Notifying the parameters and expiring the solution makes the component recompute
            // right away, so the output reflects the new mode.
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }
        public void Menu_ToggleCVELClicked(object sender, EventArgs e)
        {
            interpolation = "C_VEL";
            Message = "C_VEL";
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }
        public void Menu_ToggleNoIntClicked(object sender, EventArgs e)
        {
            // The empty string selects no interpolation and also clears the message shown under
            // the component.
            interpolation = "";
            Message = "";
            Params.OnParametersChanged();
            this.ExpireSolution(true);
        }

        /// <summary>
        /// While the component is selected, every preview item is drawn in the selected wire
        /// colour; otherwise each item uses its own stored colour. In both cases mesh items are
        /// skipped unless mesh edge preview is on in the Grasshopper settings.
        /// </summary>
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (m_items != null)
            {
                GH_PreviewWireArgs val;
                if (Attributes.Selected)
                {
                    val = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
                    using (List<GH_CustomPreviewItem>.Enumerator enumerator = m_items.GetEnumerator())
                    {
                        while (enumerator.MoveNext())
                        {
                            GH_CustomPreviewItem current = enumerator.Current;
                            if (!(current.m_obj is GH_Mesh) || Grasshopper.CentralSettings.PreviewMeshEdges)
                            {
                                current.m_obj.DrawViewportWires(val);
                            }
                        }
                        // Returning here stops the unselected loop below from drawing the same
                        // items a second time.
                        return;
                    }
                }
                
                using (List<GH_CustomPreviewItem>.Enumerator enumerator = m_items.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        GH_CustomPreviewItem current = enumerator.Current;
                        if (!(current.m_obj is GH_Mesh) || Grasshopper.CentralSettings.PreviewMeshEdges)
                        {
                            GH_PreviewWireArgs val2 = new GH_PreviewWireArgs(args.Viewport, args.Display, current.m_col, args.DefaultCurveThickness);
                            current.m_obj.DrawViewportWires(val2);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Wraps the curve as Grasshopper geometry and stores it with its material, taking the wire
        /// colour from the material's diffuse colour. m_items must already exist, which holds once
        /// SolveInstance has run iteration 0.
        /// </summary>
        protected void showwire(Curve viscurve, DisplayMaterial vismat)
        {
            IGH_GeometricGoo val = new GH_Curve(viscurve);
            GH_CustomPreviewItem item = new GH_CustomPreviewItem
            {
                m_obj = (IGH_PreviewData)val,
                m_mat = vismat,
                m_col = vismat.Diffuse
            };
            m_items.Add(item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Without a passing membership check, the component reports an error and produces
            // nothing.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@prc-plugin.example");
                return;
            }

            // START OF YOUR CODE

            // SET UP INPUT PARAMETERS
            string path = "";
            Point3d orientation = new Point3d(0, 0, 0);
            double tolerance = 0;
            double eTol = 0;
            string eMode = "";

            // SET UP OUTPUT PARAMETERS
            List<GH_PRC_CommandData> GooCommands = new List<GH_PRC_CommandData>();
            DisplayMaterial dm = GH_Material.CreateStandardMaterial(Color.Gray);

            // The preview list is cleared only on the first iteration, so later iterations in the
            // same solution add their curves to it.
            if (DA.Iteration == 0)
            {
                m_items = new List<GH_CustomPreviewItem>();
            }

            // GET DATA FROM INPUT PARAMETERS
            if (DA.GetData(0, ref path)) { }
            else { return; }
            if (DA.GetData(1, ref tolerance)) { }
            else { return; }
            if (DA.GetData(2, ref eTol)) { }
            else { return; }
            if (DA.GetData(3, ref eMode)) { }
            else { return; }
            if (DA.GetData(4, ref orientation)) { }
            else { return; }
            
            // Checks that the file exists before the import routine reads it, so a bad path gives
            // a warning instead of an import attempt.
            if (!System.IO.File.Exists(path))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "File Not Found");
                return;
            }


            // SOLVE INSTANCE
            List<PRC_CommandData> Commands = JallaRia.PRC_Utilities.PRC_Import3DP(path, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Point(orientation), tolerance, eTol, eMode, interpolation);
            List<LorvaLin.Geometry.Point3d> viscurvepts = new List<LorvaLin.Geometry.Point3d>();
            foreach (PRC_CommandData cmd in Commands)
            {
                // Only LIN commands are kept. Every other command type is dropped from both the
                // output list and the preview.
                if(cmd.cmdtype == PRC_CommandType.LIN)
                {
                    GooCommands.Add(new GH_PRC_CommandData(cmd));
                    viscurvepts.Add(cmd.LINPTPMove.pln_tool.Origin);
                }
            }
            // With degree 1 the interpolated curve is a polyline through the tool plane origins.
            // For example, LIN origins (0,0,0), (10,0,0) and (10,10,0) give two straight segments.
            Curve viscurve = Curve.CreateInterpolatedCurve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Points(viscurvepts), 1);
            showwire(viscurve, dm);
            // SET DATA TO OUTPUT PARAMETERS
            DA.SetDataList(0, GooCommands);


            // END OF YOUR CODE
        }
        
        public override Guid ComponentGuid => new Guid("3cc3b84c-f7f1-4a9b-a4bd-f03b05494491");
        /// <summary>
        /// The base exposure level is passed through a helper that decides the final exposure.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.quarternary);
        protected override Bitmap Icon => Properties.Resources.slicer;

        /// <summary>
        /// Stores the interpolation mode under the key "interpolation" before the base data is
        /// written.
        /// </summary>
        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            writer.SetString("interpolation", interpolation);
            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            // If reading the stored value throws, the mode falls back to the default "C_DIS" and
            // the rest of the document still loads.
            try
            {
                interpolation = reader.GetString("interpolation");
            }
            catch
            {
                interpolation = "C_DIS";
            }
            return base.Read(reader);
        }
    }

}
