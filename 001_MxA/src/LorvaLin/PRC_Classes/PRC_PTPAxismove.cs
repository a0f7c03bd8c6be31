/*
 * Describes a point-to-point move given by axis values, with an optional tool plane, cartesian
 * values, status bit, interpolation, speed, and IO and tool states. AsString shows only the axis
 * values, and the hash is taken from the status bit, interpolation, speed and axis values. The
 * constructors differ in which fields they fill and in how they treat a null tool state. The copy
 * constructor rebuilds most members through their copy constructors.
 */
namespace LorvaLin.PRC_Classes
{
    using LorvaLin.Geometry;
    using LorvaLin.PRC_Methods;

    public class PRC_PTPAxismove : PRC_CommandPayload
    {
        public Plane pln_tool;
        public string statusbit;
        public string interpolation;
        public double speed;
        public PRC_CartesianVals cartesianvals;
        public PRC_AxVals axisvals;

        public override string AsString
        {
            get
            {
                return "AXIS: " + AuxMethods.PRC_AxValToString(axisvals);
            }
        }

        public int PRC_PTPAxismoveHash()
        {
            // The hash is built from string concatenation, so a null statusbit hashes the same as
            // "" and axisvals must not be null; planes, cartesian values and states do not affect
            // it.
            return (statusbit + interpolation + speed.ToString() + axisvals.ToString()).GetHashCode();
        }
        /// <summary>
        /// Field initializers run before every constructor body, so the three-argument and
        /// parameterless constructors, and copying from null, start with fresh IO and tool states.
        /// </summary>
        public PRC_IOState iostate = new PRC_IOState();
        public PRC_ToolState toolstate = new PRC_ToolState();

        public PRC_PTPAxismove(PRC_AxVals axisvals, string interpolation, double speed, PRC_IOState iostate, PRC_ToolState toolstate)
        {
            // Only axis values describe this move, so pln_tool is Plane.Unset and cartesianvals is
            // null.
            pln_tool = Plane.Unset;
            statusbit = "";
            this.interpolation = interpolation;
            this.speed = speed;
            cartesianvals = null;
            this.axisvals = axisvals;
            this.iostate = iostate;
            // A null toolstate is replaced with a new one, while iostate is stored as given, even
            // when it is null.
            if (toolstate == null)
            {
                this.toolstate = new PRC_ToolState();
                return;
            }
            this.toolstate = toolstate;
        }

        public PRC_PTPAxismove(Plane pln_tool, string statusbit, string interpolation, double speed, PRC_CartesianVals cartesianvals, PRC_AxVals axisvals, PRC_IOState iostate, PRC_ToolState toolstate)
        {
            this.pln_tool = pln_tool;
            this.statusbit = statusbit;
            this.interpolation = interpolation;
            this.speed = speed;
            this.cartesianvals = cartesianvals;
            this.axisvals = axisvals;
            this.iostate = iostate;
            if (toolstate == null)
            {
                this.toolstate = new PRC_ToolState();
                return;
            }
            this.toolstate = toolstate;
        }

        public PRC_PTPAxismove(PRC_AxVals axisvals, string interpolation, double speed)
        {
            // statusbit and cartesianvals stay null here, and iostate keeps its initializer value.
            pln_tool = Plane.Unset;
            this.interpolation = interpolation;
            this.speed = speed;
            this.axisvals = axisvals;
            toolstate = new PRC_ToolState();
        }

        public PRC_PTPAxismove()
        {
            // Uses new Plane() rather than Plane.Unset, and leaves statusbit and interpolation
            // null.
            pln_tool = new Plane();
            axisvals = new PRC_AxVals();
            toolstate = new PRC_ToolState();
        }

        public PRC_PTPAxismove(PRC_PTPAxismove ToClone)
        {
            // With a null source the new move keeps its default and initializer values.
            if (ToClone == null)
            {
                return;
            }
            if (ToClone.pln_tool != null)
            {
                pln_tool = AuxMethods.PRC_ClonePLN(ToClone.pln_tool);
            }
            statusbit = ToClone.statusbit;
            interpolation = ToClone.interpolation;
            speed = ToClone.speed;
            if (ToClone.cartesianvals != null)
            {
                cartesianvals = new PRC_CartesianVals(ToClone.cartesianvals);
            }
            else
            {
                cartesianvals = null;
            }
            if (ToClone.axisvals != null)
            {
                axisvals = new PRC_AxVals(ToClone.axisvals);
            }
            else
            {
                axisvals = null;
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
                // Unlike the other members, toolstate is assigned directly from the source, and a
                // null one stays null.
                toolstate = ToClone.toolstate;
                return;
            }
            toolstate = null;
        }
    }
}
