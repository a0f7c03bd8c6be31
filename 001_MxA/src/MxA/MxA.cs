/*
 * Each of the four classes is a thin adapter around its own private KRC_MOVE instance. On every
 * OnCycle call it checks that AXISGROUPIDX lies in 1..5, picks a MOVETYPE code from SPLINEMODE,
 * writes its inputs plus some fixed values into KRC_MOVE_1, runs that instance's OnCycle, and
 * copies BUSY, ACTIVE, DONE, ABORTED and ERRORID back into outputs that only the class can write.
 * The classes differ in which target they forward (an E6AXIS axis position, or an E6POS position
 * with or without a CIRCHP point and angle), which fields they pin to constants, and which pair of
 * MOVETYPE codes they use. Callers set the public inputs first and then call OnCycle. The outputs
 * reflect the most recent call.
 */
using System.Text;


using Newtonsoft.Json;
using StringBuilder = System.Text.StringBuilder;

namespace MxA
{
    /// <summary>
    /// Forwards an axis target: AXISPOSITION goes to KRC_MOVE_1 with MOVETYPE 0, or 10 in spline
    /// mode, and ORITYPE is pinned to 0.
    /// </summary>
    public class KRC_MOVEAXISABSOLUTE
    {
        /// <summary>
        /// The getter returns the live _AXISPOSITION object, so editing its members directly also
        /// changes what the next OnCycle forwards. The setter calls CopyFrom on that existing
        /// object instead of replacing the reference, so references handed out earlier stay
        /// attached.
        /// </summary>
        public E6AXIS AXISPOSITION
        {
            get
            {
                return _AXISPOSITION;
            }
            set
            {
                _AXISPOSITION.CopyFrom(value);
            }
        }
        public E6AXIS _AXISPOSITION = new E6AXIS();
        /// <summary>
        /// OnCycle accepts only values 1 through 5. Anything else, including the default 0, makes
        /// OnCycle report ERRORID 506 without calling KRC_MOVE_1.
        /// </summary>
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short VELOCITY;
        public short ACCELERATION;
        public short BUFFERMODE;
        public bool SPLINEMODE;
        /// <summary>
        /// Same pattern as AXISPOSITION: assigning calls CopyFrom on the single _APPROXIMATE object
        /// created with the instance.
        /// </summary>
        public APO APPROXIMATE
        {
            get
            {
                return _APPROXIMATE;
            }
            set
            {
                _APPROXIMATE.CopyFrom(value);
            }
        }
        public APO _APPROXIMATE = new APO();
        /// <summary>
        /// These status outputs are refreshed from KRC_MOVE_1 only during a call with a valid
        /// AXISGROUPIDX. After an invalid call, BUSY, ACTIVE, DONE and ABORTED keep whatever they
        /// held before.
        /// </summary>
        public bool BUSY
        {
            get;
            private set;
        }
        public bool ACTIVE
        {
            get;
            private set;
        }
        public bool DONE
        {
            get;
            private set;
        }
        public bool ABORTED
        {
            get;
            private set;
        }
        public bool ERROR
        {
            get;
            private set;
        }
        public int ERRORID
        {
            get;
            private set;
        }
        /// <summary>
        /// One KRC_MOVE per block, reused on every call, so any state it keeps carries from one
        /// OnCycle to the next.
        /// </summary>
        KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        /// <summary>
        /// Written only inside OnCycle, and only when the group index is valid, so it holds the
        /// code chosen on the latest valid call.
        /// </summary>
        short SWITCHMOVETYPE;
        E6POS _M_CIRCHP = new E6POS();
        private E6POS M_CIRCHP
        {
            get
            {
                return _M_CIRCHP;
            }
            set
            {
                _M_CIRCHP.CopyFrom(value);
            }
        }
        E6POS _M_POSITION = new E6POS();
        private E6POS M_POSITION
        {
            get
            {
                return _M_POSITION;
            }
            set
            {
                _M_POSITION.CopyFrom(value);
            }
        }
        COORDSYS _M_COORDINATESYSTEM = new COORDSYS();
        private COORDSYS M_COORDINATESYSTEM
        {
            get
            {
                return _M_COORDINATESYSTEM;
            }
            set
            {
                _M_COORDINATESYSTEM.CopyFrom(value);
            }
        }
        /// <summary>
        /// The order inside matters. Every KRC_MOVE_1 input is assigned before its OnCycle runs,
        /// and the outputs are read after it, so the status describes this same call.
        /// </summary>
        public void OnCycle()
        {
            if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
            {
                // SPLINEMODE raises the code by ten: false gives 0, true gives 10.
                if ((SPLINEMODE))
                {
                    SWITCHMOVETYPE = 10;
                }
                else
                {
                    SWITCHMOVETYPE = 0;
                }
                KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
                // CMDID is 1 on every call; no input of this class can change it.
                KRC_MOVE_1.CMDID = 1;
                KRC_MOVE_1.EXECUTECMD = EXECUTECMD;
                KRC_MOVE_1.MOVETYPE = SWITCHMOVETYPE;
                // Only the axis target is forwarded. POSITION, CIRCHP, COORDINATESYSTEM, CIRCTYPE
                // and CIRCANGLE are not assigned here, so KRC_MOVE_1 keeps whatever it already
                // holds for them.
                KRC_MOVE_1.AXISPOSITION = AXISPOSITION;
                KRC_MOVE_1.VELOCITY = VELOCITY;
                KRC_MOVE_1.ACCELERATION = ACCELERATION;
                KRC_MOVE_1.ORITYPE = 0;
                KRC_MOVE_1.APPROXIMATE = APPROXIMATE;
                // All fourteen component flags, X through T, are set true on every call, so no
                // part of the target can be marked as absent through this class.
                KRC_MOVE_1.POSVALIDX = true;
                KRC_MOVE_1.POSVALIDY = true;
                KRC_MOVE_1.POSVALIDZ = true;
                KRC_MOVE_1.POSVALIDA = true;
                KRC_MOVE_1.POSVALIDB = true;
                KRC_MOVE_1.POSVALIDC = true;
                KRC_MOVE_1.POSVALIDE1 = true;
                KRC_MOVE_1.POSVALIDE2 = true;
                KRC_MOVE_1.POSVALIDE3 = true;
                KRC_MOVE_1.POSVALIDE4 = true;
                KRC_MOVE_1.POSVALIDE5 = true;
                KRC_MOVE_1.POSVALIDE6 = true;
                KRC_MOVE_1.POSVALIDS = true;
                KRC_MOVE_1.POSVALIDT = true;
                KRC_MOVE_1.BUFFERMODE = BUFFERMODE;
                KRC_MOVE_1.OnCycle();
                BUSY = KRC_MOVE_1.BUSY;
                ACTIVE = KRC_MOVE_1.ACTIVE;
                DONE = KRC_MOVE_1.DONE;
                ABORTED = KRC_MOVE_1.ABORTED;
                ERRORID = KRC_MOVE_1.ERRORID;
                // ERROR follows the sign of ERRORID. 0 gives false and 506 gives true. A negative
                // ID would also give false.
                ERROR = ERRORID > 0;
            }
            else
            {
                // A group index outside 1..5 (for example 0 or 6) skips KRC_MOVE_1 entirely.
                // ERRORID becomes 506 and ERROR true, and the other outputs stay as they were.
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
    /// <summary>
    /// Forwards a position plus a CIRCHP point, ANGLE, ORITYPE, CIRCTYPE and COORDINATESYSTEM, all
    /// taken from the caller. MOVETYPE is 7, or 17 in spline mode.
    /// </summary>
    public class KRC_MOVECIRCABSOLUTE
    {
        /// <summary>
        /// The getter returns the live object. The setter calls CopyFrom on the existing _POSITION
        /// instead of swapping the reference, as do the CIRCHP, COORDINATESYSTEM and APPROXIMATE
        /// setters.
        /// </summary>
        public E6POS POSITION
        {
            get
            {
                return _POSITION;
            }
            set
            {
                _POSITION.CopyFrom(value);
            }
        }
        public E6POS _POSITION = new E6POS();
        public E6POS CIRCHP
        {
            get
            {
                return _CIRCHP;
            }
            set
            {
                _CIRCHP.CopyFrom(value);
            }
        }
        public E6POS _CIRCHP = new E6POS();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        /// <summary>
        /// Handed to KRC_MOVE_1 as CIRCANGLE unchanged; this class does no range check on it.
        /// </summary>
        public float ANGLE;
        public short VELOCITY;
        public short ACCELERATION;
        public short ORITYPE;
        public short CIRCTYPE;
        public COORDSYS COORDINATESYSTEM
        {
            get
            {
                return _COORDINATESYSTEM;
            }
            set
            {
                _COORDINATESYSTEM.CopyFrom(value);
            }
        }
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        public short BUFFERMODE;
        public bool SPLINEMODE;
        public APO APPROXIMATE
        {
            get
            {
                return _APPROXIMATE;
            }
            set
            {
                _APPROXIMATE.CopyFrom(value);
            }
        }
        public APO _APPROXIMATE = new APO();
        /// <summary>
        /// Set only from KRC_MOVE_1 during a valid call. An out-of-range AXISGROUPIDX leaves these
        /// four flags at their previous values.
        /// </summary>
        public bool BUSY
        {
            get;
            private set;
        }
        public bool ACTIVE
        {
            get;
            private set;
        }
        public bool DONE
        {
            get;
            private set;
        }
        public bool ABORTED
        {
            get;
            private set;
        }
        public bool ERROR
        {
            get;
            private set;
        }
        public int ERRORID
        {
            get;
            private set;
        }
        KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        short SWITCHMOVETYPE;
        COORDSYS _M_COORDINATESYSTEM = new COORDSYS();
        private COORDSYS M_COORDINATESYSTEM
        {
            get
            {
                return _M_COORDINATESYSTEM;
            }
            set
            {
                _M_COORDINATESYSTEM.CopyFrom(value);
            }
        }
        /// <summary>
        /// This class never assigns it, so KRC_MOVE_1 receives the E6AXIS instance built at
        /// construction as its axis position on every call.
        /// </summary>
        E6AXIS _M_AXISPOSITION = new E6AXIS();
        private E6AXIS M_AXISPOSITION
        {
            get
            {
                return _M_AXISPOSITION;
            }
            set
            {
                _M_AXISPOSITION.CopyFrom(value);
            }
        }
        /// <summary>
        /// Inputs are written first, KRC_MOVE_1.OnCycle runs, and then the outputs are read back.
        /// Moving the reads earlier would report the previous call's status.
        /// </summary>
        public void OnCycle()
        {
            if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
            {
                // 17 with SPLINEMODE, 7 without.
                if ((SPLINEMODE))
                {
                    SWITCHMOVETYPE = 17;
                }
                else
                {
                    SWITCHMOVETYPE = 7;
                }
                KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
                KRC_MOVE_1.CMDID = 1;
                KRC_MOVE_1.EXECUTECMD = EXECUTECMD;
                KRC_MOVE_1.MOVETYPE = SWITCHMOVETYPE;
                KRC_MOVE_1.POSITION = this.POSITION;
                KRC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
                KRC_MOVE_1.CIRCHP = CIRCHP;
                KRC_MOVE_1.VELOCITY = VELOCITY;
                KRC_MOVE_1.ACCELERATION = ACCELERATION;
                KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
                // ORITYPE and CIRCTYPE come from the caller here, unlike the direct-move block,
                // which pins both to 0.
                KRC_MOVE_1.ORITYPE = ORITYPE;
                KRC_MOVE_1.CIRCTYPE = CIRCTYPE;
                KRC_MOVE_1.CIRCANGLE = ANGLE;
                KRC_MOVE_1.APPROXIMATE = APPROXIMATE;
                // Every component flag is forced true, so the whole target and auxiliary point are
                // passed as given.
                KRC_MOVE_1.POSVALIDX = true;
                KRC_MOVE_1.POSVALIDY = true;
                KRC_MOVE_1.POSVALIDZ = true;
                KRC_MOVE_1.POSVALIDA = true;
                KRC_MOVE_1.POSVALIDB = true;
                KRC_MOVE_1.POSVALIDC = true;
                KRC_MOVE_1.POSVALIDE1 = true;
                KRC_MOVE_1.POSVALIDE2 = true;
                KRC_MOVE_1.POSVALIDE3 = true;
                KRC_MOVE_1.POSVALIDE4 = true;
                KRC_MOVE_1.POSVALIDE5 = true;
                KRC_MOVE_1.POSVALIDE6 = true;
                KRC_MOVE_1.POSVALIDS = true;
                KRC_MOVE_1.POSVALIDT = true;
                KRC_MOVE_1.BUFFERMODE = BUFFERMODE;
                KRC_MOVE_1.OnCycle();
                BUSY = KRC_MOVE_1.BUSY;
                ACTIVE = KRC_MOVE_1.ACTIVE;
                DONE = KRC_MOVE_1.DONE;
                ABORTED = KRC_MOVE_1.ABORTED;
                ERRORID = KRC_MOVE_1.ERRORID;
                // A zero ERRORID clears ERROR; any positive ID sets it.
                ERROR = ERRORID > 0;
            }
            else
            {
                // No call to KRC_MOVE_1 is made in this branch, so the 506 and true here are the
                // only outputs that change.
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
    /// <summary>
    /// Maps its inputs exactly as the absolute circular block does; only the MOVETYPE codes differ,
    /// 8 normally and 18 with SPLINEMODE. Any difference in behaviour comes from how KRC_MOVE_1
    /// handles those codes.
    /// </summary>
    public class KRC_MOVECIRCRELATIVE
    {
        public E6POS POSITION
        {
            get
            {
                return _POSITION;
            }
            set
            {
                _POSITION.CopyFrom(value);
            }
        }
        public E6POS _POSITION = new E6POS();
        public E6POS CIRCHP
        {
            get
            {
                return _CIRCHP;
            }
            set
            {
                _CIRCHP.CopyFrom(value);
            }
        }
        public E6POS _CIRCHP = new E6POS();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public float ANGLE;
        public short VELOCITY;
        public short ACCELERATION;
        public short ORITYPE;
        public short CIRCTYPE;
        public COORDSYS COORDINATESYSTEM
        {
            get
            {
                return _COORDINATESYSTEM;
            }
            set
            {
                _COORDINATESYSTEM.CopyFrom(value);
            }
        }
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        public short BUFFERMODE;
        public bool SPLINEMODE;
        public APO APPROXIMATE
        {
            get
            {
                return _APPROXIMATE;
            }
            set
            {
                _APPROXIMATE.CopyFrom(value);
            }
        }
        public APO _APPROXIMATE = new APO();
        public bool BUSY
        {
            get;
            private set;
        }
        public bool ACTIVE
        {
            get;
            private set;
        }
        public bool DONE
        {
            get;
            private set;
        }
        public bool ABORTED
        {
            get;
            private set;
        }
        public bool ERROR
        {
            get;
            private set;
        }
        public int ERRORID
        {
            get;
            private set;
        }
        KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        short SWITCHMOVETYPE;
        COORDSYS _M_COORDINATESYSTEM = new COORDSYS();
        private COORDSYS M_COORDINATESYSTEM
        {
            get
            {
                return _M_COORDINATESYSTEM;
            }
            set
            {
                _M_COORDINATESYSTEM.CopyFrom(value);
            }
        }
        E6AXIS _M_AXISPOSITION = new E6AXIS();
        private E6AXIS M_AXISPOSITION
        {
            get
            {
                return _M_AXISPOSITION;
            }
            set
            {
                _M_AXISPOSITION.CopyFrom(value);
            }
        }
        public void OnCycle()
        {
            // The same 1..5 check as the other blocks. For example, AXISGROUPIDX 3 proceeds, while
            // 0 falls to the 506 branch.
            if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
            {
                if ((SPLINEMODE))
                {
                    // 18 with SPLINEMODE, 8 without.
                    SWITCHMOVETYPE = 18;
                }
                else
                {
                    SWITCHMOVETYPE = 8;
                }
                KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
                KRC_MOVE_1.CMDID = 1;
                KRC_MOVE_1.EXECUTECMD = EXECUTECMD;
                KRC_MOVE_1.MOVETYPE = SWITCHMOVETYPE;
                KRC_MOVE_1.POSITION = this.POSITION;
                // M_AXISPOSITION is never written by this class, so the axis target stays the
                // instance created at construction.
                KRC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
                KRC_MOVE_1.CIRCHP = CIRCHP;
                KRC_MOVE_1.VELOCITY = VELOCITY;
                KRC_MOVE_1.ACCELERATION = ACCELERATION;
                KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
                KRC_MOVE_1.ORITYPE = ORITYPE;
                KRC_MOVE_1.CIRCTYPE = CIRCTYPE;
                // ANGLE passes straight through as CIRCANGLE, with no conversion or limit.
                KRC_MOVE_1.CIRCANGLE = ANGLE;
                KRC_MOVE_1.APPROXIMATE = APPROXIMATE;
                KRC_MOVE_1.POSVALIDX = true;
                KRC_MOVE_1.POSVALIDY = true;
                KRC_MOVE_1.POSVALIDZ = true;
                KRC_MOVE_1.POSVALIDA = true;
                KRC_MOVE_1.POSVALIDB = true;
                KRC_MOVE_1.POSVALIDC = true;
                KRC_MOVE_1.POSVALIDE1 = true;
                KRC_MOVE_1.POSVALIDE2 = true;
                KRC_MOVE_1.POSVALIDE3 = true;
                KRC_MOVE_1.POSVALIDE4 = true;
                KRC_MOVE_1.POSVALIDE5 = true;
                KRC_MOVE_1.POSVALIDE6 = true;
                KRC_MOVE_1.POSVALIDS = true;
                KRC_MOVE_1.POSVALIDT = true;
                KRC_MOVE_1.BUFFERMODE = BUFFERMODE;
                KRC_MOVE_1.OnCycle();
                BUSY = KRC_MOVE_1.BUSY;
                ACTIVE = KRC_MOVE_1.ACTIVE;
                DONE = KRC_MOVE_1.DONE;
                ABORTED = KRC_MOVE_1.ABORTED;
                ERRORID = KRC_MOVE_1.ERRORID;
                // ERRORID above 0 means ERROR; 0 or below does not.
                ERROR = ERRORID > 0;
            }
            else
            {
                // KRC_MOVE_1 is left untouched here, and only ERRORID and ERROR are updated.
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
    /// <summary>
    /// Forwards only a position and COORDINATESYSTEM. MOVETYPE is 1, or 11 in spline mode, and
    /// ORITYPE, CIRCTYPE and CIRCANGLE are forced to zero.
    /// </summary>
    public class KRC_MOVEDIRECTABSOLUTE
    {
        public E6POS POSITION
        {
            get
            {
                return _POSITION;
            }
            set
            {
                _POSITION.CopyFrom(value);
            }
        }
        public E6POS _POSITION = new E6POS();
        public short AXISGROUPIDX;
        public bool EXECUTECMD;
        public short VELOCITY;
        public short ACCELERATION;
        public COORDSYS COORDINATESYSTEM
        {
            get
            {
                return _COORDINATESYSTEM;
            }
            set
            {
                _COORDINATESYSTEM.CopyFrom(value);
            }
        }
        public COORDSYS _COORDINATESYSTEM = new COORDSYS();
        public short BUFFERMODE;
        public bool SPLINEMODE;
        public APO APPROXIMATE
        {
            get
            {
                return _APPROXIMATE;
            }
            set
            {
                _APPROXIMATE.CopyFrom(value);
            }
        }
        public APO _APPROXIMATE = new APO();
        public bool BUSY
        {
            get;
            private set;
        }
        public bool ACTIVE
        {
            get;
            private set;
        }
        public bool DONE
        {
            get;
            private set;
        }
        public bool ABORTED
        {
            get;
            private set;
        }
        public bool ERROR
        {
            get;
            private set;
        }
        public int ERRORID
        {
            get;
            private set;
        }
        KRC_MOVE KRC_MOVE_1 = new KRC_MOVE();
        short SWITCHMOVETYPE;
        /// <summary>
        /// M_CIRCHP and M_AXISPOSITION are never written by this class, so KRC_MOVE_1 receives the
        /// objects built at construction for the auxiliary point and axis position.
        /// </summary>
        E6POS _M_CIRCHP = new E6POS();
        private E6POS M_CIRCHP
        {
            get
            {
                return _M_CIRCHP;
            }
            set
            {
                _M_CIRCHP.CopyFrom(value);
            }
        }
        E6AXIS _M_AXISPOSITION = new E6AXIS();
        private E6AXIS M_AXISPOSITION
        {
            get
            {
                return _M_AXISPOSITION;
            }
            set
            {
                _M_AXISPOSITION.CopyFrom(value);
            }
        }
        /// <summary>
        /// This block follows the same order as the others: validate, fill KRC_MOVE_1, run it, then
        /// read back status.
        /// </summary>
        public void OnCycle()
        {
            if ((AXISGROUPIDX >= 1) && (AXISGROUPIDX <= 5))
            {
                // 11 with SPLINEMODE, 1 without.
                if ((SPLINEMODE))
                {
                    SWITCHMOVETYPE = 11;
                }
                else
                {
                    SWITCHMOVETYPE = 1;
                }
                KRC_MOVE_1.AXISGROUPIDX = AXISGROUPIDX;
                KRC_MOVE_1.CMDID = 1;
                KRC_MOVE_1.EXECUTECMD = EXECUTECMD;
                KRC_MOVE_1.MOVETYPE = SWITCHMOVETYPE;
                KRC_MOVE_1.POSITION = this.POSITION;
                KRC_MOVE_1.AXISPOSITION = M_AXISPOSITION;
                KRC_MOVE_1.CIRCHP = M_CIRCHP;
                KRC_MOVE_1.VELOCITY = VELOCITY;
                KRC_MOVE_1.ACCELERATION = ACCELERATION;
                KRC_MOVE_1.COORDINATESYSTEM = COORDINATESYSTEM;
                // Orientation and circle settings are reset to 0 on every call, so these fields
                // never carry earlier values into this move.
                KRC_MOVE_1.ORITYPE = 0;
                KRC_MOVE_1.CIRCTYPE = 0;
                KRC_MOVE_1.CIRCANGLE = 0f;
                KRC_MOVE_1.APPROXIMATE = APPROXIMATE;
                KRC_MOVE_1.POSVALIDX = true;
                KRC_MOVE_1.POSVALIDY = true;
                KRC_MOVE_1.POSVALIDZ = true;
                KRC_MOVE_1.POSVALIDA = true;
                KRC_MOVE_1.POSVALIDB = true;
                KRC_MOVE_1.POSVALIDC = true;
                KRC_MOVE_1.POSVALIDE1 = true;
                KRC_MOVE_1.POSVALIDE2 = true;
                KRC_MOVE_1.POSVALIDE3 = true;
                KRC_MOVE_1.POSVALIDE4 = true;
                KRC_MOVE_1.POSVALIDE5 = true;
                KRC_MOVE_1.POSVALIDE6 = true;
                KRC_MOVE_1.POSVALIDS = true;
                KRC_MOVE_1.POSVALIDT = true;
                // BUFFERMODE is passed straight through, with no range check in this class.
                KRC_MOVE_1.BUFFERMODE = BUFFERMODE;
                KRC_MOVE_1.OnCycle();
                BUSY = KRC_MOVE_1.BUSY;
                ACTIVE = KRC_MOVE_1.ACTIVE;
                DONE = KRC_MOVE_1.DONE;
                ABORTED = KRC_MOVE_1.ABORTED;
                ERRORID = KRC_MOVE_1.ERRORID;
                // For example, ERRORID 0 gives ERROR false, and 506 gives ERROR true.
                ERROR = ERRORID > 0;
            }
            else
            {
                // Out-of-range group index: KRC_MOVE_1 is not run, and ERRORID 506 with ERROR true
                // is reported.
                ERRORID = 506;
                ERROR = true;
            }
        }
    }
}
