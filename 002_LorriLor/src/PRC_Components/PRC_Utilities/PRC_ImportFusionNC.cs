/*
 * Imports a 5-axis NC toolpath file into robot command data and shows a preview of its path. The
 * path and tuning inputs are read, checked, and passed to an external import routine, which
 * returns a list of command objects. Each returned command is wrapped for output, and the
 * tool-plane origins of LIN moves and the points of SPL moves feed a gray degree-1 preview curve.
 * SolveInstance rebuilds the shared m_items list and showwire fills it; DrawViewportWires only
 * reads it. A context-menu item writes an embedded postprocessor resource to a file the user
 * picks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using Grasshopper;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorriLor.Properties;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using JallaRia;
using Rhino.Geometry;
using Rhino.Display;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_ImportFusionNC : GH_Component
	{
        // Toolpath preview items
        private List<GH_CustomPreviewItem> m_items;

		// START OF COMPONENT

		public PRC_ImportFusionNC()
            : base(
                  "Fusion 360 NC Import - KUKA|prc", // Name
                  "IMPORT FUSION CAM", // NickName
                  "Imports 5-Axis NC code from Fusion 360. Get the postprocessor by right-clicking the component and choosing the relevant option.", //Description
                  "KUKA|prc", // Folder - where comp will be placed in
                  "04 | Toolpath Utilities" // Subfolder
                  )
        { }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "PATH", "Path towards NC file", GH_ParamAccess.item);
            // The description asks for a positive value to override the feed rate, and the default
            // of -1.0 is passed on unchanged to the import routine.
            pManager.AddNumberParameter("Override Feed Rate", "FEED OVERRIDE", "Enter a positive value (m/sec) to override the feeding rate (speed) defined in Fusion 360. Default is -1.0", GH_ParamAccess.item, -1.0);
            pManager.AddNumberParameter("Tolerance: Points in Cartesian Space", "REDUCE PT", "Tolerance similar to Reduce Polyline", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Tolerance: Angle Values", "REDUCE ANG", "Change in tool axis in radians", GH_ParamAccess.item, 0.0);
            pManager.AddNumberParameter("Rapid Speed", "RAPID", "Rapid speed in m/sec", GH_ParamAccess.item, 0.5);
            // This input has no default and is not optional, so the GetData call for it fails and
            // the solve stops until a point is connected.
            pManager.AddPointParameter("Orientation Point", "ORIENT", @"Fusion provides 5-axis data. The orientation point defines the rotation of the tool around its axis. By default the X-axis of the plane will face away from the orientation point. So placing the orientation point close to the robot's base is usually a good place to start. If you want a static orientation, provide a very large vector with a length of > 50.000mm", GH_ParamAccess.item);
            // NaN is the default and is handed to the import routine as it is.
            pManager.AddNumberParameter("External Axis", "E01", "External Axis E01", GH_ParamAccess.item, Double.NaN);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "A series of KUKA|prc Commands (e.g. LINear, PTP, AXIS movements) that define the robot's toolpath.", GH_ParamAccess.list);
        }

        // "postprocessor" Context menu item
        public override void AppendAdditionalMenuItems(System.Windows.Forms.ToolStripDropDown menu)
        {
            Menu_AppendItem(menu, "Output postprocessor for Fusion 360", Menu_GenPPClicked, Resources.ncfusion);
        }

        // "postprocessor" save-file dialog
        public void Menu_GenPPClicked(object sender, EventArgs e)
        {
            using (System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog())
            {
                saveFileDialog1.Filter = "Fusion 360 postprocessor format (*.cps)|*.cps";
                saveFileDialog1.FileName = "KUKAprcFusionCAM.cps";
                saveFileDialog1.FilterIndex = 2;
                saveFileDialog1.RestoreDirectory = true;
                if (saveFileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The embedded postprocessor bytes are wrapped in a memory stream and copied
                    // into the chosen file, and both streams are disposed by the using blocks.
                    Stream myStream = new MemoryStream(Resources.KUKAprcFusionCAM);
                    using (myStream)
                    using (Stream stream = saveFileDialog1.OpenFile())
                        myStream.CopyTo(stream);
                }
            }
        }

        // visualize the toolpath preview
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            // m_items stays null until SolveInstance has run past its iteration check, so nothing
            // is drawn before that.
            if (this.m_items != null)
            {
                // When the component is selected, every item is drawn in the selected wire colour.
                // Otherwise each item uses its own stored colour, m_col.
                if (base.Attributes.Selected)
                {
                    GH_PreviewWireArgs args2 = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
                    foreach (GH_CustomPreviewItem item in this.m_items)
                    {
                        // Mesh items only draw their wires when the global mesh-edge preview
                        // setting is on. Curves always draw.
                        if (item.m_obj is GH_Mesh)
                        {
                            if (CentralSettings.PreviewMeshEdges)
                            {
                                item.m_obj.DrawViewportWires(args2);
                            }
                        }
                        else
                        {
                            item.m_obj.DrawViewportWires(args2);
                        }
                    }
                }
                else
                {
                    foreach (GH_CustomPreviewItem item2 in this.m_items)
                    {
                        if (!(item2.m_obj is GH_Mesh))
                        {
                            GH_PreviewWireArgs args3 = new GH_PreviewWireArgs(args.Viewport, args.Display, item2.m_col, args.DefaultCurveThickness);
                            item2.m_obj.DrawViewportWires(args3);
                        }
                        else if (CentralSettings.PreviewMeshEdges)
                        {
                            item2.m_obj.DrawViewportWires(new GH_PreviewWireArgs(args.Viewport, args.Display, item2.m_col, args.DefaultCurveThickness));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps a Rhino curve as a preview item and stores the material together with its diffuse
        /// colour, which the unselected preview uses. m_items must already exist, which
        /// SolveInstance ensures before it calls this.
        /// </summary>
        protected void showwire(Curve viscurve, DisplayMaterial vismat)
        {
            GH_Curve viscurve2 = new GH_Curve(viscurve);
            GH_CustomPreviewItem item = new GH_CustomPreviewItem()
            {
                m_obj = viscurve2
            };
            item.m_mat = vismat;
            item.m_col = vismat.Diffuse;
            m_items.Add(item);
        }

        // THIS IS WHERE THE MAGIC HAPPENS
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // The member check runs first, so without it the component gives only an error and no
            // output.
            if (!PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck())
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with licensing@vendor.example");
                return;
            }

            DisplayMaterial materialOne = Grasshopper.Kernel.Types.GH_Material.CreateStandardMaterial(System.Drawing.Color.Gray);
            
            // empty or placeholder variables
            string pathncFile = "";
            double overrideFeedRate = -1.0;
            Rhino.Geometry.Point3d orientPointRH = new Rhino.Geometry.Point3d(0.0, 0.0, 0.0);
            double reducePT = 0.0;
            double reduceANG = 0.0;
            // This placeholder is always replaced, because input 6 has a NaN default and its
            // GetData call succeeds.
            double externalaxis = 0.9;
            double rapid = 0.5;

            List<GH_PRC_CommandData> commandList = new List<GH_PRC_CommandData>();

            // Only the first iteration imports anything. With several input values, later
            // iterations return here, so both the output and the preview come from the first set
            // of inputs only.
            if (DA.Iteration != 0) return;

            // The preview list is reset before the inputs are read, so a failed read or a missing
            // file leaves an empty preview instead of the previous toolpath.
            m_items = new List<GH_CustomPreviewItem>();

            // collecting data from input parameters
            if (!DA.GetData(0, ref pathncFile)) return;
            if (!DA.GetData(1, ref overrideFeedRate)) return;
            if (!DA.GetData(2, ref reducePT)) return;
            if (!DA.GetData(3, ref reduceANG)) return;
            if (!DA.GetData(4, ref rapid)) return;
            if (!DA.GetData(5, ref orientPointRH)) return;
            if (!DA.GetData(6, ref externalaxis)) return;

            // A missing file gives a warning and stops the solve with no output, which keeps the
            // import routine from running on a bad path.
            if (!File.Exists(pathncFile))
            {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "File Not Found");
                return;
            }

            // The orientation point is converted to the library's point type. All other inputs are
            // passed through as read, including the -1.0 feed default.
            List<PRC_CommandData> cmdList = JallaRia.PRC_Utilities.PRC_ImportFusionNC(pathncFile, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Point(orientPointRH), overrideFeedRate, reducePT, reduceANG, rapid, externalaxis);

            var visPointListAxis = new List<LorvaLin.Geometry.Point3d>();
            // convert Cartesian Commands into GH types
            foreach (PRC_CommandData cmd in cmdList)
            {
                // Only LIN moves add a point, the tool-plane origin, and SPL moves add all of
                // their spline points. Every other command type still goes to the output but adds
                // nothing to the preview.
                if (cmd.cmdtype == PRC_CommandType.LIN)
                {
                    visPointListAxis.Add(cmd.LINPTPMove.pln_tool.Origin);
                }
                else if (cmd.cmdtype == PRC_CommandType.SPL)
                {
                    visPointListAxis.AddRange(cmd.SPLCIRmove.spline);
                }
                commandList.Add(new GH_PRC_CommandData(cmd));

            }
            // With degree 1, the interpolated curve is a polyline through the collected points in
            // command order. For example, LIN, SPL with 3 points, then LIN gives a 5-point
            // polyline.
            var curveVis = Curve.CreateInterpolatedCurve(PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Points(visPointListAxis), 1);
            showwire(curveVis, materialOne);
            
            //output results
            DA.SetDataList(0, commandList);
        }


        public override GH_Exposure Exposure
        {
            get
            {
                // The exposure level goes through a shared helper instead of being returned
                // directly.
                return PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.quarternary);
            }
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Resources.ncfusion;
            }
        }

        public override Guid ComponentGuid
        {
            // This fixed GUID identifies the component in saved definitions, so changing it would
            // break loading of existing files.
            get { return new Guid("5d30d176-8e98-40cd-9ae7-92098e773c11"); }
        }
    }
}
