/*
 * Draws extra geometry in Rhino viewports through a display conduit whose public lists are filled
 * by other code before redraws. After Rhino draws its objects, shaded meshes are drawn with their
 * matching materials, then colored polylines, then a dark gray buffer line. LorvaLin points are
 * copied into Rhino points for drawing. The viewport bounding box is widened to take in the
 * meshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Geometry;

using LorriLor.PRC_GH_Methods;

namespace LorriLor.PRC_Components.PRC_mxA
{
    class CustomConduit: Rhino.Display.DisplayConduit
    {
        /// <summary>
        /// Paired by index with mats.
        /// </summary>
        public List<Mesh> meshes;
        public List<Rhino.Display.DisplayMaterial> mats;
        public List<LorvaLin.Geometry.Polyline> polylines;
        public List<LorvaLin.Geometry.Point3d> bufferline;

        protected override void PostDrawObjects(Rhino.Display.DrawEventArgs e)
        {
            // If the two list lengths differ, no mesh is drawn at all.
            if (meshes != null && meshes.Count > 0 && mats != null && mats.Count == meshes.Count)
            {
                for (int i = 0; i < meshes.Count; i++)
                {
                    e.Display.DrawMeshShaded(meshes[i], mats[i]);
                }


            }

            if (polylines != null)
            {

                foreach (var polyline in polylines)
                {
                    List<Point3d> pts = new List<Point3d>();

                    // Each LorvaLin vertex becomes a Rhino Point3d because DrawPolyline takes
                    // Rhino points; the polyline's own color is converted the same way.
                    foreach (var point in polyline)
                    {
                        pts.Add(new Point3d(point.X, point.Y, point.Z));
                    }

                    e.Display.DrawPolyline(pts, PRC_GH_Methods.PRC_GH_Methods.PRC_PRCtoRH_Color(polyline.color));

                }

            }


            if (bufferline != null)
            {
                // One point makes no segment, so at least two are needed.
                if (bufferline.Count > 1)
                {
                    List<Point3d> pts = new List<Point3d>();

                    foreach (var point in bufferline)
                    {
                        pts.Add(new Point3d(point.X, point.Y, point.Z));
                    }

                    e.Display.DrawPolyline(pts, System.Drawing.Color.DarkGray, 2);
                }


            }

        }

        protected override void CalculateBoundingBox(Rhino.Display.CalculateBoundingBoxEventArgs e)
        {
            base.CalculateBoundingBox(e);
            // Only non-null meshes add to the box; the polylines and buffer line are not counted.
            if (meshes != null)
            {
                for (int i = 0; i < meshes.Count; i++)
                {
                    if (meshes[i] != null)
                    {
                        Rhino.Geometry.BoundingBox b = meshes[i].GetBoundingBox(false);
                        e.IncludeBoundingBox(b);
                    }
                }
            }

        }




    }

}
