using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;

namespace LorvaLin.mxA.mxA_Classes
{
    public enum PRC_mxAResult { Success, Error, Timeout, ObjectNotFound }

    /// <summary>OFFLINE: no controller answers; HALTED: connected, nothing moving; ACTIVE: moving or orders queued.</summary>
    public enum PRC_mxA_ControllerState { OFFLINE, HALTED, ACTIVE }

    /// <summary>How commands are streamed: only QUEUE is implemented by KUKAprc_mxA (the API forces it).</summary>
    public enum PRC_mxA_Mode { DEFAULT_ITERATIVE, ADAPTIVE, ITERATIVE, QUEUE, JOG }

    /// <summary>Live-control settings: connection, buffers, motion defaults, mode, robot and tool.</summary>
    public class PRC_mxA_Settings
    {
        // connection: the controller's address and port, the local port its status arrives on,
        // and the axis group (1-5)
        public string ipaddress = "127.0.0.1";
        public int robotport = 1336;
        public int localport = 1337;
        public int robname = 1;
        public bool usetimeouts;
        // buffers and data
        public int defbuffer = 5;
        public int adaptbuffer = 3;
        public int rtbuffer = 2;
        public double rt_ax_deg = 1;
        public double adaptmaxdist = 10;
        public bool adaptov;
        public bool doloop;
        public bool readdigital;
        public bool readpos = true;
        public int refreshdata = 1;
        public int refresh3d = -1;
        public PRC_mxA_Mode mode = PRC_mxA_Mode.QUEUE;
        // motion defaults (NaN / -1: the controller's own)
        public PRC_CartesianVals base_cart = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
        public PRC_AxVals robot_startax = new PRC_AxVals(0, -90, 90, 0, 0, 0, 0, 0, 0, 0, 0);
        public PRC_AxVals robot_endax = new PRC_AxVals(0, -90, 90, 0, 0, 0, 0, 0, 0, 0, 0);
        public bool axisstart = true;
        public bool axisend;
        public string initialstatus = "010";
        public int PTPstartspeed = 15;
        public double LINstartspeed = 0.2;
        public double acc_cp = double.NaN;
        public int acc_ptp = -1;
        public double int_cdis = double.NaN;
        public double int_cori = double.NaN;
        public int int_cptp = -1;
        public int int_cvel = -1;
        public PRC_RobotData robot;
        public PRC_ToolData tool = new PRC_ToolData();
        public int hash;

        public PRC_mxA_Settings() { }

        public PRC_mxA_Settings(PRC_mxA_Settings ToClone)
        {
            foreach (var f in typeof(PRC_mxA_Settings).GetFields())
                f.SetValue(this, f.GetValue(ToClone));
            base_cart = ToClone.base_cart == null ? null : new PRC_CartesianVals(ToClone.base_cart);
            robot_startax = ToClone.robot_startax == null ? null : new PRC_AxVals(ToClone.robot_startax);
            robot_endax = ToClone.robot_endax == null ? null : new PRC_AxVals(ToClone.robot_endax);
        }
    }

    /// <summary>The process data of a live-control run: buffer, program (the command tag on the controller, "" when none), progress, queue, debug text, errors.</summary>
    public class PRC_mxA_AdditionalData
    {
        int buffer, queue, progress, progresstotal;
        string programname = "", debugdata = "";
        List<int> errorcodes = new List<int>();

        public PRC_mxA_AdditionalData() { }
        public PRC_mxA_AdditionalData(PRC_mxA_AdditionalData ToClone)
        {
            buffer = ToClone.buffer; queue = ToClone.queue; progress = ToClone.progress; progresstotal = ToClone.progresstotal;
            programname = ToClone.programname; debugdata = ToClone.debugdata; errorcodes = new List<int>(ToClone.errorcodes);
        }

