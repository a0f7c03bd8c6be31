/*
 * Holds 2033 boolean signals, indices 0 to 2032, read and written by integer index. The whole
 * block can be copied from another instance or converted to and from a plain bool array. The
 * conversions share the underlying array instead of copying it.
 */
using System;

namespace MxA
{
    // -------------------------------------------------
    // MXA_SYNC_IO
    // is an array of signals for the new landalia sync IO device
    // -------------------------------------------------
    public class MXA_SYNC_IO
    {
        // DCL
        private bool[] _var = new bool[2033];

        // PROPERTY
        public bool this[int i]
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

        public void CopyFrom(
            MXA_SYNC_IO rhs
        ) {
            // Copies as many elements as this array holds, so Array.Copy throws ArgumentException
            // if rhs wraps a shorter array.
            System.Array.Copy( rhs._var, this._var, _var.Length );
        }

        // IMPLICIT OPERATORS
        public static implicit operator MXA_SYNC_IO(bool[] ary)
        {
            MXA_SYNC_IO a = new MXA_SYNC_IO 
            {
                _var = ary
            };
            return a;
        }
        public static implicit operator bool[](MXA_SYNC_IO ary)
        {
            return ary._var;
        }
    }
}
