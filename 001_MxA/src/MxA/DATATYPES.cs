/*
 * Holds the value types exchanged with the robot controller: a Cartesian pose with external axes
 * (E6POS), a set of joint angles with external axes (E6AXIS), and copy helpers for the partial
 * CoordinateSystem and COORDSYS classes. Each type offers the same ways to duplicate values. Clone
 * builds a new object and fills it through CopyTo. CopyTo writes this object's fields into a
 * target and returns that target. CopyFrom and the copying constructor pull fields from a source.
 * Every copy is made field by field, and passing null as the target or source throws
 * NullReferenceException.
 */
using System;

namespace MxA
{
    /// <summary>
    /// Cartesian target type; KRC_INVERSEADVANCED sends X through E6, STATUS and TURN to the
    /// controller as command parameters.
    /// </summary>
    public class E6POS
    {
        /// <summary>
        /// Position X [mm]
        /// </summary>
        public float X = 0.0f;

        /// <summary>
        /// Position Y [mm]
        /// </summary>
        public float Y = 0.0f;

        /// <summary>
        /// Position Z [mm]
        /// </summary>
        public float Z = 0.0f;

        /// <summary>
        /// Roll angle [degree]
        /// </summary>
        public float A = 0.0f;

        /// <summary>
        /// Pitch angle [degree]
        /// </summary>
        public float B = 0.0f;

        /// <summary>
        /// Yaw angle [degree]
        /// </summary>
        public float C = 0.0f;

        /// <summary>
        /// External Axis 1 [mm] or [degree]
        /// </summary>
        public float E1 = 0.0f;

        /// <summary>
        /// External Axis 2 [mm] or [degree]
        /// </summary>
        public float E2 = 0.0f;

        /// <summary>
        /// External Axis 3 [mm] or [degree]
        /// </summary>
        public float E3 = 0.0f;

        /// <summary>
        /// External Axis 4 [mm] or [degree]
        /// </summary>
        public float E4 = 0.0f;

        /// <summary>
        /// External Axis 5 [mm] or [degree]
        /// </summary>
        public float E5 = 0.0f;

        /// <summary>
        /// External Axis 6 [mm] or [degree]
        /// </summary>
        public float E6 = 0.0f;

        /// <summary>
        /// Describes the position of the axes 1-3.
        /// </summary>
        public short STATUS = 0;

        /// <summary>
        /// Describes the position of axes 4-6.
        /// </summary>
        public short TURN = 0;

        /// <summary>
        /// Left at zero by the constructors shown here and not read or written by Clone, CopyTo,
        /// CopyFrom or the copying constructor of this class.
        /// </summary>
        public UInt32 uComplete = 0;

        /// <summary>
        /// All fields keep their zero initialisers, so a new E6POS has every coordinate, angle,
        /// external axis, STATUS and TURN at 0.
        /// </summary>
        public E6POS()
        {
        }

        /// <summary>
        /// Returns an independent copy, a fresh E6POS filled by CopyTo; since all copied fields are
        /// value types, later changes to either object do not reach the other.
        /// </summary>
        public E6POS Clone()
        {
            E6POS E6POS_Clone = new E6POS();
            return CopyTo(E6POS_Clone);
        }

        /// <summary>
        /// Overwrites the target's fields with this object's values and returns the same target
        /// reference, which lets Clone produce its result in one expression; a null target throws
        /// NullReferenceException at the first assignment.
        /// </summary>
        public E6POS CopyTo(E6POS E6POS_Copy)
        {
            E6POS_Copy.X = this.X;
            E6POS_Copy.Y = this.Y;
            E6POS_Copy.Z = this.Z;
            E6POS_Copy.A = this.A;
            E6POS_Copy.B = this.B;
            E6POS_Copy.C = this.C;
            E6POS_Copy.E1 = this.E1;
            E6POS_Copy.E2 = this.E2;
            E6POS_Copy.E3 = this.E3;
            E6POS_Copy.E4 = this.E4;
            E6POS_Copy.E5 = this.E5;
            E6POS_Copy.E6 = this.E6;
            E6POS_Copy.STATUS = this.STATUS;
            E6POS_Copy.TURN = this.TURN;
            return E6POS_Copy;
        }

