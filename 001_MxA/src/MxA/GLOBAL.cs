/*
 * Reads and writes typed values at byte offsets in caller-supplied input and output byte arrays,
 * and supplies the scalar casts, clamping and time helpers that go with them. The integer GETIO
 * methods take one, two or four bytes starting at BYTEPOS and assemble the value bit by bit
 * through BitUtil. The lowest-addressed byte becomes the least significant, and the result is then
 * reinterpreted through the *_TO_* casts. The integer WRITEIO methods spread a value back over the
 * same byte layout, while the REAL pair goes through DataConverter instead. Everything is static,
 * so the axis group array held here is one instance shared by every caller.
 */
using CalriBex;
using System;


namespace MxA
{
    public class GLOBAL
    {
        //KRC4
        private static AXIS_GROUP_REF_ARR _KRC_AXISGROUPREFARR = new AXIS_GROUP_REF_ARR();

        //for test
        public static int TESTCNT = 0;
        public static int TESTCNTR = 0;
        public static int TESTCNTW = 0;

        /// <summary>
        /// The getter hands out the shared instance itself, so a caller that changes it changes it
        /// for all users.
        /// </summary>
        public static AXIS_GROUP_REF_ARR KRC_AXISGROUPREFARR
        {
            get
            {
                return _KRC_AXISGROUPREFARR;
            }
            set
            {
                // Passes value to CopyFrom on the existing object instead of replacing the
                // reference, so references taken earlier from the getter still point at the live
                // instance.
                _KRC_AXISGROUPREFARR.CopyFrom(value);
            }
        }

        /// <summary>
        /// Reads four bytes at BYTEPOS through DataConverter rather than the bit-by-bit assembly
        /// used for integers, and reports true unconditionally.
        /// </summary>
        public static bool MXA_GETIO_REAL(Int16 BYTEPOS, Byte[] KRC4_INPUT, out Single O)
        {

            O = DataConverter.ToSingle(KRC4_INPUT, BYTEPOS);

            return true;
        }

        public static bool MXA_WRITEIO_REAL(Int16 BYTEPOS, Byte[] KRC4_OUTPUT, Single VAL)
        {
            // Converts VAL to bytes, then memcpy writes four of them into KRC4_OUTPUT at BYTEPOS.
            // Only those four output bytes are touched.
            byte[] temp1 = DataConverter.GetBytes(VAL);
            DataConverter.memcpy(KRC4_OUTPUT, temp1, 4, BYTEPOS, 0);

            return true;
        }

        public static Boolean MXA_GETIO_BYTE(Int16 BYTEPOS, Byte[] KRC4_INPUT, out Int16 O)
        {
            Boolean MXA_OK = false;
            // BYTE_TO_INT widens without sign, so the result is always 0 to 255. The method
            // returns MXA_OK, which stays false.
            O = GLOBAL.BYTE_TO_INT(KRC4_INPUT[BYTEPOS]);
            return MXA_OK;
        }

