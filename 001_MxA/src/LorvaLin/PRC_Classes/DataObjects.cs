/*
 * Defines the plain data carriers passed between command execution, analysis and visualization:
 * input and return bundles, messages, per-command robot visuals and LIN/PTP movement payloads.
 * Several classes offer copy constructors that rebuild their lists element by element, so a copy
 * gets its own list instances. PRC_AdditionalData is a string-to-string dictionary that stores
 * named per-command values under fixed keys. Its typed getters parse those values back to numbers
 * or flags and turn a missing key into a default. Values must be set through the matching setter
 * before a getter can report anything but that default.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;

using LorvaLin.Geometry;
using LorvaLin.PRC_Methods;

namespace LorvaLin.PRC_Classes
{
    /// <summary>
    /// Groups a list of PRC_RTSyncObject entries with the ownhash/otherhash pair and a CalcDone
    /// flag.
    /// </summary>
    public class PRC_RTSyncData
    {
        public List<PRC_RTSyncObject> RTSyncObjects;
        public long ownhash;
        public long otherhash;
        public bool CalcDone;

        /// <summary>
        /// Leaves every field at its default, so RTSyncObjects is null until assigned; copying such
        /// an instance with the copy constructor below throws, since that constructor enumerates
        /// RTSyncObjects.
        /// </summary>
        public PRC_RTSyncData()
        {
            
        }
        /// <summary>
        /// Stores the given list itself rather than a copy and puts ID into ownhash; otherhash and
        /// CalcDone keep their defaults of 0 and false.
        /// </summary>
        public PRC_RTSyncData(List<PRC_RTSyncObject> RTSyncObjects, long ID)
        {
            this.RTSyncObjects = RTSyncObjects;
            this.ownhash = ID;
        }

        /// <summary>
        /// Builds a new list with a new PRC_RTSyncObject per source entry, so adding or removing
        /// entries on the copy leaves the source list unchanged; ownhash and CalcDone are carried
        /// over and otherhash stays 0.
        /// </summary>
        public PRC_RTSyncData(PRC_RTSyncData ToClone)
        {
            RTSyncObjects = new List<PRC_RTSyncObject>();
            foreach(var obj in ToClone.RTSyncObjects)
            {
                RTSyncObjects.Add(new PRC_RTSyncObject(obj));
            }
            this.ownhash = ToClone.ownhash;
            this.CalcDone = ToClone.CalcDone;
        }
    }
    /// <summary>
    /// One entry in the sync list: a type, a time value and an ID string, all set at construction.
    /// </summary>
    public class PRC_RTSyncObject
    {
        public PRC_RTSyncType RTSyncType;
        public double RTTime;
        public string RTID;

        public PRC_RTSyncObject(PRC_RTSyncType RTSyncType, double RTTime, string RTID)
        {
            this.RTSyncType = RTSyncType;
            this.RTTime = RTTime;
            this.RTID = RTID;
        }

        /// <summary>
        /// Field-by-field copy; the RTID string can be shared because strings are immutable.
        /// </summary>
        public PRC_RTSyncObject(PRC_RTSyncObject ToClone)
        {
            this.RTTime = ToClone.RTTime;
            this.RTSyncType = ToClone.RTSyncType;
            this.RTID = ToClone.RTID;
        }
    }
    //Data structure for any analysis like collision or axis values
    public class PRC_AnalysisData
    {
        public List<List<double>> axisvallist, collvallist, outofrangevallist;
        public List<List<Plane>> trafolist;
        public List<List<string>> iovallist;
        public List<List<Plane>> outpllist;
        public List<double> cmdidlist, timelist, singularitylist;
        public List<string> taglist;
        public int currentindex;
        public string KRL;

        /// <summary>
        /// Stores every passed list as is, without copying, so the caller and this object share
        /// them.
        /// </summary>
        public PRC_AnalysisData(List<List<double>> axisvallist, List<List<double>> collvallist, List<List<double>> outofrangevallist, List<List<string>> iovallist, List<double> cmdidlist, List<double> timelist, List<List<Plane>> outpllist, List<List<Plane>> trafolist, List<string> taglist, int currentindex, string KRL, List<double> singularitylist)
        {
            this.axisvallist = axisvallist;
            this.collvallist = collvallist;
            this.outofrangevallist = outofrangevallist;
            this.cmdidlist = cmdidlist;
            this.timelist = timelist;
            this.outpllist = outpllist;
            this.taglist = taglist;
            this.iovallist = iovallist;
            this.trafolist = trafolist;
            this.currentindex = currentindex;
            this.KRL = KRL;
            this.singularitylist = singularitylist;
        }

        /// <summary>
        /// Leaves all lists, KRL and currentindex at their defaults (null and 0).
        /// </summary>
        public PRC_AnalysisData() { }
    }

    //Return Data for filehandling and prc code execution
    public class PRC_ReturnData
    {
        public PRC_VisualizationData VisualizationData;
        /// <summary>
        /// Log and GraphData start as empty lists so callers can add entries without a null check;
        /// the other reference members start null and both flags start false.
        /// </summary>
        public List<PRC_Message> Log = new List<PRC_Message>();
        public PRC_AnalysisData AnalysisData;
        public PRC_RobotData Robot;
        public List<PRC_GUIData> GraphData = new List<PRC_GUIData>();
        public bool RanToCompletion = false;
        public bool FullRefresh = false;
        /// <summary>
        /// Gives a result whose log holds just the given message, with RanToCompletion still false.
        /// </summary>
        public PRC_ReturnData(PRC_Message errormessage)
        {
            Log.Add(errormessage);
        }

        public PRC_ReturnData() { }
    }
    //input data for prc code execution
    public class PRC_InputData
    {
        /// <summary>
        /// cmds starts empty, tool, robot and settings start null, and simslider starts at 0.
        /// </summary>
        public List<PRC_CommandData> cmds = new List<PRC_CommandData>();
        public PRC_ToolData tool;
        public PRC_RobotData robot;
        public PRC_GUISettings settings;

        public double simslider = 0;
    }

    //class for string based messages
    public class PRC_Message
    {
        public string message;
        public int severity;

        /// <summary>
        /// The one-argument form always gives severity 0.
        /// </summary>
        public PRC_Message(string message)
        {
            this.message = message;
            this.severity = 0;
        }

        public PRC_Message(int severity, string message)
        {
            this.message = message;
            this.severity = severity;
        }
    }

    //clas for frame creation vectors
    public class PRC_FrameCollector
    {
        /// <summary>
        /// Start and end points are kept in separate lists for each of the X, Y and Z directions,
        /// each starting empty.
        /// </summary>
        public List<Point3d> Xfrom = new List<Point3d>();
        public List<Point3d> Xto = new List<Point3d>();
        public List<Point3d> Yfrom = new List<Point3d>();
        public List<Point3d> Yto = new List<Point3d>();
        public List<Point3d> Zfrom = new List<Point3d>();
        public List<Point3d> Zto = new List<Point3d>();
    }
    /// <summary>
    /// Typed access goes through the fixed keys "tag", "singularityAxis", "toolstate", "toolaxis",
    /// "timeblockid" and "timeblockval".
    /// </summary>
    public class PRC_AdditionalData : Dictionary<string, string>
    {
        public PRC_AdditionalData() { }
        //deep copy additional data
        public static PRC_AdditionalData Clone(PRC_AdditionalData ToClone)
        {
            // Keys and values are immutable strings, so copying the pairs into a new dictionary
            // yields an independent copy; passing null throws when the loop enumerates it.
            PRC_AdditionalData ClonedData = new PRC_AdditionalData();
            foreach (KeyValuePair<string, string> kvp in ToClone)
            {
                ClonedData.Add(kvp.Key, kvp.Value);
            }
            return ClonedData;
        }
        public override string ToString()
        {
            string s = "";
            // An empty dictionary skips the loop and the trim and returns "", because
            // Remove(s.Length - 1) would otherwise get -1 and throw.
            if (Count > 0)
            {
                foreach (KeyValuePair<string, string> kvp in this)
                {
                    s += kvp.Key + "=" + kvp.Value + ";";
                }
                // Drops the trailing separator; for example {tag=a, toolstate=1} builds
                // "tag=a;toolstate=1;" and ends as "tag=a;toolstate=1", with pairs in the
                // dictionary's enumeration order.
                s = s.Remove(s.Length - 1);
            }
            return s;
        }
        public string GetTag()
        {
            string resulttag = "";
            // When "tag" is absent, TryGetValue sets resulttag to null, so the method returns null
            // rather than the empty string it was initialized with.
            this.TryGetValue("tag", out resulttag);
            return resulttag;
        }

        public void SetTag(string tag)
        {
            // Indexer assignment adds or overwrites, so repeated calls keep only the last tag.
            this["tag"] = tag;
        }
        public int GetSingularityAxis()
        {
            string singax = "";
            this.TryGetValue("singularityAxis", out singax);
            // A missing key leaves singax null, and Convert.ToInt32 of a null string returns 0; an
            // empty or non-numeric stored value throws FormatException.
            return Convert.ToInt32(singax);
        }

        public void SetSingularityAxis(int singularityAxis)
        {
            this["singularityAxis"] = singularityAxis.ToString();
        }

        public void SetToolState(int state)
        {
            this["toolstate"] = state.ToString();
        }

        public int GetToolState()
        {
            string ts = "";
            this.TryGetValue("toolstate", out ts);
            // A missing key yields 0 as above, and any negative stored state is also reported as
            // 0; for example SetToolState(-2) followed by GetToolState() returns 0.
            int state = Convert.ToInt32(ts);
            if (state >= 0)
            {
                return state;
            }
            else
            {
                return 0;
            }
        }

        public void SetToolAxisZ()
        {
            // "Z" is the only value written here; IsToolAxisX reads every absent, empty or "X"
            // value as X.
            this["toolaxis"] = "Z";
        }

        public bool IsToolAxisX()
        {
            string resulttax = null;
            this.TryGetValue("toolaxis", out resulttax);
            // Null (key absent), empty and "X" all count as X, so a dictionary on which
            // SetToolAxisZ was never called reports X; any other value, such as "Z", gives false.
            if (resulttax == null)
            {
                return true;
            }
            else if (resulttax == "")
            {
                return true;
            }
            else if (resulttax == "X")
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        public void SetTimeBlock(int id, double time)
        {
            // Uses Add rather than the indexer, so a second SetTimeBlock on the same dictionary
            // throws ArgumentException at the first, already existing key and changes nothing.
            Add("timeblockid", id.ToString());
            Add("timeblockval", time.ToString());
        }

        public int GetTimeBlockID()
        {
            bool noVal = false;
            int resultint = 0;
            string result = "";
            this.TryGetValue("timeblockid", out result);
            // A null (absent) or empty value sets noVal and returns -1 to mean no time block;
            // otherwise the text is parsed, so "3" gives 3.
            if (result == null)
            {
                noVal = true;
            }
            else if (result == "")
            {
                noVal = true;
            }
            else
            {
                resultint = Convert.ToInt32(result);
            }
            if (noVal)
            {
                return -1;
            }
            return resultint;
        }
        public double GetTimeBlockVal()
        {
            double timeval = 0;
            string result = "";
            this.TryGetValue("timeblockval", out result);
            // A missing or empty value also gives -1; otherwise the text is parsed, so "2.5" gives
            // 2.5 where the culture uses a dot as decimal separator.
            if (result == null)
            {
                timeval = -1;
            }
            else if (result == "")
            {
                timeval = -1;
            }
            else
            {
                timeval = Convert.ToDouble(result);
            }

            return timeval;
        }
    }

    //EventArgs raised when executing code
    public class PRC_UpdatedEventArgs : EventArgs
    {
        public PRC_GUISettings PRC_GUISettings { get; set; }
        public double simpos { get; set; }
    }

    //EventArgs raised when just updating simulation slider
    public class PRC_SimPosUpdatedEventArgs : EventArgs
    {
        public double simpos { get; set; }
    }

    //Data structure for pre visualisation analysis to reduce calculation time
    public class PRC_PreVisualOut
    {
        public List<PRC_CommandData> allcmds;
        public List<PRC_CommandData> visualcmds;
        public List<PRC_ToolState> tools;
        public List<PRC_ToolpathData> crvvis;
        public List<bool> isAXIS;
        public int splitpt;
        public int tpsplitpt;
        /// <summary>
        /// Stores every list by reference without copying them.
        /// </summary>
        public PRC_PreVisualOut(List<PRC_CommandData> allcmds, List<PRC_CommandData> visualcmds, List<PRC_ToolState> tools, List<PRC_ToolpathData> crvvis, List<bool> isAXIS, int splitpt, int tpsplitpt)
        {
            this.isAXIS = isAXIS;
            this.allcmds = allcmds;
            this.visualcmds = visualcmds;
            this.crvvis = crvvis;
            this.splitpt = splitpt;
            this.tpsplitpt = tpsplitpt;
            this.tools = tools;
        }

        public PRC_PreVisualOut() { }
    }

    //Data structure to reference a robot mesh part, needed for color visualisation
    public class PRC_RobotMeshReference
    {
        public int commandid;
        public int axisid;
        public Color ovcolor;
        public PRC_RobotMeshReference(int commandid, int axisid, Color ovclr)
        {
            this.commandid = commandid;
            this.axisid = axisid;
            this.ovcolor = ovclr;
        }

        public PRC_RobotMeshReference() { }
    }

    //Data structure to hold a robot movement for a single command, created in VDG
    public class PRC_RobotVisual
    {
        public List<Plane> robotplnpos;
        public List<Color> ovcolors;
        public List<Polyline> robotskeleton;
        public List<PRC_MeshCollection> robotmesh;
        public PRC_MeshCollection robotcell;
        public Plane toolpl;
        public Plane rotaxtransform;
        public int cmdid;
        public PRC_AxVals axisposition;
        public PRC_AdditionalData additionaldata;
        /// <summary>
        /// robotmesh and robotcell are not parameters and stay null until assigned.
        /// </summary>
        public PRC_RobotVisual(int cmdid, List<Plane> robotplnpos, List<Polyline> robotskeleton, List<Color> ovcolor, Plane toolpl, Plane rotaxtransform, PRC_AxVals axisposition, PRC_AdditionalData additionaldata)
        {
            this.robotplnpos = robotplnpos;
            this.robotskeleton = robotskeleton;
            this.toolpl = toolpl;
            this.cmdid = cmdid;
            this.rotaxtransform = rotaxtransform;
            this.ovcolors = ovcolor;
            this.additionaldata = additionaldata;
            this.axisposition = axisposition;
        }

        public PRC_RobotVisual() { }

        //deep copy
        public PRC_RobotVisual(PRC_RobotVisual ToClone)
        {
            // Each list in the copy is created even when the source list is null, so a copy has
            // empty, never null, robotplnpos, robotskeleton, ovcolors and robotmesh lists.
            robotplnpos = new List<Plane>();
            if (ToClone.robotplnpos != null)
            {
                foreach (Plane pln in ToClone.robotplnpos)
                {
                    robotplnpos.Add(AuxMethods.PRC_ClonePLN(pln));
                }
            }
            robotskeleton = new List<Polyline>();
            if (ToClone.robotskeleton != null)
            {
                foreach (Polyline pll in ToClone.robotskeleton)
                {
                    // Rebuilds each polyline point by point from X, Y and Z, so the copy's
                    // skeleton lines are new polyline objects.
                    Polyline newpll = new Polyline();
                    foreach (Point3d pt in pll)
                    {
                        newpll.Add(new Point3d(pt.X, pt.Y, pt.Z));
                    }
                    robotskeleton.Add(newpll);
                }
            }

            ovcolors = new List<Color>();
            if (ToClone.ovcolors != null)
            {
                foreach (Color col in ToClone.ovcolors)
                {
                    this.ovcolors.Add(new Color(col));
                }
            }
            robotmesh = new List<PRC_MeshCollection>();
            if (ToClone.robotmesh != null)
            {
                foreach (PRC_MeshCollection mshc in ToClone.robotmesh)
                {
                    // Each mesh collection is added through DuplicateMesh rather than by
                    // reference.
                    robotmesh.Add(mshc.DuplicateMesh());
                }
            }
            // Unlike the lists above, robotcell and additionaldata stay null in the copy when they
            // are null in the source.
            if (ToClone.robotcell != null)
            {
                robotcell = ToClone.robotcell.DuplicateMesh();
            }
            this.axisposition = new PRC_AxVals(ToClone.axisposition);
            if (ToClone.additionaldata != null)
            {
                this.additionaldata = PRC_AdditionalData.Clone(ToClone.additionaldata);
            }
            this.toolpl = AuxMethods.PRC_ClonePLN(ToClone.toolpl);
            this.rotaxtransform = AuxMethods.PRC_ClonePLN(ToClone.rotaxtransform);
            this.cmdid = ToClone.cmdid;
        }
    }

    //Data structure for all robot visualization 
    public class PRC_VisualizationData
    {
        /// <summary>
        /// Has no constructor, so every list and visualcartlines start null, robottoolhash 0 and
        /// dorefresh false.
        /// </summary>
        public List<PRC_RobotVisual> robovis;
        public List<PRC_ToolState> tools;
        public List<Polyline> visualpolylines;
        public List<Polyline> actpos;
        public List<Polyline> robskeleton;
        public PRC_FrameCollector visualcartlines;
        public int robottoolhash;
        public bool dorefresh;
    }

    //mesh id pair, needed for visualisation
    public class PRC_MeshwithID
    {
        public Mesh mesh;
        public int id;

        public PRC_MeshwithID(Mesh mesh, int id)
        {
            this.mesh = mesh;
            this.id = id;
        }

        private PRC_MeshwithID() { }
    }

    //Data structure for lin and ptp robot movements with landalia specific command definition
    public class PRC_LINPTPmove : PRC_CommandPayload
    {
        /// <summary>
        /// false means PTP, which AsString prints together with the status and turn bits.
        /// </summary>
        public bool isLIN;
        public Plane pln_tool;

        public Plane externalToolPln;
        public string statusbit, turnbit;
        public string interpolation;
        public double speed;
        public PRC_CartesianVals cartesianvals;
        public PRC_AxVals axisvals;
        /// <summary>
        /// iostate and toolstate start as new objects; the shorter constructors keep these, while
        /// the full constructor replaces them with whatever is passed, null included.
        /// </summary>
        public PRC_IOState iostate = new PRC_IOState();
        public PRC_ToolState toolstate = new PRC_ToolState();

        public int PRC_LINPTPHash()
        {
            // The hash comes from the concatenated text of statusbit, turnbit, interpolation,
            // speed, cartesianvals, axisvals and isLIN, so pln_tool, externalToolPln, iostate and
            // toolstate do not affect it; a null string concatenates as empty, so null and ""
            // statusbit hash alike.
            int r = (statusbit + turnbit + interpolation + speed.ToString() + cartesianvals.ToString() + axisvals.ToString() + isLIN.ToString()).GetHashCode();
            return r;
        }

        public PRC_LINPTPmove(bool isLIN, Plane pln_tool, string statusbit, string turnbit, string interpolation, double speed, PRC_CartesianVals cartesianvals, PRC_AxVals axisvals, PRC_IOState iostate, PRC_ToolState toolstate)
        {
            this.isLIN = isLIN;
            this.pln_tool = pln_tool;
            this.statusbit = statusbit;
            this.turnbit = turnbit;
            this.interpolation = interpolation;
            this.speed = speed;
            this.cartesianvals = cartesianvals;
            this.axisvals = axisvals;
            this.iostate = iostate;
            this.toolstate = toolstate;
        }

        public PRC_LINPTPmove(bool isLIN, Plane pln_tool, string statusbit, string turnbit, string interpolation, double speed, PRC_CartesianVals cartesianvals, PRC_AxVals axisvals)
        {
            this.isLIN = isLIN;
            this.pln_tool = pln_tool;
            this.statusbit = statusbit;
            this.turnbit = turnbit;
            this.interpolation = interpolation;
            this.speed = speed;
            this.cartesianvals = cartesianvals;
            this.axisvals = axisvals;
        }

        /// <summary>
        /// Leaves statusbit and turnbit null, which concatenate as empty text in AsString and the
        /// hash.
        /// </summary>
        public PRC_LINPTPmove(bool isLIN, Plane pln_tool, string interpolation, double speed, PRC_CartesianVals cartesianvals, PRC_AxVals axisvals)
        {
            this.isLIN = isLIN;
            this.pln_tool = pln_tool;
            this.interpolation = interpolation;
            this.speed = speed;
            this.cartesianvals = cartesianvals;
            this.axisvals = axisvals;
        }

        public PRC_LINPTPmove() { }
        public PRC_LINPTPmove(PRC_LINPTPmove ToClone)
        {
            // A null source leaves every field at its default, with iostate and toolstate still
            // holding the new objects from the field initializers.
            if (ToClone != null)
            {
                this.isLIN = ToClone.isLIN;
                this.pln_tool = AuxMethods.PRC_ClonePLN(ToClone.pln_tool);
                this.externalToolPln = AuxMethods.PRC_ClonePLN(ToClone.externalToolPln);
                this.statusbit = ToClone.statusbit;
                this.turnbit = ToClone.turnbit;
                this.interpolation = ToClone.interpolation;
                this.speed = ToClone.speed;
                // cartesianvals, axisvals and iostate go through their own copy constructors, and
                // a null source field stays null in the copy.
                if (ToClone.cartesianvals != null)
                {
                    cartesianvals = new PRC_CartesianVals(ToClone.cartesianvals);
                }
                else { cartesianvals = null; }
                if (ToClone.axisvals != null)
                {
                    axisvals = new PRC_AxVals(ToClone.axisvals);
                }
                else { axisvals = null; }
                if (ToClone.iostate != null)
                {
                    iostate = new PRC_IOState(ToClone.iostate);
                }
                else { iostate = null; }
                // toolstate is assigned from the source instead of going through a constructor; a
                // null source toolstate becomes a new PRC_ToolState, so a copy never holds a null
                // toolstate.
                if (ToClone.toolstate != null)
                {
                    toolstate = ToClone.toolstate;
                }
                else { toolstate = new PRC_ToolState(); }
            }
        }

        public override string AsString => !isLIN ? "PTP: " + AuxMethods.PRC_CartToString(cartesianvals, axisvals) + " | @" + statusbit + turnbit : "LIN: " + AuxMethods.PRC_CartToString(cartesianvals, axisvals);
    }
}
