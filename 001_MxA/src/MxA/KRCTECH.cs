/*
 * Wrappers that run once per control cycle and drive robot axis-group commands. Each OnCycle first
 * checks that AXISGROUPIDX is in the range 1 to 5, and otherwise reports error 506 and returns. If
 * the index is valid, the inputs go to an owned inner block (KRC_MOVE or MXA_EXECUTECOMMAND) with
 * a fixed command id. That block's OnCycle runs, and its status outputs are copied back. Command
 * parameters are written into the shared MxA.GLOBAL.KRC_AXISGROUPREFARR entry, and only in the
 * cycle where the inner block raises WRITECMDPAR. Set the inputs before each OnCycle call; the
 * outputs describe that call only.
 */
namespace MxA
{
    /// <summary>
    /// Moves the axis group to a park position through an inner KRC_MOVE with command id 29, and
    /// separately grades the brake state of the group into RESULT.
    /// </summary>
    public class KRC_BRAKETEST
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        /// <summary>
        /// The setter hands the value to CopyFrom on the existing backing object instead of
        /// swapping the reference, so the getter keeps returning the same _PARKPOSITION instance.
        /// </summary>
        public MxA.E6POS PARKPOSITION
        {
            get
            {
                return this._PARKPOSITION;
            }
            set
            {
                this._PARKPOSITION.CopyFrom(value);
            }
        }
        public short PARKVELOCITY;
        public short PARKACCELERATION;
        /// <summary>
        /// Works like PARKPOSITION: the setter goes through CopyFrom on the existing
        /// _PARKCOORDINATESYSTEM object.
        /// </summary>
        public MxA.COORDSYS PARKCOORDINATESYSTEM
        {
            get
            {
                return this._PARKCOORDINATESYSTEM;
            }
            set
            {
                this._PARKCOORDINATESYSTEM.CopyFrom(value);
            }
        }
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool ACTIVE { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public int RESULT { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        /// <summary>
        /// Backing objects are created once with the block and are also public, so they can be
        /// changed directly as well as through the properties.
        /// </summary>
        public MxA.E6POS _PARKPOSITION = new MxA.E6POS();
        public MxA.COORDSYS _PARKCOORDINATESYSTEM = new MxA.COORDSYS();
        public void OnCycle()
        {
            // On a bad index, RESULT is forced to 0 and the inner move is not cycled, so BUSY,
            // ACTIVE, DONE and ABORTED keep whatever they held from the last valid cycle.
            if (this.AXISGROUPIDX < 1 || this.AXISGROUPIDX > 5)
            {
                this.ERRORID = (int)(506);
                this.ERROR = true;
                this.RESULT = (int)(0);
                return;
            }

            // Clears the error from an earlier bad-index cycle; ERRORID is replaced again by the
            // inner move's ERRORID once it has run.
            this.ERRORID = (int)(0);
            this.ERROR = false;
            this.KRC_MOVE_1.AXISGROUPIDX = this.AXISGROUPIDX;
            this.KRC_MOVE_1.CMDID = (int)(29);
            this.KRC_MOVE_1.EXECUTECMD = this.EXECUTECMD;
            this.KRC_MOVE_1.MOVETYPE = 1;
            this.KRC_MOVE_1.POSITION = this.PARKPOSITION;
            this.KRC_MOVE_1.VELOCITY = this.PARKVELOCITY;
            this.KRC_MOVE_1.ACCELERATION = this.PARKACCELERATION;
            this.KRC_MOVE_1.COORDINATESYSTEM = this.PARKCOORDINATESYSTEM;
            // Every position component, from X through T including E1 to E6, is marked valid, so
            // the whole park position is passed to the move rather than just part of it.
            this.KRC_MOVE_1.POSVALIDX = true;
            this.KRC_MOVE_1.POSVALIDY = true;
            this.KRC_MOVE_1.POSVALIDZ = true;
            this.KRC_MOVE_1.POSVALIDA = true;
            this.KRC_MOVE_1.POSVALIDB = true;
            this.KRC_MOVE_1.POSVALIDC = true;
            this.KRC_MOVE_1.POSVALIDE1 = true;
            this.KRC_MOVE_1.POSVALIDE2 = true;
            this.KRC_MOVE_1.POSVALIDE3 = true;
            this.KRC_MOVE_1.POSVALIDE4 = true;
            this.KRC_MOVE_1.POSVALIDE5 = true;
            this.KRC_MOVE_1.POSVALIDE6 = true;
            this.KRC_MOVE_1.POSVALIDS = true;
            this.KRC_MOVE_1.POSVALIDT = true;
            this.KRC_MOVE_1.BUFFERMODE = this.BUFFERMODE;
            this.KRC_MOVE_1.OnCycle();

            this.BUSY = this.KRC_MOVE_1.BUSY;
            this.ACTIVE = this.KRC_MOVE_1.ACTIVE;
            this.DONE = this.KRC_MOVE_1.DONE;
            this.ABORTED = this.KRC_MOVE_1.ABORTED;
            this.ERRORID = this.KRC_MOVE_1.ERRORID;
            // ERROR comes only from ERRORID being greater than zero, so an ERRORID of zero or less
            // counts as no error.
            this.ERROR = (this.ERRORID > (int)(0));

            // RESULT ignores the move status and depends only on the group state. It is 0 unless
            // the group is INITIALIZED, ONLINE and BRAKES_OK. With all three true, it is 2 when
            // BRAKETEST_WARN is set and 1 otherwise. For example, initialized, online, brakes OK
            // and warn set gives 2.
            if (MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].INITIALIZED && MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].ONLINE)
            {
                if (MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].AUTEXTSTATE.BRAKES_OK)
                {
                    if (MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].AUTEXTSTATE.BRAKETEST_WARN)
                    {
                        this.RESULT = (int)(2);
                    }
                    else
                    {
                        this.RESULT = (int)(1);
                    }
                }
                else
                {
                    this.RESULT = (int)(0);
                }
            }
            else
            {
                this.RESULT = (int)(0);
            }
        }
        /// <summary>
        /// Created once and reused on every call, so the inner move keeps its own state from one
        /// OnCycle to the next.
        /// </summary>
        private MxA.KRC_MOVE KRC_MOVE_1 = new MxA.KRC_MOVE();
    }
}
namespace MxA
{
    /// <summary>
    /// Sets the RELEASEBRAKE flag of the selected axis group directly, with no inner command block.
    /// </summary>
    public class KRC_CONTINUE
    {
        public short AXISGROUPIDX;
        public bool ENABLE;
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        public void OnCycle()
        {
            if (this.AXISGROUPIDX < 1 || this.AXISGROUPIDX > 5)
            {
                this.ERRORID = (int)(506);
                this.ERROR = true;
                return;
            }

            this.ERRORID = (int)(0);
            this.ERROR = false;
            // Only a true ENABLE writes the flag; a false ENABLE leaves RELEASEBRAKE unchanged in
            // the shared group entry.
            if (this.ENABLE)
            {
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].KRCCONTROL.RELEASEBRAKE = this.ENABLE;
            }
        }
    }
}
namespace MxA
{
    /// <summary>
    /// Sends command id 42 with a conveyor number and start and maximum distances, and reports
    /// whether the maximum distance was reached.
    /// </summary>
    public class KRC_CONVFOLLOW
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short CONVEYORNUMBER;
        public float STARTDISTANCE;
        public float MAXDISTANCE;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool ACTIVE { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool MAXDISTANCEREACHED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        /// <summary>
        /// Owned inner command block, reused each cycle so its state carries across calls.
        /// </summary>
        private MxA.MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MxA.MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            if (this.AXISGROUPIDX < 1 || this.AXISGROUPIDX > 5)
            {
                this.ERRORID = (int)(506);
                this.ERROR = true;
                return;
            }

            this.ERRORID = (int)(0);
            this.ERROR = false;
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = this.EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = (int)(42);
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = this.BUFFERMODE;
            // The command size, direct and queued execution settings and IGNOREINIT value are the
            // same fixed settings used by the other conveyor blocks in this namespace.
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = (int)(1);
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // Parameters go into the shared command slots only in the cycle where the inner block
            // asks for them. The conveyor number goes into integer slot 1, and the start and
            // maximum distances go into real slots 1 and 2. The inner block has already run its
            // OnCycle by this point in the same call.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[1] = MxA.GLOBAL.INT_TO_DINT(this.CONVEYORNUMBER);
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARREAL[1] = this.STARTDISTANCE;
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARREAL[2] = this.MAXDISTANCE;
            }

