/*
 * Wraps a float array with indexing, element copying and implicit conversions to and from float[];
 * both conversions share the array itself rather than copying it.
 */
using System;

namespace MxA
{
    // floatの配列を格納するクラス
    public class REAL_ARRAY_12
    {
        /// <summary>
        /// Starts with 13 elements, indices 0 to 12, but the conversion from float[] can swap in
        /// any length.
        /// </summary>
        private float[] _var = new float[13];

        // サブスクリプト演算子をカスタマイズする
        public float this[int i]
        {
            get { return _var[i]; }
            set { _var[i] = value; }
        }

        // rhsの配列の値をこの配列にコピーします。
        public void CopyFrom(MxA.REAL_ARRAY_12 rhs)
        {
            // 配列の値をコピーする
            Array.Copy(rhs._var, this._var, _var.Length);
        }

        // floatの配列をREAL_ARRAY_12として代入できるようになります。
        public static implicit operator REAL_ARRAY_12(float[] ary)
        {
            // Keeps the caller's array, so later writes to ary show here.
            REAL_ARRAY_12 ms_temp = new REAL_ARRAY_12 { _var = ary };
            return ms_temp;
        }

        // floatの配列として使えるようになります。
        public static implicit operator float[](MxA.REAL_ARRAY_12 ary)
        {
            // Writes through the returned array change this object.
            return ary._var;
        }
    }
}