        public static bool MXA_GETIO_DINT(Int16 BYTEPOS, Byte[] KRC4_INPUT, out Int32 O)
        {
            UInt32 LONG_TMP = (UInt32)0;
            // Byte BYTEPOS supplies bits 0 to 7. BYTEPOS + 1, + 2 and + 3 supply bits 8–15, 16–23
            // and 24–31, so the value is read lowest byte first. BYTEPOS + 3 must lie inside the
            // array, otherwise the indexer throws IndexOutOfRangeException.
            BitUtil.ChBit(ref LONG_TMP, 0, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 0));BitUtil.ChBit(ref LONG_TMP, 1, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 1));BitUtil.ChBit(ref LONG_TMP, 2, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 2));BitUtil.ChBit(ref LONG_TMP, 3, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 3));BitUtil.ChBit(ref LONG_TMP, 4, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 4));BitUtil.ChBit(ref LONG_TMP, 5, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 5));BitUtil.ChBit(ref LONG_TMP, 6, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 6));BitUtil.ChBit(ref LONG_TMP, 7, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 7));
            BitUtil.ChBit(ref LONG_TMP, 8, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 0));BitUtil.ChBit(ref LONG_TMP, 9, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 1));BitUtil.ChBit(ref LONG_TMP, 10, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 2));BitUtil.ChBit(ref LONG_TMP, 11, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 3));BitUtil.ChBit(ref LONG_TMP, 12, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 4));BitUtil.ChBit(ref LONG_TMP, 13, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 5));BitUtil.ChBit(ref LONG_TMP, 14, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 6));BitUtil.ChBit(ref LONG_TMP, 15, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 7));BitUtil.ChBit(ref LONG_TMP, 16, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 0));BitUtil.ChBit(ref LONG_TMP, 17, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 1));BitUtil.ChBit(ref LONG_TMP, 18, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 2));BitUtil.ChBit(ref LONG_TMP, 19, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 3));BitUtil.ChBit(ref LONG_TMP, 20, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 4));BitUtil.ChBit(ref LONG_TMP, 21, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 5));BitUtil.ChBit(ref LONG_TMP, 22, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 6));BitUtil.ChBit(ref LONG_TMP, 23, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 2], 7));BitUtil.ChBit(ref LONG_TMP, 24, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 0));BitUtil.ChBit(ref LONG_TMP, 25, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 1));BitUtil.ChBit(ref LONG_TMP, 26, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 2));BitUtil.ChBit(ref LONG_TMP, 27, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 3));BitUtil.ChBit(ref LONG_TMP, 28, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 4));BitUtil.ChBit(ref LONG_TMP, 29, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 5));BitUtil.ChBit(ref LONG_TMP, 30, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 6));BitUtil.ChBit(ref LONG_TMP, 31, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 3], 7));

            // Reinterprets the 32 assembled bits as signed, so input bytes FF FF FF FF give
            // 4294967295 and then -1.
            O = GLOBAL.DWORD_TO_DINT(LONG_TMP);

            return false;
        }

        public static Boolean MXA_GETIO_INT(Int16 BYTEPOS, Byte[] KRC4_INPUT, out Int16 O)
        {
            UInt16 LONG_TMP = (UInt16)0;
            // Same layout as the DINT read, limited to two bytes: bytes 0x34 then 0x12 give
            // 0x1234, which is 4660.
            BitUtil.ChBit(ref LONG_TMP, 0, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 0));BitUtil.ChBit(ref LONG_TMP, 1, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 1));BitUtil.ChBit(ref LONG_TMP, 2, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 2));BitUtil.ChBit(ref LONG_TMP, 3, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 3));BitUtil.ChBit(ref LONG_TMP, 4, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 4));BitUtil.ChBit(ref LONG_TMP, 5, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 5));BitUtil.ChBit(ref LONG_TMP, 6, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 6));BitUtil.ChBit(ref LONG_TMP, 7, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS], 7));
            BitUtil.ChBit(ref LONG_TMP, 8, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 0));BitUtil.ChBit(ref LONG_TMP, 9, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 1));BitUtil.ChBit(ref LONG_TMP, 10, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 2));BitUtil.ChBit(ref LONG_TMP, 11, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 3));BitUtil.ChBit(ref LONG_TMP, 12, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 4));BitUtil.ChBit(ref LONG_TMP, 13, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 5));BitUtil.ChBit(ref LONG_TMP, 14, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 6));BitUtil.ChBit(ref LONG_TMP, 15, BitUtil.IsBitSet(KRC4_INPUT[BYTEPOS + 1], 7));
            // WORD_TO_INT keeps the bit pattern, so 0xFFFF (65535) comes out as -1.
            O = GLOBAL.WORD_TO_INT(LONG_TMP);

            return false;
        }

        public static Boolean MXA_GETIO_NIBBLE(Int16 BYTEPOS, Byte[] KRC4_INPUT, out Int16 N1, out Int16 N2)
        {
            byte flags = 0;
            byte flagsn1 = 0, flagsn2 = 0;
            Boolean MXA_OK = false;

            flags = KRC4_INPUT[BYTEPOS];
            // flagsn1 and flagsn2 start at zero and only their bits 0 to 3 are set, so each nibble
            // ends up in the range 0 to 15.
            BitUtil.ChBit(ref flagsn1, 0, BitUtil.IsBitSet(flags, 0)); BitUtil.ChBit(ref flagsn1, 1, BitUtil.IsBitSet(flags, 1)); BitUtil.ChBit(ref flagsn1, 2, BitUtil.IsBitSet(flags, 2)); BitUtil.ChBit(ref flagsn1, 3, BitUtil.IsBitSet(flags, 3));

            // Bits 4 to 7 of the source are moved down to bits 0 to 3. For input 0xA3, N1 is 3 and
            // N2 is 10.
            BitUtil.ChBit(ref flagsn2, 0, BitUtil.IsBitSet(flags, 4)); BitUtil.ChBit(ref flagsn2, 1, BitUtil.IsBitSet(flags, 5)); BitUtil.ChBit(ref flagsn2, 2, BitUtil.IsBitSet(flags, 6)); BitUtil.ChBit(ref flagsn2, 3, BitUtil.IsBitSet(flags, 7));
            N1 = GLOBAL.BYTE_TO_INT(flagsn1); N2 = GLOBAL.BYTE_TO_INT(flagsn2);
            return MXA_OK;
        }

        public static Boolean MXA_GETIO_SINT(Int16 BYTEPOS, Byte[] KRC4_INPUT, out SByte O)
        {
            Boolean MXA_OK = false;
            byte flags = KRC4_INPUT[BYTEPOS];
            // Reinterprets the byte as signed, so 200 becomes -56 and 127 stays 127.
            O = GLOBAL.BYTE_TO_SINT(flags);
            return MXA_OK;
        }

        public static Boolean MXA_WRITEIO_BYTE(Int16 BYTEPOS, Byte[] KRC4_OUTPUT, Int16 VAL)
        {
            Boolean MXA_OK = false;
            // INT_TO_BYTE keeps only the low eight bits of VAL: 300 is stored as 44 and -1 as 255.
            KRC4_OUTPUT[BYTEPOS] = GLOBAL.INT_TO_BYTE(VAL);
            return MXA_OK;
        }

        public static Boolean MXA_WRITEIO_DINT(Int16 BYTEPOS, Byte[] KRC4_OUTPUT, Int32 VAL)
        {
            Boolean MXA_OK = false;
            // Every one of the eight bits in each target byte is set from VAL, so the four bytes
            // are fully overwritten and neighbouring bytes stay untouched. The low byte of VAL
            // goes to BYTEPOS, mirroring MXA_GETIO_DINT. A negative VAL carries its sign bit into
            // bit 7 of BYTEPOS + 3.
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 0, BitUtil.IsBitSet(VAL, 0)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 1, BitUtil.IsBitSet(VAL, 1)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 2, BitUtil.IsBitSet(VAL, 2)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 3, BitUtil.IsBitSet(VAL, 3)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 4, BitUtil.IsBitSet(VAL, 4)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 5, BitUtil.IsBitSet(VAL, 5)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 6, BitUtil.IsBitSet(VAL, 6)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 7, BitUtil.IsBitSet(VAL, 7));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 0, BitUtil.IsBitSet(VAL, 8)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 1, BitUtil.IsBitSet(VAL, 9)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 2, BitUtil.IsBitSet(VAL, 10)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 3, BitUtil.IsBitSet(VAL, 11)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 4, BitUtil.IsBitSet(VAL, 12)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 5, BitUtil.IsBitSet(VAL, 13)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 6, BitUtil.IsBitSet(VAL, 14)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 7, BitUtil.IsBitSet(VAL, 15));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 0, BitUtil.IsBitSet(VAL, 16)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 1, BitUtil.IsBitSet(VAL, 17)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 2, BitUtil.IsBitSet(VAL, 18)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 3, BitUtil.IsBitSet(VAL, 19)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 4, BitUtil.IsBitSet(VAL, 20)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 5, BitUtil.IsBitSet(VAL, 21)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 6, BitUtil.IsBitSet(VAL, 22)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 7, BitUtil.IsBitSet(VAL, 23));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 0, BitUtil.IsBitSet(VAL, 24)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 1, BitUtil.IsBitSet(VAL, 25)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 2, BitUtil.IsBitSet(VAL, 26)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 3, BitUtil.IsBitSet(VAL, 27)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 4, BitUtil.IsBitSet(VAL, 28)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 5, BitUtil.IsBitSet(VAL, 29)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 6, BitUtil.IsBitSet(VAL, 30)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 7, BitUtil.IsBitSet(VAL, 31));
            return MXA_OK;
        }

        public static Boolean MXA_WRITEIO_DWORD(Int16 BYTEPOS, Byte[] KRC4_OUTPUT, UInt32 VAL)
        {
            Boolean MXA_OK = false;
            // Same byte layout as MXA_WRITEIO_DINT, but for an unsigned value: 0x12345678 lands as
            // 0x78, 0x56, 0x34 and 0x12 from BYTEPOS upward.
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 0, BitUtil.IsBitSet(VAL, 0)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 1, BitUtil.IsBitSet(VAL, 1)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 2, BitUtil.IsBitSet(VAL, 2)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 3, BitUtil.IsBitSet(VAL, 3)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 4, BitUtil.IsBitSet(VAL, 4)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 5, BitUtil.IsBitSet(VAL, 5)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 6, BitUtil.IsBitSet(VAL, 6)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 7, BitUtil.IsBitSet(VAL, 7));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 0, BitUtil.IsBitSet(VAL, 8)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 1, BitUtil.IsBitSet(VAL, 9)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 2, BitUtil.IsBitSet(VAL, 10)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 3, BitUtil.IsBitSet(VAL, 11)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 4, BitUtil.IsBitSet(VAL, 12)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 5, BitUtil.IsBitSet(VAL, 13)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 6, BitUtil.IsBitSet(VAL, 14)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 7, BitUtil.IsBitSet(VAL, 15));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 0, BitUtil.IsBitSet(VAL, 16)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 1, BitUtil.IsBitSet(VAL, 17)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 2, BitUtil.IsBitSet(VAL, 18)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 3, BitUtil.IsBitSet(VAL, 19)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 4, BitUtil.IsBitSet(VAL, 20)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 5, BitUtil.IsBitSet(VAL, 21)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 6, BitUtil.IsBitSet(VAL, 22)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 2], 7, BitUtil.IsBitSet(VAL, 23));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 0, BitUtil.IsBitSet(VAL, 24)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 1, BitUtil.IsBitSet(VAL, 25)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 2, BitUtil.IsBitSet(VAL, 26)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 3, BitUtil.IsBitSet(VAL, 27)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 4, BitUtil.IsBitSet(VAL, 28)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 5, BitUtil.IsBitSet(VAL, 29)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 6, BitUtil.IsBitSet(VAL, 30)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 3], 7, BitUtil.IsBitSet(VAL, 31));
            return MXA_OK;
        }

        public static Boolean MXA_WRITEIO_WORD(Int16 BYTEPOS, Byte[] KRC4_OUTPUT, UInt16 VAL)
        {
            Boolean MXA_OK = false;
            // Writes only BYTEPOS and BYTEPOS + 1, low byte first, so the pair round-trips with
            // MXA_GETIO_INT's layout.
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 0, BitUtil.IsBitSet(VAL, 0)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 1, BitUtil.IsBitSet(VAL, 1)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 2, BitUtil.IsBitSet(VAL, 2)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 3, BitUtil.IsBitSet(VAL, 3)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 4, BitUtil.IsBitSet(VAL, 4)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 5, BitUtil.IsBitSet(VAL, 5)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 6, BitUtil.IsBitSet(VAL, 6)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS], 7, BitUtil.IsBitSet(VAL, 7));
            BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 0, BitUtil.IsBitSet(VAL, 8)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 1, BitUtil.IsBitSet(VAL, 9)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 2, BitUtil.IsBitSet(VAL, 10)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 3, BitUtil.IsBitSet(VAL, 11)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 4, BitUtil.IsBitSet(VAL, 12)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 5, BitUtil.IsBitSet(VAL, 13)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 6, BitUtil.IsBitSet(VAL, 14)); BitUtil.ChBit(ref KRC4_OUTPUT[BYTEPOS + 1], 7, BitUtil.IsBitSet(VAL, 15));

            return MXA_OK;
        }

        public static short DINT_TO_INT(int arg)
        {
            // In the default unchecked context this keeps the low 16 bits: 70000 becomes 4464 and
            // 40000 becomes -25536.
            return (Int16)arg;
        }

        public static uint DINT_TO_DWORD(int arg)
        {
            // Reinterprets the bit pattern, so -1 becomes 4294967295.
            return (UInt32)arg;
        }

        public static int DINT_TO_TIME(int arg)
        {
            return (int)arg;
        }

        /// <summary>
        /// The inverse reinterpretation: values above 2147483647 come out negative.
        /// </summary>
        public static int DWORD_TO_DINT(uint arg)
        {
            return (int)arg;
        }

        public static int INT_TO_DINT(short arg)
        {
            return (int)arg;
        }

        /// <summary>
        /// Truncates to the low byte, which is how MXA_WRITEIO_BYTE narrows its Int16 argument.
        /// </summary>
        public static Byte INT_TO_BYTE(Int16 arg)
        {
            return (Byte)arg;
        }

        public static short WORD_TO_INT(ushort arg)
        {
            return (Int16)arg;
        }

        public static int REAL_TO_DINT(float arg)
        {
            // Math.Round on the widened value rounds midpoints to the nearest even integer, so 2.5
            // gives 2 and 3.5 gives 4, not half away from zero.
            return (Int32)Math.Round(arg); /*fraction rounded off*/
        }

        public static Int16 REAL_TO_INT(float arg)
        {
            // Uses the same even-midpoint rounding as REAL_TO_DINT before narrowing to 16 bits.
            return (Int16)Math.Round(arg);
        }

        public static UInt32 REAL_TO_DWORD(float arg)
        {
            return (UInt32)Math.Round(arg);
        }

        public static Boolean REAL_TO_BOOL(float arg)
        {
            // Only an exact zero gives false; -0.0 compares equal to 0 and also gives false, while
            // NaN and tiny values such as 1e-30 give true.
            if (arg == 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        public static Int16 BYTE_TO_INT(Byte arg)
        {
            return (Int16)arg;
        }

        public static SByte BYTE_TO_SINT(Byte arg)
        {
            return (SByte)arg;
        }

        public static float LIMIT(float Min, float IN, float Max)
        {
            // Raises IN to at least Min, then lowers it to at most Max: LIMIT(0, -3, 10) is 0,
            // LIMIT(0, 12, 10) is 10 and LIMIT(0, 5, 10) is 5. If Min exceeds Max the result is
            // always Max.
            return Math.Min(Math.Max(IN, Min), Max);
        }

        public static int MKTIME(int sign, int mseconds, int seconds = 0, int minutes = 0, int hours = 0, int days = 0)
        {
            // Builds a total in milliseconds. For example, MKTIME(1, 500, 2, 1) gives ((0 * 24 +
            // 0) * 60 + 1) * 60 + 2 = 62 seconds, and 62 * 1000 + 500 = 62500. Int arithmetic
            // limits the total to about 24.8 days before it overflows.
            int tv = (((days * 24 + hours) * 60 + minutes) * 60 + seconds) * 1000 + mseconds;
            /* positive or negative value */
            return sign >= 0 ? tv : -tv;
        }

    }
}
