/*
 * Holds one robot command whose single payload sits in cmdpayload and is read back through typed
 * properties that cast it with `as`, so a property returns null when the stored object is not of
 * its type. Each payload-specific constructor sets cmdtype, stores the payload and takes the hash
 * from that payload's own hash method, except tool changes, which draw a value from
 * PRC_Static.GenerateHash. The copy constructor rebuilds every non-null payload and the collision,
 * range and additional data through their own copy routines. PRC_GetIOState and PRC_SetIOState
 * reach the IO state only inside linear/PTP, axis, spline/circular or KRL payloads.
 */
using System;
using System.Collections.Generic;


namespace LorvaLin.PRC_Classes
{
    public class PRC_CommandData
    {
        /// <summary>
        /// Backing store shared by every typed property below, so assigning through any of them
        /// replaces whatever payload was held before.
        /// </summary>
        public PRC_CommandPayload cmdpayload;
        public PRC_CommandType cmdtype;

        public double cmdid;
        //timestamp for double checking command arrival 
        //command ID can mismatch across multiple robot actions
        public double timestamp;
        //hash for unique identification 
        //use with caution. if hash is the same it could cause commands to be sent twice
        public int hash;

        /// <summary>
        /// Left null by every constructor here; the copy constructor clones them only when they are
        /// non-null.
        /// </summary>
        public PRC_AxVals iscollision;
        public PRC_AxVals isoutofrange;

        #region PAYLOAD_TYPES
        //constructors set this as according to type
        public PRC_LINPTPmove LINPTPMove
        {
            // Callers detect which kind of payload is held by checking these properties for null.
            get { return cmdpayload as PRC_LINPTPmove; }
            set { cmdpayload = value; }
        }
        public PRC_PTPAxismove PTPAxisMove
        {
            get { return cmdpayload as PRC_PTPAxismove; }
            set { cmdpayload = value; }
        }

        public PRC_SPLCIRmove SPLCIRmove
        {
            get { return cmdpayload as PRC_SPLCIRmove; }
            set { cmdpayload = value; }
        }

        public PRC_KRL customkrl
        {
            get { return cmdpayload as PRC_KRL; }
            set { cmdpayload = value; }
        }

        public PRC_IOCmd iovals
        {
            get { return cmdpayload as PRC_IOCmd; }
            set { cmdpayload = value; }
        }
        public PRC_ChangeTool changetool
        {
            get { return cmdpayload as PRC_ChangeTool; }
            set { cmdpayload = value; }
        }
        public PRC_RTCMD RoboTeamCMD
        {
            get { return cmdpayload as PRC_RTCMD;  }
            set { cmdpayload = value; }
        }

        public PRC_CMDCollector CMDCollector
        {
            get { return cmdpayload as PRC_CMDCollector; }
            set { cmdpayload = value; }
        }

        #endregion


        public PRC_AdditionalData additionaldata = new PRC_AdditionalData();

        //Constructors
        //Set Tool
        public PRC_CommandData(PRC_ChangeTool changetool)
        {
            cmdtype = PRC_CommandType.UPDTOOL;
            // Unlike the other constructors, the hash does not come from the payload's content, so
            // two identical tool changes normally get different hashes.
            hash = PRC_Static.GenerateHash.Next(short.MaxValue);
            this.changetool = changetool;
        }

        //Set IO
        public PRC_CommandData(PRC_CommandType cmdtype, PRC_IOCmd setios)
        {
            this.cmdtype = cmdtype;
            hash = setios.PRC_IOHash();
            this.iovals = setios;
        }

        //KRL
        public PRC_CommandData(PRC_KRL customkrl)
        {
            cmdtype = PRC_CommandType.KRL;
            hash = customkrl.PRC_KRLHash();
            this.customkrl = customkrl;
        }

        //ROBOTEAM 
        public PRC_CommandData(PRC_RTCMD RoboTeamCMD)
        {
            cmdtype = PRC_CommandType.ROBOTEAM;
            hash = RoboTeamCMD.PRC_RTCMDHash();
            this.RoboTeamCMD = RoboTeamCMD;
        }

        //Linear
        public PRC_CommandData(PRC_CommandType cmdtype, PRC_LINPTPmove LINPTPMove, double cmdid = -1024)
        {
            this.cmdtype = cmdtype;

            this.LINPTPMove = LINPTPMove;
            this.cmdid = cmdid;         
            hash = LINPTPMove.PRC_LINPTPHash();
        }

        public PRC_CommandData(PRC_PTPAxismove PTPAxisMove, double cmdid = -1024)
        {
            cmdtype = PRC_CommandType.AXIS;
            this.PTPAxisMove = PTPAxisMove;
            this.cmdid = cmdid;
            hash = PTPAxisMove.PRC_PTPAxismoveHash();
        }

