/*
 * Defines a number type that carries a simulation-time container, and a parameter that holds such
 * numbers. GH_PRCNumber extends the standard Grasshopper number with a PRC_GHSimTimeContainer
 * field. The parameter's two prompts ask for a value on the Rhino command line and wrap the result
 * in a new GH_PRCNumber. Pressing Enter without a number, cancelling, or any other result leaves
 * the stored values unchanged.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Parameters;
using Grasshopper.Kernel.Types;
using Rhino;
using Rhino.Geometry;
using Rhino.Input;
using Rhino.Input.Custom;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace LorriLor.PRC_IOClasses
{

    public class GH_PRCNumber : GH_Number
    {

        /// <summary>
        /// Each instance gets its own container, starting at simtime 0.
        /// </summary>
        public PRC_GHSimTimeContainer prcsimtime = new PRC_GHSimTimeContainer(0);

        public GH_PRCNumber()
        {
        }

        /// <summary>
        /// Only Value is taken from the source number, so the new instance starts with a fresh
        /// container whose simtime is 0.
        /// </summary>
        public GH_PRCNumber(GH_Number gH_Number)
        {
            this.Value = gH_Number.Value;
        }
    }
    public class PRC_GHSimTimeContainer
    {
        public double simtime;
        public PRC_GHSimTimeContainer(double simtime)
        {
            this.simtime = simtime;
        }
    }

    public class GH_PRCNumber_param : GH_PersistentParam<GH_PRCNumber>
    {
        
        public GH_PRCNumber_param()
          : base("KUKA|prc Simulation Slider Input", "SIM SLIDER", "KUKA|prc simulation slider input. Supports numbers as well.", "Params", "KUKA|prc")
        {
        }

        /// <summary>
        /// Even though this is the multiple-value prompt, a successful entry replaces the list with
        /// exactly one number.
        /// </summary>
        protected override GH_GetterResult Prompt_Plural(ref List<GH_PRCNumber> values)
        {
            GetNumber getnumb = new GetNumber();
            // AcceptNothing lets Enter finish the prompt without a number; the values set before
            // are then kept.
            getnumb.SetCommandPrompt("Set Simulation position (0.0 - 0.1");
            getnumb.AcceptNothing(true);

            // No bounds check is applied to the entered number; it is stored as typed.
            switch (getnumb.Get())
            {
                case GetResult.Cancel:
                case GetResult.Nothing:
                    return GH_GetterResult.cancel;
                case GetResult.Number:
                    // The list is cleared only after a number was entered, so a cancelled prompt
                    // keeps the earlier values.
                    values.Clear();
                    values.Add(new GH_PRCNumber() { Value = getnumb.Number() });
                    return GH_GetterResult.accept;
                default:
                    return GH_GetterResult.cancel;
            }
        }

        protected override GH_GetterResult Prompt_Singular(ref GH_PRCNumber value)
        {
            GetNumber getnumb = new GetNumber();
            getnumb.SetCommandPrompt("Set Simulation position (0.0 - 0.1");
            getnumb.AcceptNothing(true);

            switch (getnumb.Get())
            {
                case GetResult.Cancel:
                // Enter without a number keeps the value set before.
                case GetResult.Nothing:
                    return GH_GetterResult.cancel;
                case GetResult.Number:
                    // The number is wrapped twice, first in GH_Number and then in GH_PRCNumber, so
                    // the result again has a fresh container with simtime 0.
                    GH_Number gH_Number = new GH_Number(getnumb.Number());
                    value = new GH_PRCNumber(gH_Number);
                    return GH_GetterResult.accept;
                default:
                    return GH_GetterResult.cancel;
            }
        }

        public override Guid ComponentGuid
        {
            get { return new Guid("1e009ed7-b9b3-417c-a168-5286a6feaa09"); }
        }

        public override GH_Exposure Exposure
        {
            get { return GH_Exposure.hidden | GH_Exposure.obscure; }
        }
        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return LorriLor.Properties.Resources.prccmd_param;
            }
        }
    }
}
