/*
 * Wraps three read operations against a global table of axis-group records. Each one is driven by
 * setting its public inputs and then calling OnCycle once per cycle. The two readers that use an
 * MXA_EXECUTECOMMAND instance set it up with a fixed command id every cycle and run it. They then
 * write their request parameters into GLOBAL.KRC_AXISGROUPREFARR[AXISGROUPIDX].COMMAND when it
 * raises WRITECMDPAR, and decode CMDSTATE.CMDDATARETURN into their outputs when it raises
 * READCMDDATARET. The interrupt-state reader skips the executor and copies a value straight from
 * the record's KRCSTATE. All three accept only axis-group indices 1 to 5 and report 506 through
 * ERRORID and ERROR otherwise.
 */
using CalriBex;
namespace MxA
{
  
  /// <summary>
  /// Decodes 200 boolean flags from one command reply, packed as 20 bits in each of ten returned
  /// words. The caller sets AXISGROUPIDX, STARTNUMBER, LENGTH and EXECUTECMD, calls OnCycle
  /// repeatedly, and reads VALUES, DONE, ERROR and ERRORID.
  /// </summary>
  public class KRC_READDIGITALINPUTARRAY
  {   //*************** begin CLASS variables ***************
    public short AXISGROUPIDX = default(short);
    public bool EXECUTECMD = default(bool);
    public bool DONE { get; private set; }
    /// <summary>
    /// Has 201 slots so results are addressed 1 to 200. Slot 0 is never written by OnCycle and
    /// stays false.
    /// </summary>
    public bool[] _VALUES = new bool[201];
    /// <summary>
    /// The getter hands out the same _VALUES array, so callers see later decodes in place rather
    /// than a snapshot. The private setter copies into _VALUES, truncating to the shorter length,
    /// instead of replacing the reference.
    /// </summary>
    public bool[] VALUES
    { get { return _VALUES; } private set { System.Array.Copy(value, _VALUES, System.Math.Min(value.Length, _VALUES.Length)); } }
    public short STARTNUMBER = default(short);
    public short LENGTH = default(short);
    public bool ERROR { get; private set; }
    public int ERRORID { get; private set; }
    /// <summary>
    /// Raw words decoded from the ten return slots. They keep their last values between cycles and
    /// are refreshed only when the executor raises READCMDDATARET.
    /// </summary>
    private uint DW1;
    private uint DW2;
    private uint DW3;
    private uint DW4;
    private uint DW5;
    private uint DW6;
    private uint DW7;
    private uint DW8;
    private uint DW9;
    private uint DW10;
    /// <summary>
    /// Private executor instance whose internal state persists across OnCycle calls of this reader.
    /// </summary>
    private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND(); //EXECUTECOMMAND
    //*************** end CLASS variables ***************