        public PRC_CommandData(PRC_CommandType cmdtype, PRC_SPLCIRmove SPLCIRmove)
        {
            this.cmdtype = cmdtype;

            // Spline/circular and collector commands always get -1024 and cannot take an id
            // through the constructor.
            cmdid = -1024;
            hash = SPLCIRmove.PRC_SPLCIRmoveHash();
            this.SPLCIRmove = SPLCIRmove;
        }

        public PRC_CommandData(PRC_CMDCollector CMDCollector)
        {
            cmdtype = PRC_CommandType.COLLECTOR;
            cmdid = -1024;
            hash = CMDCollector.PRC_CMDCollectorHash();
            this.CMDCollector = CMDCollector;
        }
        /// <summary>
        /// Leaves the payload null and cmdtype at its default; only additionaldata is pre-filled by
        /// its field initializer.
        /// </summary>
        public PRC_CommandData()
        {

        }
        //Copy Constructor
        public PRC_CommandData(PRC_CommandData cmd)
        {
            // Scalars are copied directly; each payload is rebuilt through its own copy
            // constructor, so the new command shares no payload object with cmd.
            cmdtype = cmd.cmdtype;
            cmdid = cmd.cmdid;
            timestamp = cmd.timestamp;
            hash = cmd.hash;
            if (cmd.LINPTPMove != null)
                LINPTPMove = new PRC_LINPTPmove(cmd.LINPTPMove);
            if (cmd.PTPAxisMove != null)
                PTPAxisMove = new PRC_PTPAxismove(cmd.PTPAxisMove);
            if (cmd.SPLCIRmove != null)
                SPLCIRmove = new PRC_SPLCIRmove(cmd.SPLCIRmove);
            if (cmd.iscollision != null)
                iscollision = new PRC_AxVals(cmd.iscollision);
            if (cmd.isoutofrange != null)
                isoutofrange = new PRC_AxVals(cmd.isoutofrange);
            if (cmd.iovals != null)
                iovals = new PRC_IOCmd(cmd.iovals);
            if (cmd.customkrl != null)
                customkrl = new PRC_KRL(cmd.customkrl);
            if (cmd.changetool != null)
                changetool = new PRC_ChangeTool(cmd.changetool);
            if (cmd.RoboTeamCMD != null)
                RoboTeamCMD = new PRC_RTCMD(cmd.RoboTeamCMD);
            // If the source's additionaldata is null, the copy keeps the fresh instance from the
            // field initializer instead of becoming null.
            if (cmd.additionaldata != null)
                additionaldata = PRC_AdditionalData.Clone(cmd.additionaldata);
            if (cmd.CMDCollector != null)
                CMDCollector = new PRC_CMDCollector(cmd.CMDCollector);
        }



        /// <summary>
        /// Returns IO State
        /// </summary>
        /// <returns></returns>
        public PRC_IOState PRC_GetIOState()
        {
            // Tool, IO, robot-team and collector payloads, or no payload at all, fall through to
            // this new empty state.
            PRC_IOState iostate = new PRC_IOState();
            if (LINPTPMove != null)
            {
                // Returns the payload's own object rather than a copy, so changing the result
                // changes the command.
                iostate = LINPTPMove.iostate;
            }
            else if (PTPAxisMove != null)
            {
                iostate = PTPAxisMove.iostate;
            }
            else if(SPLCIRmove != null)
            {
                iostate = SPLCIRmove.iostate;
            }
            else if (customkrl != null)
            {
                iostate = customkrl.iostate;
            }

            return iostate;
        }

        /// <summary>
        /// Sets a given IO State to the command
        /// </summary>
        /// <param name="state"></param>
        public void PRC_SetIOState(PRC_IOState state)
        {
            // For any other payload kind, or none, the state is silently dropped.
            if (LINPTPMove != null)
            {
                LINPTPMove.iostate = state;
            }
            else if (PTPAxisMove != null)
            {
                PTPAxisMove.iostate = state;
            }
            else if (SPLCIRmove != null)
            {
                SPLCIRmove.iostate = state;
            }
            else if (customkrl != null)
            {
                customkrl.iostate = state;
            }
        }
    }

    //This is for simple sorting 
    public class PRC_CommandTimeComparer : Comparer<PRC_CommandData>
    {
        public override int Compare(PRC_CommandData x, PRC_CommandData y)
        {
            // Orders ascending by timestamp, and equal timestamps compare as 0; both arguments
            // must be non-null because their fields are read directly.
            return x.timestamp.CompareTo(y.timestamp);
                
        }
    }

    //license class
    public class PRC_LicenseData{
        public string name, date, serial;
        public string id, institution, email;   
    }
}
