using System.Collections.Generic;
using System.Linq;
using LorvaLin.Geometry;
using LorvaLin.PRC_Methods;
using Newtonsoft.Json;

namespace LorvaLin.PRC_Classes
{
    /// <summary>The values the settings/analysis window shows for one command.</summary>
    public class PRC_GUIData
    {
        public PRC_AxVals axvals;
        public PRC_AxVals collisions;
        public PRC_AxVals outofrange;
        public PRC_CartesianVals cartvals;
        public PRC_IOState iostate;
        public PRC_AdditionalData additionaldata;
        public double cmdid;
        public string cmdtype;
        public double time;
        public double velocity;
        public int todisplay;
        public bool goodpath = true;
        public bool singularityrisk;
        public string numbercommands;
        public string robottype;
        public string toolinfo;
        public List<int> numextax = new List<int>();
    }

    /// <summary>
    /// An external axis. type 0: linear track carrying the robot, 1: rotary axis (turntable,
    /// positioner), 2: axis of a 7-axis arm or mobile platform. rootpln is where it is mounted,
    /// axisdir its moving frame (normal = direction of travel or rotation), rangemin/rangemax its
    /// limits, krlnum its E-number (-1: the next free one).
    /// </summary>
    public class PRC_ExtAxData
    {
        public int type;
        public List<PRC_MeshCollection> extaxgeo = new List<PRC_MeshCollection>();
        public Plane rootpln;
        public Plane axisdir;
        public double rangemin;
        public double rangemax;
        public Mesh prevgeo;
        public double vel;
        public int krlnum = -1;
        public bool railisstatic;
        public int hash;

        public PRC_ExtAxData() { }

        public PRC_ExtAxData(int type, List<PRC_MeshCollection> extaxgeo, Plane rootpln, double rangemin, double rangemax, Plane axisdir, Mesh prevgeo, double vel, int krlnum)
        {
            this.type = type;
            this.extaxgeo = extaxgeo;
            this.rootpln = rootpln;
            this.rangemin = rangemin;
            this.rangemax = rangemax;
            this.axisdir = axisdir;
            this.prevgeo = prevgeo;
            this.vel = vel;
            this.krlnum = krlnum;
            hash = PRC_Static.GenerateHash.Next(short.MaxValue);
        }

        public PRC_ExtAxData(PRC_ExtAxData ToClone)
        {
            type = ToClone.type;
            extaxgeo = ToClone.extaxgeo?.Select(m => m.DuplicateMesh()).ToList();
            rootpln = AuxMethods.PRC_ClonePLN(ToClone.rootpln);
            axisdir = AuxMethods.PRC_ClonePLN(ToClone.axisdir);
            rangemin = ToClone.rangemin;
            rangemax = ToClone.rangemax;
            prevgeo = ToClone.prevgeo?.DuplicateMesh();
            vel = ToClone.vel;
            krlnum = ToClone.krlnum;
            railisstatic = ToClone.railisstatic;
            hash = ToClone.hash;
        }

        /// <summary>The travel of a linear axis in world coordinates (set by MainMethods.PRC_SetExternalAxes).</summary>
        public Line linaxline;
    }

    /// <summary>Link lengths and offsets, axis limits and speeds, and the link meshes of a robot arm.</summary>
    public class PRC_RobotGeo
    {
        public List<PRC_MeshCollection> robomesh;
        public PRC_MeshCollection robotcell;
        public double a01length, a01offset, a02length, a03length, a03offset, a04length;
        public PRC_AxVals min_axlimit;
        public PRC_AxVals max_axlimit;
        public PRC_AxVals axvel;

        [JsonConstructor]
        public PRC_RobotGeo(List<PRC_MeshCollection> robomesh, double a01length, double a01offset, double a02length, double a03length, double a03offset, double a04length, PRC_AxVals min_axlimit, PRC_AxVals max_axlimit, PRC_AxVals axvel)
        {
            this.robomesh = robomesh;
            this.a01length = a01length;
            this.a01offset = a01offset;
            this.a02length = a02length;
            this.a03length = a03length;
            this.a03offset = a03offset;
            this.a04length = a04length;
            this.max_axlimit = max_axlimit;
            this.min_axlimit = min_axlimit;
            this.axvel = axvel;
        }

        public PRC_RobotGeo(PRC_RobotGeo ToClone)
        {
            robomesh = ToClone.robomesh?.Select(m => m.DuplicateMesh()).ToList();
            robotcell = ToClone.robotcell?.DuplicateMesh();
            a01length = ToClone.a01length; a01offset = ToClone.a01offset; a02length = ToClone.a02length;
            a03length = ToClone.a03length; a03offset = ToClone.a03offset; a04length = ToClone.a04length;
            max_axlimit = ToClone.max_axlimit == null ? null : new PRC_AxVals(ToClone.max_axlimit);
            min_axlimit = ToClone.min_axlimit == null ? null : new PRC_AxVals(ToClone.min_axlimit);
            axvel = ToClone.axvel == null ? null : new PRC_AxVals(ToClone.axvel);
        }
    }

    /// <summary>A base or tool frame: its XYZABC values and the plane they describe.</summary>
    public class PRC_Frame
    {
        public PRC_CartesianVals cartval;
        public Plane pln;
        public int hash;

        public PRC_Frame() { }

        public PRC_Frame(PRC_CartesianVals cartval, Plane pln)
        {
            this.cartval = cartval;
            this.pln = pln;
            hash = cartval.ToString().GetHashCode();
        }
    }

    /// <summary>One toolpath point for display, flagged when its command collides or is out of range.</summary>
    public class PRC_ToolpathData
    {
        public Point3d pt;
        public bool iscollision;
        public bool isAXIS;

        public PRC_ToolpathData(Point3d pt, bool iscollision, bool isAXIS)
        {
            this.pt = pt;
            this.iscollision = iscollision;
            this.isAXIS = isAXIS;
        }
    }

    /// <summary>The toolpath display kept between runs while the program hash stays the same.</summary>
    public class PRC_ToolPathBuffer
    {
        public long hash;
        public List<PRC_ToolpathData> toolPath = new List<PRC_ToolpathData>();
        public List<Polyline> toolPathPolyLine = new List<Polyline>();
    }

    /// <summary>One CAMROB csv file being assembled.</summary>
    public class PRC_CAMRobObj
    {
        public List<string> csvcode = new List<string>();
        public string filename;
        public int sequence;
    }
}
