/*
 * Builds a robot frame from six typed-in values, XYZABC, plus a frame number, and outputs it both
 * as frame data and as a plane. The six values become a cartesian record, which is converted to a
 * plane. That plane is packed into the frame data before the optional axis swap, so only the plane
 * output reflects the tool-axis choice. The tool-axis choice is a string field that the context
 * menu toggles; toggling re-triggers the solve, and the field is saved and restored with the
 * document.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Grasshopper.Kernel;

using LorriLor.PRC_IOClasses;

using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;

using LorriLor.PRC_GH_Methods;
using Grasshopper.Kernel.Parameters;

namespace LorriLor.PRC_Components.PRC_Utilities
{
    public class PRC_FrameComponent : GH_Component
    {
        public PRC_FrameComponent() : base("Frame - KUKA|prc", "FRAME", "Defines a frame, used e.g. for setting the base system without going through the GUI.", "KUKA|prc", "05 | Utilities") { }

        /// <summary>
        /// Holds "Z" or "X". SolveInstance reads it to decide whether the plane output is
        /// re-oriented, Menu_ToolAxis flips it, and Write and Read store it under the key
        /// "toolaxis".
        /// </summary>
        string toolaxis = "Z";

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Each input defaults to zero, so an unwired input still gives SolveInstance a value
            // to read.
            pManager.AddIntegerParameter("Frame Number", "NUM", "Frame number.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("X Value", "X", "X coordinate.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Y Value", "Y", "Y coordinate.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("Z Value", "Z", "Z coordinate.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("A Value", "A", "A coordinate.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("B Value", "B", "B coordinate.", GH_ParamAccess.item, 0);
            pManager.AddNumberParameter("C Value", "C", "C coordinate.", GH_ParamAccess.item, 0);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddParameter(new GH_PRC_FrameData_param(), "KUKA|prc Frame", "FRAME", "KUKA|prc XYZABC Frame.", GH_ParamAccess.item);
            pManager.AddPlaneParameter("XYZABC as Plane", "PLN", "XYZABC as a plane. When importing an e.g. base frame, keep the tool axis set to Z. If you are importing geometry that was generated for tool axis X, right-click the component and switch tool axes.", GH_ParamAccess.item);
        }

        public override void AppendAdditionalMenuItems(ToolStripDropDown menu)
        {
            // The trailing flags leave the item enabled and unchecked, so the menu does not show
            // which axis is active; the component message set in SolveInstance does that instead.
            Menu_AppendItem(menu, "Switch Tool Axis", Menu_ToolAxis, Properties.Resources.prcframe, true, false);
        }

        public void Menu_ToolAxis(object sender, EventArgs e)
        {
            // Any value other than X or Z is left unchanged, so the toggle only ever flips between
            // the two.
            if (toolaxis == "X") { toolaxis = "Z"; }
            else if (toolaxis == "Z") { toolaxis = "X"; }

            // Expiring the solution reruns SolveInstance, so the plane output and the message
            // follow the new axis at once.
            ExpireSolution(true);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            int framenum = 0;
            double x = 0.0, y = 0.0, z = 0.0, a = 0.0, b = 0.0, c = 0.0;

            //first read values from the incoming values in inspector
            if (!DA.GetData(0, ref framenum)) { return; }
            // If any value cannot be read, the solve stops here and both outputs stay empty.
            if (!DA.GetData(1, ref x)) { return; }
            if (!DA.GetData(2, ref y)) { return; }
            if (!DA.GetData(3, ref z)) { return; }
            if (!DA.GetData(4, ref a)) { return; }
            if (!DA.GetData(5, ref b)) { return; }
            if (!DA.GetData(6, ref c)) { return; }

            LorvaLin.PRC_Static.GenerateHash.Next(32767);

            //generate KUKA|prc frame
            PRC_CartesianVals cart = new PRC_CartesianVals(x, y, z, a, b, c, framenum);

            Plane cor_plane;
            Plane out_plane;


            cor_plane = LorvaLin.PRC_Methods.AuxMethods.PRC_CartToPLN(cart);
            out_plane = LorvaLin.PRC_Methods.AuxMethods.PRC_CartToPLN(cart);

            // The frame data takes the plane before the tool-axis branch below. That branch
            // reassigns cor_plane rather than changing it, so the frame data keeps the Z tool-axis
            // orientation in both cases.
            PRC_Frame framedata = new PRC_Frame(cart, cor_plane);

            if (toolaxis == "X")
            {
                // Rebuilds the plane on the same origin, using the old Z axis as the new X axis
                // and keeping the old Y axis. For example, X=(1,0,0), Y=(0,1,0), Z=(0,0,1) becomes
                // X=(0,0,1), Y=(0,1,0), matching geometry made for an X tool axis.
                cor_plane = new Plane(new Point3d(cor_plane.OriginX, cor_plane.OriginY, cor_plane.OriginZ), new Vector3d(cor_plane.ZAxis.X, cor_plane.ZAxis.Y, cor_plane.ZAxis.Z), new Vector3d(cor_plane.YAxis));
                out_plane = cor_plane;
                Message = "Toolaxis X";
            }
            else
            {
                out_plane = cor_plane;
                Message = "Toolaxis Z";
            }

            GH_PRC_FrameData framegeo = new GH_PRC_FrameData(framedata);

            //set data
            DA.SetData(0, framegeo);
            // The library plane is converted to a Grasshopper plane for the output.
            DA.SetData(1, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Plane(out_plane));
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;
        protected override Bitmap Icon => Properties.Resources.prcframe;
        public override Guid ComponentGuid => new Guid("{bb76499b-3d3b-4830-adc2-df72587fe6ac}");

        public override bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Only the axis choice is written here, under the same key that Read looks up.
            writer.SetString("toolaxis", toolaxis);

            return base.Write(writer);
        }

        public override bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            try
            {
                // If reading the key fails, the catch falls back to Z, which is also the field's
                // initial value.
                toolaxis = reader.GetString("toolaxis");
            }
            catch
            {
                toolaxis = "Z";
            }

            return base.Read(reader);
        }

    }
}
