/*
 * Sets, clears and tests single bits in 32-, 16- and 8-bit integers; ChBit writes the result back
 * through ref, IsBitSet returns whether the bit is 1.
 */
using System;

namespace CalriBex
{
    public class BitUtil
    {
        public static void ChBit(ref System.UInt32 dword, int idx, bool condition)
        {
            // True ORs in the mask and false ANDs with its complement, e.g. dword 0b1010, idx 0,
            // true gives 0b1011.
            dword = condition ? dword | ((System.UInt32)1 << idx) : dword & ~((System.UInt32)1 << idx);
        }

        public static void ChBit(ref System.UInt16 word, int idx, bool condition)
        {
            // The shift yields an int, so the result is cast back to UInt16.
            word = condition ? (System.UInt16)(word | (System.UInt16)1 << idx) : (System.UInt16)(word & ~((System.UInt16)1 << idx));
        }

        public static void ChBit(ref System.Byte sword, int idx, bool condition)
        {
            sword = condition ? (System.Byte)(sword | (System.Byte)1 << idx) : (System.Byte)(sword & ~((System.Byte)1 << idx));
        }

        public static bool IsBitSet(System.UInt32 dword, int idx)
        {
            // This overload alone reduces idx modulo 32, so idx 33 tests bit 1.
            return (dword & (System.UInt32)1 << (idx % 32)) > 0;
        }

        public static bool IsBitSet(int dword, int idx)
        {
            return (dword & (int)1 << idx) != 0;
        }

        public static bool IsBitSet(System.UInt16 word, int idx)
        {
            return (word & (System.UInt16)1 << idx) > 0;
        }

        public static bool IsBitSet(System.Byte sword, int idx)
        {
            return (sword & (System.Byte)1 << idx) > 0;
        }
    }
}