        /// <summary>
        /// Counterpart of CopyTo that pulls the same fields from the source into this instance and
        /// keeps this reference, so the property setters in KRC_INVERSEADVANCED never replace their
        /// backing objects.
        /// </summary>
        public void CopyFrom(E6POS E6POS_Source)
        {
            this.X = E6POS_Source.X;
            this.Y = E6POS_Source.Y;
            this.Z = E6POS_Source.Z;
            this.A = E6POS_Source.A;
            this.B = E6POS_Source.B;
            this.C = E6POS_Source.C;
            this.E1 = E6POS_Source.E1;
            this.E2 = E6POS_Source.E2;
            this.E3 = E6POS_Source.E3;
            this.E4 = E6POS_Source.E4;
            this.E5 = E6POS_Source.E5;
            this.E6 = E6POS_Source.E6;
            this.STATUS = E6POS_Source.STATUS;
            this.TURN = E6POS_Source.TURN;
        }

        /// <summary>
        /// Copying constructor with the same field set as CopyFrom; a null source throws
        /// NullReferenceException.
        /// </summary>
        public E6POS(E6POS E6POS_Source)
        {
            X = E6POS_Source.X;
            Y = E6POS_Source.Y;
            Z = E6POS_Source.Z;
            A = E6POS_Source.A;
            B = E6POS_Source.B;
            C = E6POS_Source.C;
            E1 = E6POS_Source.E1;
            E2 = E6POS_Source.E2;
            E3 = E6POS_Source.E3;
            E4 = E6POS_Source.E4;
            E5 = E6POS_Source.E5;
            E6 = E6POS_Source.E6;
            STATUS = E6POS_Source.STATUS;
            TURN = E6POS_Source.TURN;
        }
    }

    /// <summary>
    /// Joint-space position with six robot axes and six external axes; KRC_INVERSEADVANCED sends
    /// one as the start axis set and fills another from the controller's returned data.
    /// </summary>
    public class E6AXIS
    {
        /// <summary>
        /// Axis 1 [degree]
        /// </summary>
        public float A1 = 0.0f;

        /// <summary>
        /// Axis 2 [degree]
        /// </summary>
        public float A2 = 0.0f;

        /// <summary>
        /// Axis 3 [degree]
        /// </summary>
        public float A3 = 0.0f;

        /// <summary>
        /// Axis 4 [degree]
        /// </summary>
        public float A4 = 0.0f;

        /// <summary>
        /// Axis 5 [degree]
        /// </summary>
        public float A5 = 0.0f;

        /// <summary>
        /// Axis 6 [degree]
        /// </summary>
        public float A6 = 0.0f;

        /// <summary>
        /// ExternalAxis 1 [mm] oder [degree]
        /// </summary>
        public float E1 = 0.0f;

        /// <summary>
        /// ExternalAxis 2 [mm] oder [degree]
        /// </summary>
        public float E2 = 0.0f;

        /// <summary>
        /// ExternalAxis 3 [mm] oder [degree]
        /// </summary>
        public float E3 = 0.0f;

        /// <summary>
        /// ExternalAxis 4 [mm] oder [degree]
        /// </summary>
        public float E4 = 0.0f;

        /// <summary>
        /// ExternalAxis 5 [mm] oder [degree]
        /// </summary>
        public float E5 = 0.0f;

        /// <summary>
        /// ExternalAxis 6 [mm] oder [degree]
        /// </summary>
        public float E6 = 0.0f;

        /// <summary>
        /// Left at zero by the constructors shown here and not read or written by any copy method
        /// of this class.
        /// </summary>
        public UInt32 uComplete = 0;

