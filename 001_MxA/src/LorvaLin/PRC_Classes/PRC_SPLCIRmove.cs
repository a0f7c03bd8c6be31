/*
 * Holds a spline (SPL) or circular (CIR) move as lists of tool planes, axis values, cartesian
 * values and speeds, together with status bit, interpolation, IO and tool states and a polyline.
 * The isSPL flag selects the label used by AsString. The hash combines that flag with a string
 * built from the status bit, the interpolation, the first speed and every axis and cartesian
 * value. The copy constructor copies the lists element by element, but assigns spline and
 * toolstate directly.
 */
namespace LorvaLin.PRC_Classes
{
    using System;
    using System.Collections.Generic;
    using LorvaLin.Geometry;
    using LorvaLin.PRC_Methods;

    public class PRC_SPLCIRmove : PRC_CommandPayload
    {
        /// <summary>
        /// The JsonProperty attribute makes Json.NET serialize this field even though it is
        /// private.
        /// </summary>
        [Newtonsoft.Json.JsonProperty] private bool isSPL;
        public List<Plane> pln_tool;
        public List<PRC_AxVals> axisvals;
        public string statusbit;
        public string interpolation;
        public List<double> speed;
        public List<PRC_CartesianVals> cartesianvals;
        public Polyline spline;

        public override string AsString
        {
            get
            {
                if (isSPL)
                {
                    // Both branches read the last element of cartesianvals and axisvals, so an
                    // empty list throws ArgumentOutOfRangeException.
                    return "SPL: Ending at " + AuxMethods.PRC_CartToString(cartesianvals[cartesianvals.Count - 1], axisvals[axisvals.Count - 1]) + " | Containing " + pln_tool.Count + " positions";
                }
                return "CIR: Ending at " + AuxMethods.PRC_CartToString(cartesianvals[cartesianvals.Count - 1], axisvals[axisvals.Count - 1]);
            }
        }

        public int PRC_SPLCIRmoveHash()
        {
            // Convert.ToInt32 gives 1 for SPL and 0 for CIR, so an SPL and a CIR with identical
            // data get hashes one apart.
            int num = Convert.ToInt32(isSPL);
            // Only speed[0] enters the hash, so speed must hold at least one value.
            string text = statusbit + interpolation + speed[0].ToString();
            foreach (PRC_AxVals prc_AxVals in axisvals)
            {
                text += prc_AxVals.ToString();
            }
            foreach (PRC_CartesianVals prc_CartesianVals in cartesianvals)
            {
                text += prc_CartesianVals.ToString();
            }
            num += text.GetHashCode();
            return num;
        }
        public PRC_IOState iostate = new PRC_IOState();
        public PRC_ToolState toolstate = new PRC_ToolState();

        /// <summary>
        /// The lists are stored by reference, so later changes the caller makes to them appear in
        /// this move; a null toolstate is kept as null.
        /// </summary>
        public PRC_SPLCIRmove(bool isSPL, List<Plane> pln_tool, string statusbit, string interpolation, List<double> speed, List<PRC_CartesianVals> cartesianvals, List<PRC_AxVals> axisvals, PRC_IOState iostate, PRC_ToolState toolstate, Polyline spline)
        {
            this.isSPL = isSPL;
            this.spline = spline;
            this.pln_tool = pln_tool;
            this.statusbit = statusbit;
            this.interpolation = interpolation;
            this.speed = speed;
            this.cartesianvals = cartesianvals;
            this.axisvals = axisvals;
            this.iostate = iostate;
            this.toolstate = toolstate;
        }

        /// <summary>
        /// Leaves every list, the strings and spline null; only iostate and toolstate come from
        /// their initializers.
        /// </summary>
        public PRC_SPLCIRmove()
        {
        }

        public PRC_SPLCIRmove(PRC_SPLCIRmove ToClone)
        {
            if (ToClone == null)
            {
                return;
            }
            isSPL = ToClone.isSPL;
            spline = ToClone.spline;
            statusbit = ToClone.statusbit;
            interpolation = ToClone.interpolation;
            // A null speed list in the source leaves speed null here.
            if (ToClone.speed != null)
            {
                List<double> list = new List<double>();
                foreach (double num in ToClone.speed)
                {
                    list.Add(num);
                }
                speed = list;
            }
            if (ToClone.iostate != null)
            {
                iostate = new PRC_IOState(ToClone.iostate);
            }
            else
            {
                iostate = null;
            }
            if (ToClone.toolstate != null)
            {
                toolstate = ToClone.toolstate;
            }
            else
            {
                toolstate = null;
            }
            // pln_tool and cartesianvals are enumerated without a null check, so the source must
            // have both lists; each plane is cloned with PRC_ClonePLN.
            List<Plane> list2 = new List<Plane>();
            foreach (Plane plane in ToClone.pln_tool)
            {
                list2.Add(AuxMethods.PRC_ClonePLN(plane));
            }
            pln_tool = list2;
            List<PRC_CartesianVals> list3 = new List<PRC_CartesianVals>();
            foreach (PRC_CartesianVals item in ToClone.cartesianvals)
            {
                list3.Add(new PRC_CartesianVals(item));
            }
            cartesianvals = list3;
            // axisvals may be null in the source, and stays null in the copy.
            if (ToClone.axisvals != null)
            {
                List<PRC_AxVals> list4 = new List<PRC_AxVals>();
                foreach (PRC_AxVals item2 in ToClone.axisvals)
                {
                    list4.Add(new PRC_AxVals(item2));
                }
                axisvals = list4;
                return;
            }
            axisvals = null;
        }
    }
}
