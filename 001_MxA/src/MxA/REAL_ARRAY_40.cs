/*
 * Wraps a 41-element float array, valid indices 0 to 40. It offers element access, a bulk copy,
 * and implicit conversions to and from float[].
 */
using System;

namespace MxA
{
    // -------------------------------------------------
    // REAL_ARRAY_40
    // Provides a page of REAL values
    // -------------------------------------------------
    public class REAL_ARRAY_40
    {
        // DCL
        private float[] _var = new float[41];

        // PROPERTY
        public float this[int i]
        {
            get
            {
                return _var[i];
            }
            set
            {
                _var[i] = value;
            }
        }

        // FUNCTIONS
        public void CopyFrom(
            REAL_ARRAY_40 rhs
        ) {
            // Copies this array's full length, so Array.Copy throws ArgumentException when rhs
            // holds fewer elements.
            System.Array.Copy( rhs._var, _var, _var.Length );
        }

        // IMPLICIT OPERATORS
        public static implicit operator REAL_ARRAY_40(float[] ary)
        {
            // Shares ary without copying it, so the wrapper and the caller's array are the same
            // storage.
            return new REAL_ARRAY_40 { _var = ary };
        }

        public static implicit operator float[](REAL_ARRAY_40 ary)
        {
            return ary._var;
        }
    }
}