        public E6AXIS()
        {
        }

        /// <summary>
        /// Same pattern as E6POS.Clone: a new E6AXIS filled by CopyTo, independent of this one
        /// because every copied field is a float.
        /// </summary>
        public E6AXIS Clone()
        {
            E6AXIS E6AXIS_Clone = new E6AXIS();
            return CopyTo(E6AXIS_Clone);
        }

        /// <summary>
        /// Writes A1 to A6 and E1 to E6 into the target and returns it; passing this instance as
        /// the target leaves the values unchanged.
        /// </summary>
        public E6AXIS CopyTo(E6AXIS E6AXIS_Copy)
        {
            E6AXIS_Copy.A1 = this.A1;
            E6AXIS_Copy.A2 = this.A2;
            E6AXIS_Copy.A3 = this.A3;
            E6AXIS_Copy.A4 = this.A4;
            E6AXIS_Copy.A5 = this.A5;
            E6AXIS_Copy.A6 = this.A6;
            E6AXIS_Copy.E1 = this.E1;
            E6AXIS_Copy.E2 = this.E2;
            E6AXIS_Copy.E3 = this.E3;
            E6AXIS_Copy.E4 = this.E4;
            E6AXIS_Copy.E5 = this.E5;
            E6AXIS_Copy.E6 = this.E6;
            return E6AXIS_Copy;
        }

        /// <summary>
        /// Used by the property setters in KRC_INVERSEADVANCED, e.g. AXISPOSITION = M_POSITION
        /// copies twelve floats instead of sharing one object, so later edits to M_POSITION do not
        /// reach the published output.
        /// </summary>
        public void CopyFrom(E6AXIS E6AXIS_Source)
        {
            this.A1 = E6AXIS_Source.A1;
            this.A2 = E6AXIS_Source.A2;
            this.A3 = E6AXIS_Source.A3;
            this.A4 = E6AXIS_Source.A4;
            this.A5 = E6AXIS_Source.A5;
            this.A6 = E6AXIS_Source.A6;
            this.E1 = E6AXIS_Source.E1;
            this.E2 = E6AXIS_Source.E2;
            this.E3 = E6AXIS_Source.E3;
            this.E4 = E6AXIS_Source.E4;
            this.E5 = E6AXIS_Source.E5;
            this.E6 = E6AXIS_Source.E6;
        }

        /// <summary>
        /// Copying constructor with the same twelve fields as CopyFrom.
        /// </summary>
        public E6AXIS(E6AXIS E6AXIS_Source)
        {
            A1 = E6AXIS_Source.A1;
            A2 = E6AXIS_Source.A2;
            A3 = E6AXIS_Source.A3;
            A4 = E6AXIS_Source.A4;
            A5 = E6AXIS_Source.A5;
            A6 = E6AXIS_Source.A6;
            E1 = E6AXIS_Source.E1;
            E2 = E6AXIS_Source.E2;
            E3 = E6AXIS_Source.E3;
            E4 = E6AXIS_Source.E4;
            E5 = E6AXIS_Source.E5;
            E6 = E6AXIS_Source.E6;
        }
    }

    public partial class CoordinateSystem
    {
        /// <summary>
        /// Builds the copy through the copying constructor and then runs CopyTo on it, so the six
        /// offsets are written twice and uComplete, which the constructor does not assign, comes
        /// only from CopyTo.
        /// </summary>
        public CoordinateSystem Clone()
        {
            CoordinateSystem CoordinateSystem_Clone = new CoordinateSystem(this);
            return CopyTo(CoordinateSystem_Clone);
        }