            this.BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            this.ACTIVE = this.MXA_EXECUTECOMMAND_1.ACTIVE;
            this.DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            this.ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            // MAXDISTANCEREACHED is the inner block's generic CMDSPECIFIC1 output, read for this
            // command only.
            this.MAXDISTANCEREACHED = this.MXA_EXECUTECOMMAND_1.CMDSPECIFIC1;
            this.ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            // As in the other blocks, ERROR is true only for a positive ERRORID.
            this.ERROR = (this.ERRORID > (int)(0));
        }
    }
}
namespace MxA
{
    /// <summary>
    /// Sends command id 40 with only a conveyor number. There is no ACTIVE output, only busy, done,
    /// aborted and error.
    /// </summary>
    public class KRC_CONVINIOFF
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short CONVEYORNUMBER;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        private MxA.MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MxA.MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            if (this.AXISGROUPIDX < 1 || this.AXISGROUPIDX > 5)
            {
                this.ERRORID = (int)(506);
                this.ERROR = true;
                return;
            }

            this.ERRORID = (int)(0);
            this.ERROR = false;
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = this.EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = (int)(40);
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = this.BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = (int)(1);
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // The conveyor number is the only parameter, written to integer slot 1 in the cycle
            // that requests parameters.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[1] = MxA.GLOBAL.INT_TO_DINT(this.CONVEYORNUMBER);
            }

            this.BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            this.DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            this.ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            this.ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            this.ERROR = (this.ERRORID > (int)(0));
        }
    }
}
namespace MxA
{
    /// <summary>
    /// Sends command id 41 with a conveyor number. Its structure and outputs are the same as the id
    /// 40 block above; only the command id differs.
    /// </summary>
    public class KRC_CONVON
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short CONVEYORNUMBER;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        private MxA.MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MxA.MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            if (this.AXISGROUPIDX < 1 || this.AXISGROUPIDX > 5)
            {
                this.ERRORID = (int)(506);
                this.ERROR = true;
                return;
            }