        public int GetBuffer() => buffer;
        public void SetBuffer(int buffer) => this.buffer = buffer;
        public int GetQueue() => queue;
        public void SetQueue(int queue) => this.queue = queue;
        public string GetProgramName() => programname;
        public void SetProgramName(string name) => programname = name ?? "";
        public string GetDebugData() => debugdata;
        public void SetDebugData(string data) => debugdata = data ?? "";
        /// <summary>done of total commands; 0 with no commands.</summary>
        public void SetProgress(int done, int total) { progress = done; progresstotal = total; }
        public double GetProgressNormalized() => progresstotal > 0 ? (double)progress / progresstotal : 0;
        public void SetErrorCodes(List<int> codes) => errorcodes = codes ?? new List<int>();
        /// <summary>The error codes with their texts, one per line.</summary>
        public string GetErrorCodes() => mxa_Methods.mxA_Methods.mxA_GetErrorMessages(errorcodes);
    }

    /// <summary>What the controller reported in the last cycle.</summary>
    public class PRC_mxA_ReturnData
    {
        public PRC_AxVals AxisPosition = new PRC_AxVals();
        public PRC_CartesianVals CartesianPosition = new PRC_CartesianVals();
        public PRC_CartesianVals CurrentBase = new PRC_CartesianVals();
        public PRC_CartesianVals CurrenTool = new PRC_CartesianVals();
        public PRC_IOData InputState = new PRC_IOData();
        public PRC_IOData OutputBuffer = new PRC_IOData();
        public PRC_mxA_ControllerState ControllerState = PRC_mxA_ControllerState.OFFLINE;
        public PRC_mxA_AdditionalData ProcessData = new PRC_mxA_AdditionalData();
        public List<Point3d> bufferline = new List<Point3d>();

        public PRC_mxA_ReturnData() { }
        public PRC_mxA_ReturnData(PRC_mxA_ReturnData ToClone)
        {
            AxisPosition = new PRC_AxVals(ToClone.AxisPosition);
            CartesianPosition = new PRC_CartesianVals(ToClone.CartesianPosition);
            CurrentBase = new PRC_CartesianVals(ToClone.CurrentBase);
            CurrenTool = new PRC_CartesianVals(ToClone.CurrenTool);
            InputState = new PRC_IOData(ToClone.InputState);
            OutputBuffer = new PRC_IOData(ToClone.OutputBuffer);
            ControllerState = ToClone.ControllerState;
            ProcessData = new PRC_mxA_AdditionalData(ToClone.ProcessData);
            bufferline = new List<Point3d>(ToClone.bufferline);
        }
    }

    public class PRC_mxA_UpdatedEventArgs : EventArgs
    {
        public PRC_mxA_ReturnData returndata;
        /// <summary>The settings' robot and tool at the reported axis position, one mesh per part; null without a robot or an axis position.</summary>
        public List<Mesh> displaymeshes;

        public PRC_mxA_UpdatedEventArgs(PRC_mxA_ReturnData returndata, List<Mesh> displaymeshes)
        {
            this.returndata = returndata;
            this.displaymeshes = displaymeshes;
        }
    }

    /// <summary>One controller order: a move or IO block (the one that is not null), its Cartesian target and program time.</summary>
    public class PRC_mxA_Command
    {
        public PRC_CommandType cmdtype;
        public MxA.KRC_MOVEDIRECTABSOLUTE ptp;
        public MxA.KRC_MOVEAXISABSOLUTE axis;
        public MxA.KRC_MOVELINEARABSOLUTE lin;
        public MxA.KRC_WRITEDIGITALOUTPUT dout;
        public MxA.KRC_WRITEANALOGOUTPUT aout;
        public MxA.KRC_WAITFORINPUT waitfor;
        public MxA.E6POS cartpos;
        public double timestamp;

        public PRC_mxA_Command(PRC_CommandType cmdtype, MxA.KRC_MOVEDIRECTABSOLUTE ptp, MxA.KRC_MOVEAXISABSOLUTE axis, MxA.KRC_MOVELINEARABSOLUTE lin, MxA.KRC_WRITEDIGITALOUTPUT dout, MxA.KRC_WRITEANALOGOUTPUT aout, MxA.KRC_WAITFORINPUT waitfor, MxA.E6POS cartpos = null, double timestamp = 0)
        {
            this.cmdtype = cmdtype;
            this.ptp = ptp; this.axis = axis; this.lin = lin;
            this.dout = dout; this.aout = aout; this.waitfor = waitfor;
            this.cartpos = cartpos;
            this.timestamp = timestamp;
        }
    }

    public class PRC_mxA_SortItem
    {
        public int index;
        public int ranking;
        public double val;
    }
}
