/*
 * Reads an NC file from a given path, turns it into a list of robot commands, and draws a gray
 * wire preview of the toolpath. SolveInstance reads six inputs and passes the path, orientation
 * point, feed override, both tolerances and the external axis value to
 * JallaRia.PRC_Utilities.PRC_ImportGenericNC. It wraps each returned command for output and
 * collects positions from LIN and SPL commands along the way. Those positions become a degree-1
 * curve, which showwire stores in m_items. m_items is the state shared between solving and
 * drawing, and DrawViewportWires reads it later.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using LorriLor.PRC_IOClasses;
using LorriLor.PRC_GH_Methods;
using LorvaLin.PRC_Classes;
using JallaRia;




namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_ImportGenericNC : GH_Component
    {
     
        public PRC_ImportGenericNC() : base("Generic NC Import - KUKA|prc", "IMPORT CAM", "Imports 5-Axis NC code.", "KUKA|prc", "04 | Toolpath Utilities")
        {
            
        }

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Path", "PATH", "Path towards NC file", GH_ParamAccess.item);
            // The default of -1 lies outside the positive range the description asks for, so by
            // default no override value is supplied. The value is forwarded unchanged to the
            // import call.
            pManager.AddNumberParameter("Override Feed Rate", "FEED OVERRIDE", "Enter a positive value (m/sec) to override the feeding rate (speed) defined in Fusion 360.", GH_ParamAccess.item,-1);
            // Both tolerances default to 0 and are passed to the import call without any checking
            // or scaling.
            pManager.AddNumberParameter("Tolerance: Points in Cartesian Space", "REDUCE PT", "Tolerance similar to Reduce Polyline", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Tolerance: Angle Values", "REDUCE ANG", "Change in tool axis in radians", GH_ParamAccess.item, 0);
            pManager.AddPointParameter("Orientation Point", "ORIENT", "Fusion provides 5-axis data. The orientation point defines the rotation of the tool around its axis. By default the X-axis of the plane will face away from the orientation point. So placing the orientation point close to the robot's base is usually a good place to start. If you want a static orientation, provide a very large vector with a length of > 50.000mm", GH_ParamAccess.item);
            pManager.AddNumberParameter("External Axis", "E01", "External Axis E01", GH_ParamAccess.item, 0);

        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_CommandData_param(), "KUKA|prc Commands", "CMDS", "A series of KUKA|prc Commands (e.g. LINear, PTP, AXIS movements) that define the robot's toolpath.", GH_ParamAccess.list);
        }

        /// <summary>
        /// Holds the preview items built during solving for DrawViewportWires to draw. It stays
        /// null until a solve reaches iteration 0, and nothing is drawn while it is null.
        /// </summary>
        List<GH_CustomPreviewItem> m_items;
        public override void DrawViewportWires(IGH_PreviewArgs args)
        {
            if (m_items != null)
            {
                if (base.Attributes.Selected)
                {
                    // When the component is selected, every item is drawn in the shared
                    // selected-wire colour and its own stored colour is ignored.
                    GH_PreviewWireArgs args2 = new GH_PreviewWireArgs(args.Viewport, args.Display, args.WireColour_Selected, args.DefaultCurveThickness);
                    foreach (GH_CustomPreviewItem cpi in m_items)
                    {
                        { cpi.m_obj.DrawViewportWires(args2);
                        }
                    }
                }
                else
                {
                    foreach (GH_CustomPreviewItem cpi in m_items)
                    {
                        { GH_PreviewWireArgs args3 = new GH_PreviewWireArgs(args.Viewport, args.Display, cpi.m_col, args.DefaultCurveThickness);
                            cpi.m_obj.DrawViewportWires(args3);

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Wraps the curve as preview data, tags it with the material's diffuse colour and appends
        /// it to m_items. SolveInstance must create that list before this is called.
        /// </summary>
        protected void showwire(Curve viscurve, Rhino.Display.DisplayMaterial vismat)
        {
            var viscolor = vismat.Diffuse;
            
            Grasshopper.Kernel.Types.IGH_GeometricGoo vis = new Grasshopper.Kernel.Types.GH_Curve(viscurve);
            GH_CustomPreviewItem thepreviewitem = new GH_CustomPreviewItem() { m_obj = (IGH_PreviewData)vis, m_mat = vismat, m_col = viscolor };
            m_items.Add(thepreviewitem);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {

            // The licence check runs before any input is read. Failing it sets no output and
            // leaves m_items as it was.
            if (PRC_GH_Methods.PRC_GH_Methods.PRC_GH_MemberCheck() == false)
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "This component is only availabe to users with a valid license. If you are a member of the Association or own a license, please get in touch with support@robotics-vendor.example");
                return;
            };

            Rhino.Display.DisplayMaterial vismat;
            vismat = Grasshopper.Kernel.Types.GH_Material.CreateStandardMaterial(System.Drawing.Color.Gray);

            string filepath;
            double feedoverride;
            double rangtol;
            double rpointtol;
            Point3d orient;
            filepath = ""; feedoverride = -1; orient = new Point3d(0,0,0);

            double eaxis;

            rpointtol = 0;
            rangtol = 0;
            // These locals are only fallbacks, because GetData overwrites them with the input
            // values. The registered defaults for the tolerances and the axis are 0.
            eaxis = 0.9;

            List<GH_PRC_CommandData> GH_Commands = new List<GH_PRC_CommandData>();

            // The preview list is reset only on the first iteration. When inputs are lists, curves
            // from every iteration of one solution accumulate and are drawn together.
            if (DA.Iteration == 0)
            {
                m_items = new List<GH_CustomPreviewItem>();
            }

            // If any input cannot be read, this iteration ends without output.
            if(!DA.GetData(0, ref filepath)) return;
            if(!DA.GetData(1, ref feedoverride)) return;

            //Additional Points
            if (!DA.GetData(2, ref rpointtol)) return;
            if (!DA.GetData(3, ref rangtol)) return;
            if (!DA.GetData(4, ref orient)) return;
            if (!DA.GetData(5, ref eaxis)) return;

            //Extracting Methods
            if (!System.IO.File.Exists(filepath))
            {
                AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "File Not Found");
                return;
            };

            // The orientation point is converted from the Rhino type to the library's point type
            // before the call.
            List<PRC_CommandData> listofPRCmoves = JallaRia.PRC_Utilities.PRC_ImportGenericNC(filepath, PRC_GH_Methods.PRC_GH_Methods.PRC_RHtoPRC_Point(orient), feedoverride, rpointtol, rangtol, eaxis);
            List<LorvaLin.Geometry.Point3d> points = new List<LorvaLin.Geometry.Point3d>();

            foreach (PRC_CommandData cmd in listofPRCmoves)
            {
                // Only LIN moves add a point (their tool plane origin) and only SPL moves add
                // their whole spline point list. Every other command type is still output but
                // leaves no trace in the preview.
                if(cmd.cmdtype == PRC_CommandType.LIN) points.Add(cmd.LINPTPMove.pln_tool.Origin);
                if (cmd.cmdtype == PRC_CommandType.SPL) points.AddRange(cmd.SPLCIRmove.spline);
                GH_Commands.Add(new GH_PRC_CommandData(cmd));
            }

            // The points are converted back to Rhino points in the same order, so the preview
            // follows command order.
            List<Point3d> RHPoints = PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Points(points);

            if (RHPoints.Count > 0)
            {

                while (true)
                {
                    // Degree 1 makes the interpolated curve a polyline, so three points give two
                    // straight segments. The break makes the loop body run exactly once.
                    var vis = Curve.CreateInterpolatedCurve(RHPoints, 1);
                    showwire(vis, vismat);
                    break;
                }

            }

            // The command list is output even when no LIN or SPL points were found and no preview
            // was drawn.
            DA.SetDataList(0, GH_Commands);

        }

        public override Guid ComponentGuid
        {
            get { return new Guid("2e8b1350-a083-4799-a26f-747591a54deb"); }
        }
        /// <summary>
        /// The exposure level comes from a helper, with quarternary given as the requested level.
        /// </summary>
        public override GH_Exposure Exposure => PRC_GH_Methods.PRC_GH_Methods.PRC_GH_SetComponentExposure(GH_Exposure.quarternary);


        protected override System.Drawing.Bitmap Icon => Properties.Resources.nc5ax;
    }


}