            this.ERRORID = (int)(0);
            this.ERROR = false;
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = this.EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = (int)(41);
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = this.BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = (int)(1);
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // As in the other conveyor blocks, integer slot 1 receives the conveyor number only
            // when WRITECMDPAR is set.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[1] = MxA.GLOBAL.INT_TO_DINT(this.CONVEYORNUMBER);
            }

            this.BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            this.DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            this.ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            this.ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            this.ERROR = (this.ERRORID > (int)(0));
        }
    }
}
namespace MxA
{
    /// <summary>
    /// Sends command id 43. It carries the same conveyor number and distance parameters as command
    /// 42, plus a piece number.
    /// </summary>
    public class KRC_CONVSKIP
    {
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short CONVEYORNUMBER;
        /// <summary>
        /// The piece number is sent in integer slot 2, next to the conveyor number in slot 1.
        /// </summary>
        public short PIECENUMBER;
        public float STARTDISTANCE;
        public float MAXDISTANCE;
        public short BUFFERMODE;
        public bool BUSY { get; private set; }
        public bool ACTIVE { get; private set; }
        public bool DONE { get; private set; }
        public bool ABORTED { get; private set; }
        public bool MAXDISTANCEREACHED { get; private set; }
        public bool ERROR { get; private set; }
        public int ERRORID { get; private set; }
        private MxA.MXA_EXECUTECOMMAND MXA_EXECUTECOMMAND_1 = new MxA.MXA_EXECUTECOMMAND();
        public void OnCycle()
        {
            if (this.AXISGROUPIDX < 1 || this.AXISGROUPIDX > 5)
            {
                this.ERRORID = (int)(506);
                this.ERROR = true;
                return;
            }

            this.ERRORID = (int)(0);
            this.ERROR = false;
            this.MXA_EXECUTECOMMAND_1.AXISGROUPIDX = this.AXISGROUPIDX;
            this.MXA_EXECUTECOMMAND_1.EXECUTE = this.EXECUTECMD;
            this.MXA_EXECUTECOMMAND_1.CMDID = (int)(43);
            this.MXA_EXECUTECOMMAND_1.BUFFERMODE = this.BUFFERMODE;
            this.MXA_EXECUTECOMMAND_1.COMMANDSIZE = (int)(1);
            this.MXA_EXECUTECOMMAND_1.ENABLEDIRECTEXE = true;
            this.MXA_EXECUTECOMMAND_1.ENABLEQUEUEEXE = true;
            this.MXA_EXECUTECOMMAND_1.IGNOREINIT = false;
            this.MXA_EXECUTECOMMAND_1.OnCycle();
            // Four parameters are written together in the requesting cycle: conveyor and piece
            // number in integer slots 1 and 2, and start and maximum distance in real slots 1 and
            // 2.
            if (this.MXA_EXECUTECOMMAND_1.WRITECMDPAR)
            {
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[1] = MxA.GLOBAL.INT_TO_DINT(this.CONVEYORNUMBER);
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARINT[2] = MxA.GLOBAL.INT_TO_DINT(this.PIECENUMBER);
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARREAL[1] = this.STARTDISTANCE;
                MxA.GLOBAL.KRC_AXISGROUPREFARR[this.AXISGROUPIDX].COMMAND.CMDPARREAL[2] = this.MAXDISTANCE;
            }

            this.BUSY = this.MXA_EXECUTECOMMAND_1.BUSY;
            this.ACTIVE = this.MXA_EXECUTECOMMAND_1.ACTIVE;
            this.DONE = this.MXA_EXECUTECOMMAND_1.DONE;
            this.ABORTED = this.MXA_EXECUTECOMMAND_1.ABORTED;
            // As with command 42, the maximum-distance flag comes from CMDSPECIFIC1 of the inner
            // block.
            this.MAXDISTANCEREACHED = this.MXA_EXECUTECOMMAND_1.CMDSPECIFIC1;
            this.ERRORID = this.MXA_EXECUTECOMMAND_1.ERRORID;
            this.ERROR = (this.ERRORID > (int)(0));
        }
    }
}
