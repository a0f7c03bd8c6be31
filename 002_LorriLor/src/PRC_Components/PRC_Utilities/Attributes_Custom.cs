/*
 * Adds a button strip below a Grasshopper component's standard tile and turns left clicks on that
 * strip into an event the owning component can subscribe to. Layout enlarges the bounds and stores
 * the button rectangle. Render draws a grey Play/Pause capsule into that rectangle, and
 * RespondToMouseDown hit-tests clicks against the same rectangle. Layout therefore has to run
 * before the other two give meaningful results.
 */
using Grasshopper.GUI;
using Grasshopper.GUI.Canvas;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Attributes;
using System;
using System.Drawing;
using System.Windows.Forms;



namespace LorriLor.PRC_Components.PRC_Utilities
{
    /// <summary>
    /// Carries which button raised the click; the only value set here is "PlayButton".
    /// </summary>
    public class PRCComponentclickedArgs : EventArgs
    {
        public string buttonid { get; set; }
    }

    public class Attributes_Custom : GH_ComponentAttributes
    {
        #region event handling
        /// <summary>
        /// Raised from RespondToMouseDown, with these attributes passed as the sender.
        /// </summary>
        public event EventHandler<PRCComponentclickedArgs> PRCComponentclicked;
        
 
        // Raises the click event when a button on the component is pressed
        protected virtual void OnPRCComponentclicked(PRCComponentclickedArgs e)
        {
            // The null check skips raising the event when no handler is attached.
            if (PRCComponentclicked != null)
                PRCComponentclicked(this, e);
        }

        #endregion

        public Attributes_Custom(GH_Component owner)
            : base(owner)
        {
        }

        protected override void Layout()
        {
            base.Layout();

            // Example: a base tile 100 high becomes 122 high. The button rectangle spans its last
            // 22 units, then Inflate(-2, -2) shrinks it to 18 high and 4 narrower than the tile.
            var baseRectangle = GH_Convert.ToRectangle(Bounds);
            baseRectangle.Height += 22; 

            var buttonRectangleMenu = baseRectangle;
            buttonRectangleMenu.Y = buttonRectangleMenu.Bottom - 22;
            buttonRectangleMenu.Height = 22;
            buttonRectangleMenu.Inflate(-2, -2);

            // Bounds is replaced only after base.Layout, so the tile is drawn and hit-tested
            // including the button strip.
            Bounds = baseRectangle;
            ButtonBoundsMenu = buttonRectangleMenu;
        }

        private Rectangle ButtonBoundsMenu { get; set; }
        private Rectangle ButtonBoundsSave { get; set; }


        /// <summary>
        /// Draws the button on the objects channel, after the base render, so it sits on top of the
        /// standard tile.
        /// </summary>
        protected override void Render(GH_Canvas canvas, Graphics graphics, GH_CanvasChannel channel)
        {
            base.Render(canvas, graphics, channel);
            switch (channel)
            {
                case GH_CanvasChannel.Objects:
                    {
                        // A capsule is created on every render pass and disposed right after
                        // drawing. It takes the Selected and Locked states so the button matches
                        // the tile's appearance.
                        GH_Capsule button2 = GH_Capsule.CreateTextCapsule(
                            ButtonBoundsMenu, 
                            ButtonBoundsMenu,
                            GH_Palette.Grey, 
                            "Play/Pause", 2, 0);
                        button2.Render(graphics, Selected, Owner.Locked, false);
                        button2.Dispose();
                        break;
                    }
            }
        }

        public override GH_ObjectResponse RespondToMouseDown(GH_Canvas sender, GH_CanvasMouseEvent e)
        {
        	
            // Play/Pause
            if (e.Button == MouseButtons.Left)
            {
                // Widened to RectangleF so it can be tested against the canvas-space PointF of the
                // click.
                RectangleF rec = ButtonBoundsMenu;
                if (rec.Contains(e.CanvasLocation))
                {
                    PRCComponentclickedArgs eventArgs = new PRCComponentclickedArgs();
                    eventArgs.buttonid = "PlayButton";
                    OnPRCComponentclicked(eventArgs);
                    // Returning Handled consumes the click so the base handler does not also
                    // process it.
                    return GH_ObjectResponse.Handled;
                }
            }

            // Any other mouse button, or a left click outside the strip, falls back to the
            // standard tile behaviour.
            return base.RespondToMouseDown(sender, e);
        }

    }
}
