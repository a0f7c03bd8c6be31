/*
 * Adds a clickable "KUKA|prc Settings" strip along the bottom of a Grasshopper component. Layout
 * lets the base class size the component, then grows it by 22 pixels and stores the inset strip
 * rectangle. Render paints a capsule into that rectangle after the normal body, and
 * RespondToMouseDown tests left clicks against the same rectangle. A hit raises
 * PRCComponentclicked with button id "Settings"; any other click goes to the base class. Layout
 * must run before the other two, since they read the rectangle it sets.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;

namespace LorriLor
{
    public class Attributes_Custom : GH_ComponentAttributes
    {
        /// <summary>
        /// Raised only for a left click inside the settings strip; the sender is this attributes
        /// object.
        /// </summary>
        public event EventHandler<PRCComponentclickedArgs> PRCComponentclicked;

        protected virtual void OnPRCComponentclicked(PRCComponentclickedArgs e)
        {
            // The null check skips the call when nothing has subscribed, which would otherwise
            // throw.
            if (PRCComponentclicked != null) PRCComponentclicked(this, e);
        }

        public Attributes_Custom(GH_Component owner) : base(owner)
        {

        }

        protected override void Layout()
        {

            // The base layout must run first so Bounds holds the normal component size before the
            // strip is added.
            base.Layout();

            var bounds = GH_Convert.ToRectangle(Bounds);
            // Example: a 100 by 60 box at Y = 200 becomes 100 by 82 with Bottom 282. The strip
            // then starts at Y = 260 with height 22, and Inflate(-2, -2) shrinks it to Y = 262,
            // height 18, moved 2 right and 4 narrower.
            bounds.Height += 22;

            var button_bounds = bounds;
            button_bounds.Y = button_bounds.Bottom - 22;
            button_bounds.Height = 22;
            button_bounds.Inflate(-2, -2);
            Bounds = bounds;
            ButtonBoundsMenu = button_bounds;
        }

        Rectangle ButtonBoundsMenu { get; set; }
        Rectangle ButtonBoundsSave { get; set; }

        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);

            // Drawn on the Objects channel, so the capsule is painted once per frame rather than
            // once per channel.
            if (channel == GH_CanvasChannel.Objects)
            {
                //settings
                var capsule = GH_Capsule.CreateTextCapsule(this.ButtonBoundsMenu, this.ButtonBoundsMenu, GH_Palette.Black, "KUKA|prc Settings", 2, 0);
                // Passing Selected and Locked makes the button follow the component's own selected
                // and locked look.
                capsule.Render(graphics, this.Selected, this.Owner.Locked, false);
                capsule.Dispose();
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //menu
                var bounds = (RectangleF)ButtonBoundsMenu;
                if (bounds.Contains(e.CanvasLocation))
                {
                    PRCComponentclickedArgs args = new PRCComponentclickedArgs();
                    args.buttonid = "Settings";
                    OnPRCComponentclicked(args);
                    // Returning Handled stops the click from reaching the base class handler.
                    return GH_ObjectResponse.Handled;
                }
            }
            return base.RespondToMouseDown(sender, e);     
        }
    }

    public class PRCComponentclickedArgs : System.EventArgs
    {
        public string buttonid { get; set; }
    }
}