    public void OnCycle()
    {
      #region FUP rung_16 3
      
      // Cleared at the start of every cycle. ERROR is not cleared here, but it is reassigned on
      // both branches below, so it always reflects the current cycle.
      ERRORID = 0;
      
      // Guards every later KRC_AXISGROUPREFARR[AXISGROUPIDX] access. For an index such as 0, 6 or
      // a negative value, the executor is not run and only the error outputs change; DONE and
      // VALUES keep their previous values.
      if (((this.AXISGROUPIDX >= 1) && (this.AXISGROUPIDX <= 5)))
      {
        #region FUP rung_6 14
        
        // The executor inputs are rewritten every cycle, so a change to AXISGROUPIDX or EXECUTECMD
        // between cycles is picked up at once. Command id 38 is sent with one command slot, with
        // direct execution enabled and queued execution disabled.
        this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
        this.MXA_EXECUTECOMMAND_1.EXECUTE = this.EXECUTECMD;
        this.MXA_EXECUTECOMMAND_1.CMDID = 38;
        this.MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
        this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
        this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
        this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
        this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
        // Must run before the two flag checks below, because WRITECMDPAR and READCMDDATARET are
        // read from the state this call leaves behind.
        this.MXA_EXECUTECOMMAND_1.OnCycle();
        #endregion
        #region FUP rung_7 15
        
        if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
        {
          // Parameters are written only in a cycle where the executor raises WRITECMDPAR.
          // STARTNUMBER goes to slot 1 and LENGTH to slot 2, each widened from short with
          // INT_TO_DINT.
          GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(this.STARTNUMBER);
          GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[2] = GLOBAL.INT_TO_DINT(this.LENGTH);
        }

        #endregion
        #region FUP rung_15 2
        if (this.MXA_EXECUTECOMMAND_1.READCMDDATARET) //read return values
        {
          #region FUP rung_10 4
          
          // Return slots 1 to 10 each hold a REAL value, which REAL_TO_DWORD converts into a
          // 32-bit word for bit testing below.
          this.DW1 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
          this.DW2 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[2]);
          this.DW3 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[3]);
          this.DW4 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[4]);
          this.DW5 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[5]);
          this.DW6 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[6]);
          this.DW7 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[7]);
          this.DW8 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[8]);
          this.DW9 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[9]);
          this.DW10 = GLOBAL.REAL_TO_DWORD(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[10]);
          #endregion
          #region FUP rung_2 5
          
          // Only bits 0 to 19 of each word are used, so word k, bit b lands in _VALUES[(k-1)*20 +
          // b + 1]. For example, DW3 bit 4 goes to 2*20 + 4 + 1 = 45, and DW10 bit 19 goes to 200,
          // the last slot. Bits 20 to 31 are ignored, and STARTNUMBER and LENGTH play no part in
          // this mapping, so all 200 slots are overwritten on every read.
          this._VALUES[1] = BitUtil.IsBitSet(this.DW1, 0);
          this._VALUES[2] = BitUtil.IsBitSet(this.DW1, 1);
          this._VALUES[3] = BitUtil.IsBitSet(this.DW1, 2);
          this._VALUES[4] = BitUtil.IsBitSet(this.DW1, 3);
          this._VALUES[5] = BitUtil.IsBitSet(this.DW1, 4);
          this._VALUES[6] = BitUtil.IsBitSet(this.DW1, 5);
          this._VALUES[7] = BitUtil.IsBitSet(this.DW1, 6);
          this._VALUES[8] = BitUtil.IsBitSet(this.DW1, 7);
          this._VALUES[9] = BitUtil.IsBitSet(this.DW1, 8);
          this._VALUES[10] = BitUtil.IsBitSet(this.DW1, 9);
          this._VALUES[11] = BitUtil.IsBitSet(this.DW1, 10);
          this._VALUES[12] = BitUtil.IsBitSet(this.DW1, 11);
          this._VALUES[13] = BitUtil.IsBitSet(this.DW1, 12);
          this._VALUES[14] = BitUtil.IsBitSet(this.DW1, 13);
          this._VALUES[15] = BitUtil.IsBitSet(this.DW1, 14);
          this._VALUES[16] = BitUtil.IsBitSet(this.DW1, 15);
          this._VALUES[17] = BitUtil.IsBitSet(this.DW1, 16);
          this._VALUES[18] = BitUtil.IsBitSet(this.DW1, 17);
          this._VALUES[19] = BitUtil.IsBitSet(this.DW1, 18);
          this._VALUES[20] = BitUtil.IsBitSet(this.DW1, 19);
          this._VALUES[21] = BitUtil.IsBitSet(this.DW2, 0);
          this._VALUES[22] = BitUtil.IsBitSet(this.DW2, 1);
          this._VALUES[23] = BitUtil.IsBitSet(this.DW2, 2);
          this._VALUES[24] = BitUtil.IsBitSet(this.DW2, 3);
          this._VALUES[25] = BitUtil.IsBitSet(this.DW2, 4);
          this._VALUES[26] = BitUtil.IsBitSet(this.DW2, 5);
          this._VALUES[27] = BitUtil.IsBitSet(this.DW2, 6);
          this._VALUES[28] = BitUtil.IsBitSet(this.DW2, 7);
          this._VALUES[29] = BitUtil.IsBitSet(this.DW2, 8);
          this._VALUES[30] = BitUtil.IsBitSet(this.DW2, 9);
          this._VALUES[31] = BitUtil.IsBitSet(this.DW2, 10);
          this._VALUES[32] = BitUtil.IsBitSet(this.DW2, 11);
          this._VALUES[33] = BitUtil.IsBitSet(this.DW2, 12);
          this._VALUES[34] = BitUtil.IsBitSet(this.DW2, 13);
          this._VALUES[35] = BitUtil.IsBitSet(this.DW2, 14);
          this._VALUES[36] = BitUtil.IsBitSet(this.DW2, 15);
          this._VALUES[37] = BitUtil.IsBitSet(this.DW2, 16);
          this._VALUES[38] = BitUtil.IsBitSet(this.DW2, 17);
          this._VALUES[39] = BitUtil.IsBitSet(this.DW2, 18);
          this._VALUES[40] = BitUtil.IsBitSet(this.DW2, 19);
          this._VALUES[41] = BitUtil.IsBitSet(this.DW3, 0);
          this._VALUES[42] = BitUtil.IsBitSet(this.DW3, 1);
          this._VALUES[43] = BitUtil.IsBitSet(this.DW3, 2);
          this._VALUES[44] = BitUtil.IsBitSet(this.DW3, 3);
          this._VALUES[45] = BitUtil.IsBitSet(this.DW3, 4);
          this._VALUES[46] = BitUtil.IsBitSet(this.DW3, 5);
          this._VALUES[47] = BitUtil.IsBitSet(this.DW3, 6);
          this._VALUES[48] = BitUtil.IsBitSet(this.DW3, 7);
          this._VALUES[49] = BitUtil.IsBitSet(this.DW3, 8);
          this._VALUES[50] = BitUtil.IsBitSet(this.DW3, 9);
          this._VALUES[51] = BitUtil.IsBitSet(this.DW3, 10);
          this._VALUES[52] = BitUtil.IsBitSet(this.DW3, 11);
          this._VALUES[53] = BitUtil.IsBitSet(this.DW3, 12);
          this._VALUES[54] = BitUtil.IsBitSet(this.DW3, 13);
          this._VALUES[55] = BitUtil.IsBitSet(this.DW3, 14);
          this._VALUES[56] = BitUtil.IsBitSet(this.DW3, 15);
          this._VALUES[57] = BitUtil.IsBitSet(this.DW3, 16);
          this._VALUES[58] = BitUtil.IsBitSet(this.DW3, 17);
          this._VALUES[59] = BitUtil.IsBitSet(this.DW3, 18);
          this._VALUES[60] = BitUtil.IsBitSet(this.DW3, 19);
          this._VALUES[61] = BitUtil.IsBitSet(this.DW4, 0);
          this._VALUES[62] = BitUtil.IsBitSet(this.DW4, 1);
          this._VALUES[63] = BitUtil.IsBitSet(this.DW4, 2);
          this._VALUES[64] = BitUtil.IsBitSet(this.DW4, 3);
          this._VALUES[65] = BitUtil.IsBitSet(this.DW4, 4);
          this._VALUES[66] = BitUtil.IsBitSet(this.DW4, 5);
          this._VALUES[67] = BitUtil.IsBitSet(this.DW4, 6);
          this._VALUES[68] = BitUtil.IsBitSet(this.DW4, 7);
          this._VALUES[69] = BitUtil.IsBitSet(this.DW4, 8);
          this._VALUES[70] = BitUtil.IsBitSet(this.DW4, 9);
          this._VALUES[71] = BitUtil.IsBitSet(this.DW4, 10);
          this._VALUES[72] = BitUtil.IsBitSet(this.DW4, 11);
          this._VALUES[73] = BitUtil.IsBitSet(this.DW4, 12);
          this._VALUES[74] = BitUtil.IsBitSet(this.DW4, 13);
          this._VALUES[75] = BitUtil.IsBitSet(this.DW4, 14);
          this._VALUES[76] = BitUtil.IsBitSet(this.DW4, 15);
          this._VALUES[77] = BitUtil.IsBitSet(this.DW4, 16);
          this._VALUES[78] = BitUtil.IsBitSet(this.DW4, 17);
          this._VALUES[79] = BitUtil.IsBitSet(this.DW4, 18);
          this._VALUES[80] = BitUtil.IsBitSet(this.DW4, 19);
          this._VALUES[81] = BitUtil.IsBitSet(this.DW5, 0);
          this._VALUES[82] = BitUtil.IsBitSet(this.DW5, 1);
          this._VALUES[83] = BitUtil.IsBitSet(this.DW5, 2);
          this._VALUES[84] = BitUtil.IsBitSet(this.DW5, 3);
          this._VALUES[85] = BitUtil.IsBitSet(this.DW5, 4);
          this._VALUES[86] = BitUtil.IsBitSet(this.DW5, 5);
          this._VALUES[87] = BitUtil.IsBitSet(this.DW5, 6);
          this._VALUES[88] = BitUtil.IsBitSet(this.DW5, 7);
          this._VALUES[89] = BitUtil.IsBitSet(this.DW5, 8);
          this._VALUES[90] = BitUtil.IsBitSet(this.DW5, 9);
          this._VALUES[91] = BitUtil.IsBitSet(this.DW5, 10);
          this._VALUES[92] = BitUtil.IsBitSet(this.DW5, 11);
          this._VALUES[93] = BitUtil.IsBitSet(this.DW5, 12);
          this._VALUES[94] = BitUtil.IsBitSet(this.DW5, 13);
          this._VALUES[95] = BitUtil.IsBitSet(this.DW5, 14);
          this._VALUES[96] = BitUtil.IsBitSet(this.DW5, 15);
          this._VALUES[97] = BitUtil.IsBitSet(this.DW5, 16);
          this._VALUES[98] = BitUtil.IsBitSet(this.DW5, 17);
          this._VALUES[99] = BitUtil.IsBitSet(this.DW5, 18);
          this._VALUES[100] = BitUtil.IsBitSet(this.DW5, 19);
          this._VALUES[101] = BitUtil.IsBitSet(this.DW6, 0);
          this._VALUES[102] = BitUtil.IsBitSet(this.DW6, 1);
          this._VALUES[103] = BitUtil.IsBitSet(this.DW6, 2);
          this._VALUES[104] = BitUtil.IsBitSet(this.DW6, 3);
          this._VALUES[105] = BitUtil.IsBitSet(this.DW6, 4);
          this._VALUES[106] = BitUtil.IsBitSet(this.DW6, 5);
          this._VALUES[107] = BitUtil.IsBitSet(this.DW6, 6);
          this._VALUES[108] = BitUtil.IsBitSet(this.DW6, 7);
          this._VALUES[109] = BitUtil.IsBitSet(this.DW6, 8);
          this._VALUES[110] = BitUtil.IsBitSet(this.DW6, 9);
          this._VALUES[111] = BitUtil.IsBitSet(this.DW6, 10);
          this._VALUES[112] = BitUtil.IsBitSet(this.DW6, 11);
          this._VALUES[113] = BitUtil.IsBitSet(this.DW6, 12);
          this._VALUES[114] = BitUtil.IsBitSet(this.DW6, 13);
          this._VALUES[115] = BitUtil.IsBitSet(this.DW6, 14);
          this._VALUES[116] = BitUtil.IsBitSet(this.DW6, 15);
          this._VALUES[117] = BitUtil.IsBitSet(this.DW6, 16);
          this._VALUES[118] = BitUtil.IsBitSet(this.DW6, 17);
          this._VALUES[119] = BitUtil.IsBitSet(this.DW6, 18);
          this._VALUES[120] = BitUtil.IsBitSet(this.DW6, 19);
          this._VALUES[121] = BitUtil.IsBitSet(this.DW7, 0);
          this._VALUES[122] = BitUtil.IsBitSet(this.DW7, 1);
          this._VALUES[123] = BitUtil.IsBitSet(this.DW7, 2);
          this._VALUES[124] = BitUtil.IsBitSet(this.DW7, 3);
          this._VALUES[125] = BitUtil.IsBitSet(this.DW7, 4);
          this._VALUES[126] = BitUtil.IsBitSet(this.DW7, 5);
          this._VALUES[127] = BitUtil.IsBitSet(this.DW7, 6);
          this._VALUES[128] = BitUtil.IsBitSet(this.DW7, 7);
          this._VALUES[129] = BitUtil.IsBitSet(this.DW7, 8);
          this._VALUES[130] = BitUtil.IsBitSet(this.DW7, 9);
          this._VALUES[131] = BitUtil.IsBitSet(this.DW7, 10);
          this._VALUES[132] = BitUtil.IsBitSet(this.DW7, 11);
          this._VALUES[133] = BitUtil.IsBitSet(this.DW7, 12);
          this._VALUES[134] = BitUtil.IsBitSet(this.DW7, 13);
          this._VALUES[135] = BitUtil.IsBitSet(this.DW7, 14);
          this._VALUES[136] = BitUtil.IsBitSet(this.DW7, 15);
          this._VALUES[137] = BitUtil.IsBitSet(this.DW7, 16);
          this._VALUES[138] = BitUtil.IsBitSet(this.DW7, 17);
          this._VALUES[139] = BitUtil.IsBitSet(this.DW7, 18);
          this._VALUES[140] = BitUtil.IsBitSet(this.DW7, 19);
          this._VALUES[141] = BitUtil.IsBitSet(this.DW8, 0);
          this._VALUES[142] = BitUtil.IsBitSet(this.DW8, 1);
          this._VALUES[143] = BitUtil.IsBitSet(this.DW8, 2);
          this._VALUES[144] = BitUtil.IsBitSet(this.DW8, 3);
          this._VALUES[145] = BitUtil.IsBitSet(this.DW8, 4);
          this._VALUES[146] = BitUtil.IsBitSet(this.DW8, 5);
          this._VALUES[147] = BitUtil.IsBitSet(this.DW8, 6);
          this._VALUES[148] = BitUtil.IsBitSet(this.DW8, 7);
          this._VALUES[149] = BitUtil.IsBitSet(this.DW8, 8);
          this._VALUES[150] = BitUtil.IsBitSet(this.DW8, 9);
          this._VALUES[151] = BitUtil.IsBitSet(this.DW8, 10);
          this._VALUES[152] = BitUtil.IsBitSet(this.DW8, 11);
          this._VALUES[153] = BitUtil.IsBitSet(this.DW8, 12);
          this._VALUES[154] = BitUtil.IsBitSet(this.DW8, 13);
          this._VALUES[155] = BitUtil.IsBitSet(this.DW8, 14);
          this._VALUES[156] = BitUtil.IsBitSet(this.DW8, 15);
          this._VALUES[157] = BitUtil.IsBitSet(this.DW8, 16);
          this._VALUES[158] = BitUtil.IsBitSet(this.DW8, 17);
          this._VALUES[159] = BitUtil.IsBitSet(this.DW8, 18);
          this._VALUES[160] = BitUtil.IsBitSet(this.DW8, 19);
          this._VALUES[161] = BitUtil.IsBitSet(this.DW9, 0);
          this._VALUES[162] = BitUtil.IsBitSet(this.DW9, 1);
          this._VALUES[163] = BitUtil.IsBitSet(this.DW9, 2);
          this._VALUES[164] = BitUtil.IsBitSet(this.DW9, 3);
          this._VALUES[165] = BitUtil.IsBitSet(this.DW9, 4);
          this._VALUES[166] = BitUtil.IsBitSet(this.DW9, 5);
          this._VALUES[167] = BitUtil.IsBitSet(this.DW9, 6);
          this._VALUES[168] = BitUtil.IsBitSet(this.DW9, 7);
          this._VALUES[169] = BitUtil.IsBitSet(this.DW9, 8);
          this._VALUES[170] = BitUtil.IsBitSet(this.DW9, 9);
          this._VALUES[171] = BitUtil.IsBitSet(this.DW9, 10);
          this._VALUES[172] = BitUtil.IsBitSet(this.DW9, 11);
          this._VALUES[173] = BitUtil.IsBitSet(this.DW9, 12);
          this._VALUES[174] = BitUtil.IsBitSet(this.DW9, 13);
          this._VALUES[175] = BitUtil.IsBitSet(this.DW9, 14);
          this._VALUES[176] = BitUtil.IsBitSet(this.DW9, 15);
          this._VALUES[177] = BitUtil.IsBitSet(this.DW9, 16);
          this._VALUES[178] = BitUtil.IsBitSet(this.DW9, 17);
          this._VALUES[179] = BitUtil.IsBitSet(this.DW9, 18);
          this._VALUES[180] = BitUtil.IsBitSet(this.DW9, 19);
          this._VALUES[181] = BitUtil.IsBitSet(this.DW10, 0);
          this._VALUES[182] = BitUtil.IsBitSet(this.DW10, 1);
          this._VALUES[183] = BitUtil.IsBitSet(this.DW10, 2);
          this._VALUES[184] = BitUtil.IsBitSet(this.DW10, 3);
          this._VALUES[185] = BitUtil.IsBitSet(this.DW10, 4);
          this._VALUES[186] = BitUtil.IsBitSet(this.DW10, 5);
          this._VALUES[187] = BitUtil.IsBitSet(this.DW10, 6);
          this._VALUES[188] = BitUtil.IsBitSet(this.DW10, 7);
          this._VALUES[189] = BitUtil.IsBitSet(this.DW10, 8);
          this._VALUES[190] = BitUtil.IsBitSet(this.DW10, 9);
          this._VALUES[191] = BitUtil.IsBitSet(this.DW10, 10);
          this._VALUES[192] = BitUtil.IsBitSet(this.DW10, 11);
          this._VALUES[193] = BitUtil.IsBitSet(this.DW10, 12);
          this._VALUES[194] = BitUtil.IsBitSet(this.DW10, 13);
          this._VALUES[195] = BitUtil.IsBitSet(this.DW10, 14);
          this._VALUES[196] = BitUtil.IsBitSet(this.DW10, 15);
          this._VALUES[197] = BitUtil.IsBitSet(this.DW10, 16);
          this._VALUES[198] = BitUtil.IsBitSet(this.DW10, 17);
          this._VALUES[199] = BitUtil.IsBitSet(this.DW10, 18);
          this._VALUES[200] = BitUtil.IsBitSet(this.DW10, 19);
          #endregion
        }
        #endregion
        #region FUP rung_17 0
        
        // Copied from the executor in every valid cycle, with no latching in this class.
        this.DONE = this.MXA_EXECUTECOMMAND_1.DONE;
        #endregion
        #region FUP rung_18 1
        
        // Any positive executor error code sets ERROR. Zero and negative codes leave ERROR false.
        this.ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
        this.ERROR = (this.ERRORID > 0);
        #endregion

      }
      else
      {
        #region FUP rung_19 2
        
        // Fixed code for an out-of-range axis-group index. The executor is not called in this
        // case, so no command is started or advanced.
        this.ERRORID = 506;
        this.ERROR = true;
        #endregion
      }
      #endregion
    }
  } //end KRC_READDIGITALINPUTARRAY class
  
  
  /// <summary>
  /// Single-value counterpart of the array reader. It sends command id 9 with one parameter,
  /// NUMBER, and turns the first return slot into VALUE, using the same cycle contract and 506
  /// handling.
  /// </summary>
  public class KRC_READDIGITALOUTPUT
  {   //*************** begin CLASS variables ***************
    public short AXISGROUPIDX = default(short);
    public bool EXECUTECMD = default(bool);
    public bool DONE { get; private set; }
    public bool VALUE { get; private set; }
    public short NUMBER = default(short);
    public bool ERROR { get; private set; }
    public int ERRORID { get; private set; }
    private MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MXA_EXECUTECOMMAND(); //EXECUTECOMMAND
    //*************** end CLASS variables ***************


    public void OnCycle()
    {
      #region FUP rung_8 3
      
      // Same reset as in the array reader: ERRORID starts at 0, and ERROR is set on both branches
      // below.
      ERRORID = 0;
      
      // The range check protects the KRC_AXISGROUPREFARR index used in the parameter write and the
      // result read.
      if (((this.AXISGROUPIDX >= 1) && (this.AXISGROUPIDX <= 5)))
      {
        #region FUP rung_1 4
        
        this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
        this.MXA_EXECUTECOMMAND_1.EXECUTE = this.EXECUTECMD;
        this.MXA_EXECUTECOMMAND_1.CMDID = 9;
        this.MXA_EXECUTECOMMAND_1.BUFFERMODE = 0;
        this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = 1;
        this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
        this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = false;
        // Called before the flag checks so they see this cycle's executor state.
        this.MXA_EXECUTECOMMAND_1.OnCycle();
        #endregion
        #region FUP rung_2 5
        
        if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
        {
          // Only parameter slot 1 is filled, with NUMBER widened by INT_TO_DINT.
          GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[1] = GLOBAL.INT_TO_DINT(this.NUMBER);
        }

        #endregion
        #region FUP rung_4 2
        if (this.MXA_EXECUTECOMMAND_1.READCMDDATARET) //read return values
        {
          #region FUP rung_3 3
          
          // VALUE comes from REAL_TO_BOOL applied to the first return slot. In cycles without
          // READCMDDATARET it keeps its old value.
          this.VALUE = GLOBAL.REAL_TO_BOOL(GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].CMDSTATE.CMDDATARETURN[1]);
          #endregion
        }
        #endregion
        #region FUP rung_5 0
        
        // DONE is mirrored from the executor, as in the array reader.
        this.DONE = this.MXA_EXECUTECOMMAND_1.DONE;
        #endregion
        #region FUP rung_7 1
        
        this.ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
        // ERROR is true only for a positive ERRORID.
        this.ERROR = (this.ERRORID > 0);
        #endregion

      }
      else
      {
        #region FUP rung_9 2
        
        this.ERRORID = 506;
        this.ERROR = true;
        #endregion
      }
      #endregion
    }
  } //end KRC_READDIGITALOUTPUT class
  
  
  /// <summary>
  /// Reads a stored state for interrupt numbers 1 to 8 straight from the global axis-group record,
  /// without issuing a command, so the result is available in the same cycle OnCycle is called.
  /// </summary>
  public class KRC_READINTERRUPTSTATE
  {   //*************** begin CLASS variables ***************
    public short AXISGROUPIDX = default(short);
    public short INTERRUPT = default(short);
    public bool VALID { get; private set; }
    public short VALUE { get; private set; }
    public bool ERROR { get; private set; }
    public int ERRORID { get; private set; }
    //*************** end CLASS variables ***************


    public void OnCycle()
    {
      #region FUP rung_20 4
      
      // Unlike the other readers, ERRORID and ERROR are cleared only inside this branch. After an
      // invalid index they stay at 506 and true until a valid index is seen.
      if (((this.AXISGROUPIDX >= 1) && (this.AXISGROUPIDX <= 5)))
      {
        #region FUP rung_16 0
        
        this.ERRORID = 0;
        this.ERROR = false;
        #endregion
        #region FUP rung_17 1
        // An interrupt number outside 1 to 8 is not treated as an error: ERROR stays false and
        // only VALID drops.
        if ((this.INTERRUPT >= 1) && (this.INTERRUPT <= 8)) //validating condition
        {
          #region FUP rung_9 2
          
          // VALUE is copied even when the record is offline or uninitialized, so callers must
          // check VALID before trusting it.
          this.VALUE = GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].KRCSTATE.INTERRUPTSTATE[this.INTERRUPT];
          // VALID requires both INITIALIZED and ONLINE on the selected record, evaluated fresh
          // every cycle.
          this.VALID = (GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].INITIALIZED && GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].ONLINE);
          #endregion
        }
        else //not valid
        {
          #region FUP rung_0 3
          
          // Zeroing VALUE here keeps a stale state from an earlier interrupt number from being
          // read as current.
          this.VALUE = 0;
          this.VALID = false;
          #endregion
        }
        #endregion

      }
      else
      {
        #region FUP rung_18 0
        
        // VALUE and VALID are left as they were in the last valid cycle.
        this.ERRORID = 506;
        this.ERROR = true;
        #endregion
      }
      #endregion
    }
  } //end KRC_READINTERRUPTSTATE class
}
