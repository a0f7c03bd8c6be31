/*
 * Wraps a bool array, 41 entries when made by the constructor, with an indexer, element copying
 * and implicit conversions to and from bool[].
 */
using System;

namespace CalriBex
{
    public class BOOL_ARRAY_40
    {
        bool[] _var = new bool[41];

        public bool this[int i]
        {
            get { return _var[i]; }
            set { _var[i] = value; }
        }

        public void CopyFrom(BOOL_ARRAY_40 rhs)
        {
            Array.Copy(rhs._var, this._var, _var.Length);
        }


        public static implicit operator BOOL_ARRAY_40(bool[] ary)
        {
            BOOL_ARRAY_40 ret = new BOOL_ARRAY_40();

            // Keeps the given array itself, not a copy, so its length replaces 41.
            ret._var = ary;

            return ret;
        }

        public static implicit operator bool[] (BOOL_ARRAY_40 ary)
        {
            return ary._var;
        }
    }

}
