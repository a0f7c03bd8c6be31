using System;

namespace CalriBex
{
    /// <summary>オブジェクトの型変換を行います。</summary>
    /// <remarks>
    /// LittleEndianです
    /// 変換対象の配列やオフセットが正しくない場合、例外がスローされることが多い
    /// </remarks>
    public class DataConverter
    {
        /// <summary>1byteサイズの配列からfloat型のオブジェクトを作ります。</summary>
        ///<param name="buf">変換元となる配列です。</param>
        ///<param name="offset">変換元となる配列の読込開始位置です。</param>
        ///<returns>生成したfloat型のオブジェクトです。</returns>
        public static float ToSingle(byte[] buf, int offset = 0)
        {
            // offset counts bytes; buf needs offset + 4 bytes or BlockCopy throws.
            memcpy(float_buf, buf, 4, dstOffset: 0, srcOffset: offset);
            return float_buf[0];
        }

        /// <summary>1byteサイズの配列からdouble型のオブジェクトを作ります。</summary>
        /// <param name="buf">変換元となる配列です。</param>
        /// <returns>生成したdouble型のオブジェクトです。</returns>
        public static double ToDouble(byte[] buf)
        {
            // Always reads bytes 0 to 7, so buf must hold at least eight bytes.
            memcpy(double_buf, buf, 8);
            return double_buf[0];
        }

        /// <summary>
        /// These buffers are shared by every call, so each result is overwritten by the next
        /// conversion on any thread.
        /// </summary>
        private static byte[] buf = new byte[8];
        private static float[] float_buf = new float[1];
        private static double[] double_buf = new double[1];

        /// <summary>float型のオブジェクトに対応する1byteサイズの配列を作ります</summary>
        /// <param name="val">変換するfloatオブジェクトです。</param>
        /// <returns>生成した1byteサイズの配列です。</returns>
        public static byte[] GetBytes(float val)
        {
            // Returns a new four-byte array holding the float.
            float_buf[0] = val;
            byte[] result = new byte[4];
            memcpy(result, float_buf, 4);
            return result;
        }

        /// <summary>double型のオブジェクトに対応する1byteサイズの配列を作ります</summary>
        /// <param name="val">変換するdoubleオブジェクトです。</param>
        /// <returns>生成した1byteサイズの配列です。</returns>
        public static byte[] GetBytes(double val)
        {
            // Returns the shared buf, so copy it before calling this overload
            // again.
            double_buf[0] = val;
            memcpy(buf, double_buf, 8);
            return buf;
        }

        /// <summary>配列をコピーします</summary> 
        /// <param name="dst">コピー先の配列です。</param> 
        /// <param name="src">コピー元の配列です。</param> 
        /// <param name="len">コピーするバイト数です。</param> 
        /// <param name="dstOffset">コピー先の配列の開始位置を指定します</param> 
        /// <param name="srcOffset">コピー元の配列の開始位置を指定します</param>
        public static void memcpy(Array dst, Array src, int len, int dstOffset = 0, int srcOffset = 0)
        {
            // len and offsets count bytes, not elements, and both arrays must hold primitive
            // types.
            Buffer.BlockCopy(src, srcOffset, dst, dstOffset, len);
        }
    }
}
