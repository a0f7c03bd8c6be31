/*
 * Groups a preview object with the colour and display material it is drawn with. The struct only
 * holds these values and has no logic.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System.Drawing;
using Rhino.Display;

namespace LorriLor
{
    struct GH_CustomPreviewItem
    {
        internal System.Drawing.Color m_col;
        internal Rhino.Display.DisplayMaterial m_mat;
        internal IGH_PreviewData m_obj;
    }
}
