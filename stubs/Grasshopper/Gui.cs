// Stand-in for the host program's canvas (Grasshopper.GUI, .GUI.Canvas, .Kernel.Attributes): no
// window is shown; component faces lay out and paint with System.Drawing onto whatever Graphics
// they are given, and menus are real WinForms menus.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;

namespace Grasshopper.GUI
{
    public class GH_CanvasMouseEvent
    {
        public GH_CanvasMouseEvent(MouseButtons button, PointF canvasLocation) { Button = button; CanvasLocation = canvasLocation; }
        public MouseButtons Button { get; }
        public PointF CanvasLocation { get; }
    }

    /// <summary>A text box inside a context menu.</summary>
    public class GH_MenuTextBox
    {
        public delegate void KeyDownEventHandler(GH_MenuTextBox sender, KeyEventArgs e);
        public delegate void TextChangedEventHandler(GH_MenuTextBox sender, string newText);

        internal ToolStripTextBox Host { get; }
        public GH_MenuTextBox(string text, KeyDownEventHandler keydown, TextChangedEventHandler textchanged)
        {
            Host = new ToolStripTextBox { Text = text };
            if (keydown != null) Host.KeyDown += (s, e) => keydown(this, e);
            if (textchanged != null) Host.TextChanged += (s, e) => textchanged(this, Host.Text);
        }
        public string Text { get => Host.Text; set => Host.Text = value; }
        public string ToolTipText { get => Host.ToolTipText; set => Host.ToolTipText = value; }
        public bool Enabled { get => Host.Enabled; set => Host.Enabled = value; }
    }
}

namespace Grasshopper.GUI.Canvas
{
    public enum GH_CanvasChannel { Groups, Wires, Objects, Overlay, First = Groups, Last = Overlay }
    public enum GH_ObjectResponse { Ignore, Capture, Release, Handled }
    public enum GH_Palette { Normal, Hidden, Locked, White, Grey, Black, Pink, Blue, Brown, Transparent, Warning, Error }

    /// <summary>The canvas: the document it shows and the graphics it paints with.</summary>
    public class GH_Canvas
    {
        public delegate void CanvasPaintBackgroundEventHandler(GH_Canvas sender);
        public event CanvasPaintBackgroundEventHandler CanvasPaintBackground;
        public GH_Document Document { get; set; }
        public Graphics Graphics { get; private set; }

        /// <summary>Paints the background pass onto g (raising CanvasPaintBackground), then every object's face.</summary>
        public void Paint(Graphics g)
        {
            Graphics = g;
            CanvasPaintBackground?.Invoke(this);
            if (Document != null)
                foreach (var o in Document.Objects)
                    if (o.Attributes is Kernel.Attributes.GH_ComponentAttributes a)
                        foreach (GH_CanvasChannel c in Enum.GetValues(typeof(GH_CanvasChannel)))
                            a.RenderTo(this, g, c);
        }
    }

    /// <summary>A rounded box with a text, as buttons on component faces are drawn.</summary>
    public class GH_Capsule : IDisposable
    {
        Rectangle box;
        string text;
        GH_Palette palette;
        /// <summary>
        /// textbox, highlight and radius are ignored in this stub, so the box is filled as a plain
        /// rectangle with the text laid over all of it, unlike Grasshopper, which draws a rounded
        /// capsule.
        /// </summary>
        public static GH_Capsule CreateTextCapsule(Rectangle box, Rectangle textbox, GH_Palette palette, string text, int highlight, int radius) =>
            new GH_Capsule { box = box, text = text, palette = palette };
        /// <summary>
        /// locked and hidden change nothing here; only selected and the palette pick the colours.
        /// </summary>
        public void Render(Graphics graphics, bool selected, bool locked, bool hidden)
        {
            Color fill = palette == GH_Palette.Black ? Color.FromArgb(40, 40, 40) : palette == GH_Palette.Grey ? Color.Gray : Color.White;
            using (var b = new SolidBrush(selected ? Color.FromArgb(120, 180, 60) : fill))
                graphics.FillRectangle(b, box);
            using (var f = new Font(FontFamily.GenericSansSerif, 7))
                graphics.DrawString(text, f, palette == GH_Palette.Black ? Brushes.White : Brushes.Black, box);
        }
        public void Dispose() { }
    }
}

namespace Grasshopper.Kernel.Attributes
{
    public abstract class GH_Attributes<T> : IGH_Attributes where T : class, IGH_DocumentObject
    {
        protected GH_Attributes(T owner) { Owner = owner; }
        public T Owner { get; }
        public IGH_DocumentObject DocObject => Owner;
        public RectangleF Bounds { get; set; }
        public bool Selected { get; set; }
        public void ExpireLayout() => Layout();
        protected virtual void Layout() { Bounds = new RectangleF(Bounds.Location, new SizeF(120, 40)); }
        protected virtual void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) { }
        internal void RenderTo(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel) => Render(canvas, graphics, channel);
        public virtual GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
        public virtual GH_ObjectResponse RespondToMouseDoubleClick(GH_Canvas sender, GH_CanvasMouseEvent e) => GH_ObjectResponse.Ignore;
    }

    /// <summary>The face of a component: a box as high as its inputs or outputs need.</summary>
    public class GH_ComponentAttributes : GH_Attributes<IGH_Component>
    {
        public GH_ComponentAttributes(IGH_Component owner) : base(owner) { Layout(); }
        protected override void Layout()
        {
            int rows = Math.Max(1, Math.Max(Owner.Params.Input.Count, Owner.Params.Output.Count));
            Bounds = new RectangleF(Bounds.Location, new SizeF(120, 20 * rows));
        }
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            if (channel != GH_CanvasChannel.Objects) return;
            using (var b = new SolidBrush(Selected ? Color.LightGreen : Color.LightGray))
                graphics.FillRectangle(b, Bounds);
        }
    }

    /// <summary>The face of a free-standing parameter.</summary>
    public class GH_DefaultAttributes : GH_Attributes<IGH_DocumentObject>
    {
        public GH_DefaultAttributes(IGH_DocumentObject owner) : base(owner) { Layout(); }
    }
}