        /// <summary>
        /// Copies X0 through C0 and also uComplete, then returns the target for chaining.
        /// </summary>
        public CoordinateSystem CopyTo(CoordinateSystem CoordinateSystem_Copy)
        {
            CoordinateSystem_Copy.X0 = this.X0;
            CoordinateSystem_Copy.Y0 = this.Y0;
            CoordinateSystem_Copy.Z0 = this.Z0;
            CoordinateSystem_Copy.A0 = this.A0;
            CoordinateSystem_Copy.B0 = this.B0;
            CoordinateSystem_Copy.C0 = this.C0;
            CoordinateSystem_Copy.uComplete = this.uComplete;
            return CoordinateSystem_Copy;
        }

        /// <summary>
        /// Same field set as CopyTo, including uComplete, written into this instance.
        /// </summary>
        public void CopyFrom(CoordinateSystem CoordinateSystem_Source)
        {
            this.X0 = CoordinateSystem_Source.X0;
            this.Y0 = CoordinateSystem_Source.Y0;
            this.Z0 = CoordinateSystem_Source.Z0;
            this.A0 = CoordinateSystem_Source.A0;
            this.B0 = CoordinateSystem_Source.B0;
            this.C0 = CoordinateSystem_Source.C0;
            this.uComplete = CoordinateSystem_Source.uComplete;
        }

        /// <summary>
        /// Returns a new six-element array in X0, Y0, Z0, A0, B0, C0 order, e.g. X0 = 100 and A0 =
        /// 90 with the rest zero give {100, 0, 0, 90, 0, 0}; writing into the array does not change
        /// this object.
        /// </summary>
        public float[] getArray()
        {
            return new float[] { X0, Y0, Z0, A0, B0, C0 };
        }

        /// <summary>
        /// Copies the six offsets only; uComplete is not assigned here.
        /// </summary>
        public CoordinateSystem(CoordinateSystem CoordinateSystem_Source)
        {
            X0 = CoordinateSystem_Source.X0;
            Y0 = CoordinateSystem_Source.Y0;
            Z0 = CoordinateSystem_Source.Z0;
            A0 = CoordinateSystem_Source.A0;
            B0 = CoordinateSystem_Source.B0;
            C0 = CoordinateSystem_Source.C0;
        }
    }

    public partial class COORDSYS
    {
        /// <summary>
        /// New COORDSYS filled through CopyTo, so uComplete is carried over as well.
        /// </summary>
        public COORDSYS Clone()
        {
            COORDSYS COORDSYS_Clone = new COORDSYS();
            return CopyTo(COORDSYS_Clone);
        }

        /// <summary>
        /// Copies IPO_MODE, BASE, TOOL and uComplete; KRC_INVERSEADVANCED sends TOOL, BASE and
        /// IPO_MODE as command integers.
        /// </summary>
        public COORDSYS CopyTo(COORDSYS COORDSYS_Copy)
        {
            COORDSYS_Copy.IPO_MODE = this.IPO_MODE;
            COORDSYS_Copy.BASE = this.BASE;
            COORDSYS_Copy.TOOL = this.TOOL;
            COORDSYS_Copy.uComplete = this.uComplete;
            return COORDSYS_Copy;
        }

        /// <summary>
        /// Used by the COORDINATESYSTEM setter in KRC_INVERSEADVANCED so the block keeps its own
        /// instance.
        /// </summary>
        public void CopyFrom(COORDSYS COORDSYS_Source)
        {
            this.IPO_MODE = COORDSYS_Source.IPO_MODE;
            this.BASE = COORDSYS_Source.BASE;
            this.TOOL = COORDSYS_Source.TOOL;
            this.uComplete = COORDSYS_Source.uComplete;
        }

        /// <summary>
        /// Copies IPO_MODE, BASE and TOOL; uComplete is not assigned here, so Clone takes it from
        /// CopyTo.
        /// </summary>
        public COORDSYS(COORDSYS COORDSYS_Source)
        {
            IPO_MODE = COORDSYS_Source.IPO_MODE;
            BASE = COORDSYS_Source.BASE;
            TOOL = COORDSYS_Source.TOOL;
        }
    }
}
