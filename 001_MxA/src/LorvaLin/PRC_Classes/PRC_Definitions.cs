/*
 * Data carriers for the robot interface: an IO map keyed by channel number, cartesian and axis
 * value sets, tool and IO state, and tool and robot descriptions. Nearly all have copy
 * constructors that rebuild nested objects (IO maps, meshes, external axes, base values, root
 * plane) so that a copy can be changed without touching its source. Hash fields come from a
 * constructor argument, from PRC_Static.GenerateHash or from the source of a copy, and
 * PRC_RobotData gets a new hash whenever AttachExternalAxis or SetCell changes it.
 * AttachExternalAxis needs externalaxes and robotgeo with its axvel to be set first, which the
 * default PRC_RobotData constructor does not do.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using LorvaLin.Geometry;

namespace LorvaLin.PRC_Classes
{
    //Definitions of all the classes required for unity to robot interface
    //No duplication of same syntax which is used for other things

    //IO Data - for data passing and default function. 
    //Extender of Collection. 

    //Standard read from GrassHopper - d01,d02,d03,d04,d05,d06,d07,d08,a01,a02,a03,a04
    public class PRC_IOData : System.Collections.Generic.Dictionary<int, float>
    {
        /// <summary>
        /// Carried alongside the channel map, and both cloning paths copy it.
        /// </summary>
        public bool cont = false;
        /// <summary>
        /// Digital channels use keys 1 to 8 stored as 1f or 0f, and analog channels use the
        /// negative keys -1 to -4; for example dig03 = true gives [3] = 1f and an02 = 0.5 gives
        /// [-2] = 0.5f.
        /// </summary>
        public PRC_IOData(bool dig01, bool dig02, bool dig03, bool dig04, bool dig05, bool dig06, bool dig07, bool dig08, double an01, double an02, double an03, double an04, bool cont)
        {
            this.Add(1, Convert.ToSingle(dig01));
            this.Add(2, Convert.ToSingle(dig02));
            this.Add(3, Convert.ToSingle(dig03));
            this.Add(4, Convert.ToSingle(dig04));
            this.Add(5, Convert.ToSingle(dig05));
            this.Add(6, Convert.ToSingle(dig06));
            this.Add(7, Convert.ToSingle(dig07));
            this.Add(8, Convert.ToSingle(dig08));
            this.Add(-1, Convert.ToSingle(an01));
            this.Add(-2, Convert.ToSingle(an02));
            this.Add(-3, Convert.ToSingle(an03));
            this.Add(-4, Convert.ToSingle(an04));
            this.cont = cont;
        }

        public PRC_IOData()
        {
        }

        /// <summary>
        /// Copies the cont flag and every entry; the values are floats, so the new map is
        /// independent of ToClone, which must be non-null.
        /// </summary>
        public PRC_IOData(PRC_IOData ToClone)
        {
            this.Clear();
            this.cont = ToClone.cont;
            foreach (var key in ToClone)
            {
                this.Add(key.Key, key.Value);
            }
        }


        /// <summary>
        /// Same result as the copy constructor, offered as a static call.
        /// </summary>
        public static PRC_IOData Clone(PRC_IOData ToClone)
        {
            PRC_IOData val = new PRC_IOData();
            val.cont = ToClone.cont;
            foreach (var key in ToClone)
            {
                val.Add(key.Key, key.Value);
            }
            return val;
        }
    }

    //Class for cartesian values. 
    public class PRC_CartesianVals
    {
        public double x_val, y_val, z_val, a_val, b_val, c_val;
        public int index_val;
        public PRC_CartesianVals(double x_val, double y_val, double z_val, double a_val, double b_val, double c_val, int index_val)
        {
            this.x_val = x_val;
            this.y_val = y_val;
            this.z_val = z_val;
            this.a_val = a_val;
            this.b_val = b_val;
            this.c_val = c_val;
            this.index_val = index_val;
        }

        public PRC_CartesianVals()
        {
        }

        public PRC_CartesianVals(PRC_CartesianVals ToClone)
        {
            this.a_val = ToClone.a_val;
            this.b_val = ToClone.b_val;
            this.c_val = ToClone.c_val;
            this.x_val = ToClone.x_val;
            this.y_val = ToClone.y_val;
            this.z_val = ToClone.z_val;
            this.index_val = ToClone.index_val;
        }

        /// <summary>The Z axis of the frame these values describe.</summary>
        public Vector3d Normal() => PRC_Methods.AuxMethods.PRC_CartToPLN(this).ZAxis;

        public override string ToString()
        {
            // Produces seven comma-separated numbers with no spaces in the order x, y, z, a, b, c,
            // index, each formatted with the current culture's number format.
            string ToReturn = this.x_val.ToString() + "," + this.y_val.ToString() + "," + this.z_val.ToString() + "," + this.a_val.ToString() + "," + this.b_val.ToString() + "," + this.c_val.ToString() + "," + this.index_val.ToString();
            return ToReturn;
        }
    }

    //Class for storing axis values
    //Considers most possible cases of different axes. 
    //can be used for positions as well as axis limits
    public class PRC_AxVals
    {
        /// <summary>
        /// Six a-values and four e-values; the parameterless constructor leaves all of them and
        /// index_val at 0.
        /// </summary>
        public double a01_val, a02_val, a03_val, a04_val, a05_val, a06_val, e01_val, e02_val, e03_val, e04_val;
        public int index_val;

        //Constructor which includes external axes
        public PRC_AxVals(double a01_val, double a02_val, double a03_val, double a04_val, double a05_val, double a06_val, double e01_val, double e02_val, double e03_val, double e04_val, int index_val)
        {
            this.a01_val = a01_val;
            this.a02_val = a02_val;
            this.a03_val = a03_val;
            this.a04_val = a04_val;
            this.a05_val = a05_val;
            this.a06_val = a06_val;

            this.e01_val = e01_val;
            this.e02_val = e02_val;
            this.e03_val = e03_val;
            this.e04_val = e04_val;

            this.index_val = index_val;
        }

        //Constructor which does not include external axes
        public PRC_AxVals(double a01_val, double a02_val, double a03_val, double a04_val, double a05_val, double a06_val)
        {
            // External values and index_val are set to 0, so ToString will print them as E1 0
            // through E4 0.
            this.a01_val = a01_val;
            this.a02_val = a02_val;
            this.a03_val = a03_val;
            this.a04_val = a04_val;
            this.a05_val = a05_val;
            this.a06_val = a06_val;
            this.e01_val = 0;
            this.e02_val = 0;
            this.e03_val = 0;
            this.e04_val = 0;
            this.index_val = 0;
        }

        public PRC_AxVals()
        {
        }

        //Clone Constructor
        public PRC_AxVals(PRC_AxVals ToClone)
        {
            this.a01_val = ToClone.a01_val;
            this.a02_val = ToClone.a02_val;
            this.a03_val = ToClone.a03_val;
            this.a04_val = ToClone.a04_val;
            this.a05_val = ToClone.a05_val;
            this.a06_val = ToClone.a06_val;
            this.e01_val = ToClone.e01_val;
            this.e02_val = ToClone.e02_val;
            this.e03_val = ToClone.e03_val;
            this.e04_val = ToClone.e04_val;
            this.index_val = ToClone.index_val;
        }

        /// <summary>
        /// Only lists of exactly 10 or 6 values are read; any other count leaves every value at 0,
        /// and index_val is never set here. A null list throws.
        /// </summary>
        public PRC_AxVals(List<double> axvals)
        {
            if (axvals.Count == 10)
            {
                this.a01_val = axvals[0];
                this.a02_val = axvals[1];
                this.a03_val = axvals[2];
                this.a04_val = axvals[3];
                this.a05_val = axvals[4];
                this.a06_val = axvals[5];
                this.e01_val = axvals[6];
                this.e02_val = axvals[7];
                this.e03_val = axvals[8];
                this.e04_val = axvals[9];
            }
            else if (axvals.Count == 6)
            {
                this.a01_val = axvals[0];
                this.a02_val = axvals[1];
                this.a03_val = axvals[2];
                this.a04_val = axvals[3];
                this.a05_val = axvals[4];
                this.a06_val = axvals[5];
                this.e01_val = 0;
                this.e02_val = 0;
                this.e03_val = 0;
                this.e04_val = 0;
            }
        }

        //Returns values in List format
        //this should always be 10 values. 6 for axval and 4 for extvals   
        public List<double> ToList()
        {

            // Always returns ten values in a01..a06, e01..e04 order; index_val is not included, so
            // a round trip through the list constructor resets it to 0.
            List<double> axvals = new List<double>();
            axvals.Add(this.a01_val);
            axvals.Add(this.a02_val);
            axvals.Add(this.a03_val);
            axvals.Add(this.a04_val);
            axvals.Add(this.a05_val);
            axvals.Add(this.a06_val);
            axvals.Add(this.e01_val);
            axvals.Add(this.e02_val);
            axvals.Add(this.e03_val);
            axvals.Add(this.e04_val);

            return axvals;

        }

        /// <summary>
        /// Adds component by component in place; index_val is kept, and toAdd must be non-null.
        /// </summary>
        public void AddAxVal(PRC_AxVals toAdd)
        {
            this.a01_val += toAdd.a01_val;
            this.a02_val += toAdd.a02_val;
            this.a03_val += toAdd.a03_val;
            this.a04_val += toAdd.a04_val;
            this.a05_val += toAdd.a05_val;
            this.a06_val += toAdd.a06_val;
            this.e01_val += toAdd.e01_val;
            this.e02_val += toAdd.e02_val;
            this.e03_val += toAdd.e03_val;
            this.e04_val += toAdd.e04_val;
        }

        //converts values from radians to degrees
        public void RadtoDeg6Axes()
        {
            // Only the six a-values are converted and the e-values stay as they are; for example
            // a01 = π/2 becomes 90.
            this.a01_val = this.a01_val * 180 / Math.PI;
            this.a02_val = this.a02_val * 180 / Math.PI;
            this.a03_val = this.a03_val * 180 / Math.PI;
            this.a04_val = this.a04_val * 180 / Math.PI;
            this.a05_val = this.a05_val * 180 / Math.PI;
            this.a06_val = this.a06_val * 180 / Math.PI;
        }

        //converts values from degrees to radians
        public void DegtoRad6Axes()
        {
            this.a01_val = this.a01_val * Math.PI / 180;
            this.a02_val = this.a02_val * Math.PI / 180;
            this.a03_val = this.a03_val * Math.PI / 180;
            this.a04_val = this.a04_val * Math.PI / 180;
            this.a05_val = this.a05_val * Math.PI / 180;
            this.a06_val = this.a06_val * Math.PI / 180;
        }

        //Returns axvals in string format. Based on existance of external axes values
        public override string ToString()
        {
            string to_ret;
            // The six A values are always printed, and each E value is appended only when it is
            // not NaN, for example "A1 0, A2 -90, ..., E1 0".
            to_ret = "A1 " + this.a01_val.ToString()
                + ", A2 " + this.a02_val.ToString() + ", A3 " + this.a03_val.ToString() + ", A4 " + this.a04_val.ToString() + ", A5 " + this.a05_val.ToString() + ", A6 " + this.a06_val.ToString();

            if (!double.IsNaN(this.e01_val))
            {
                to_ret += ", E1 " + this.e01_val.ToString();
            }
            if (!double.IsNaN(this.e02_val))
            {
                to_ret += ", E2 " + this.e02_val.ToString();
            }
            if (!double.IsNaN(this.e03_val))
            {
                to_ret += ", E3 " + this.e03_val.ToString();
            }
            if (!double.IsNaN(this.e04_val))
            {
                to_ret += ", E4 " + this.e04_val.ToString();
            }
            return to_ret;
        }
    }

    //Storage for tool digital in and out states
    public class PRC_ToolState
    {
        public PRC_ToolData tooldata;
        /// <summary>
        /// Starts at 0 in every constructor except the copy constructor.
        /// </summary>
        public int toolstate;
        public PRC_ToolState()
        {
            this.tooldata = null;
            this.toolstate = 0;
        }

        public PRC_ToolState(PRC_ToolState state)
        {
            // The PRC_ToolData copy constructor accepts null, so when state.tooldata is null the
            // copy gets an empty PRC_ToolData with null fields rather than null.
            this.tooldata = new PRC_ToolData(state.tooldata);
            this.toolstate = state.toolstate;
        }

        public PRC_ToolState(PRC_ToolData tool)
        {
            // Stores the caller's tool object itself, not a copy.
            this.tooldata = tool;
            this.toolstate = 0;
        }
    }

    //Storage for digital in and out states
    public class PRC_IOState
    {
        public PRC_IOData iodata;
        public bool update;

        //Empty constructor
        public PRC_IOState()
        {
            // Starts with an empty map and update set to false.
            this.iodata = new PRC_IOData();

            this.update = false;
        }

        //Copy constructor
        public PRC_IOState(PRC_IOState state)
        {
            // Rebuilds the map so the copy is independent; state and state.iodata must be
            // non-null.
            this.iodata = new PRC_IOData(state.iodata);
            this.update = state.update;
        }

        public PRC_IOState(PRC_IOData iodata)
        {
            // Keeps the caller's map by reference and marks the state as updated, unlike the empty
            // constructor.
            this.iodata = iodata;

            this.update = true;
        }
    }
    //tool data class for storing data and passing
    public class PRC_ToolData
    {
        public PRC_CartesianVals toolvals;
        public int toolid;
        public string toolname;
        public List<PRC_MeshCollection> toolgeo;
        public int hash;
        public bool isExternal;

        public PRC_ToolData(string toolname, PRC_CartesianVals toolvals, int toolid, List<PRC_MeshCollection> toolgeo, bool isExternal, int hash)
        {
            this.toolvals = toolvals;
            this.toolid = toolid;
            this.toolname = toolname;
            this.toolgeo = toolgeo;
            this.hash = hash;
            this.isExternal = isExternal;
        }

        public PRC_ToolData(string toolname, PRC_CartesianVals toolvals, int toolid, List<PRC_MeshCollection> toolgeo, bool isExternal)
        {
            this.toolvals = toolvals;
            this.toolid = toolid;
            this.toolname = toolname;
            this.toolgeo = toolgeo;
            // Same as the constructor above except that the hash is drawn from
            // PRC_Static.GenerateHash instead of being given.
            this.hash = PRC_Static.GenerateHash.Next(short.MaxValue);
            this.isExternal = isExternal;
        }

        public PRC_ToolData()
        {
            // Describes the bare flange: zero offsets, id 0, a single small face as geometry and
            // hash 0.
            this.toolvals = new PRC_CartesianVals(0, 0, 0, 0, 0, 0, 0);
            this.toolid = 0;
            this.toolname = "Tool 0 - Robot Flange";
            this.toolgeo = new List<PRC_MeshCollection>() { new PRC_MeshCollection(Mesh.SingleFace(0.01)) };
            this.hash = 0;
            this.isExternal = false;
        }

        public PRC_ToolData(PRC_ToolData ToClone)
        {
            // A null source leaves every field at its default, so toolvals, toolname and toolgeo
            // stay null.
            if (ToClone != null)
            {
                // Requires ToClone.toolvals to be non-null.
                this.toolvals = new PRC_CartesianVals(ToClone.toolvals);
                this.toolid = ToClone.toolid;
                this.toolname = ToClone.toolname;
                // toolgeo is always a list after cloning, empty when the source had no geometry.
                this.toolgeo = new List<PRC_MeshCollection>();
                if (ToClone.toolgeo != null && ToClone.toolgeo.Count > 0)
                {
                    this.toolgeo = new List<PRC_MeshCollection>();
                    foreach (PRC_MeshCollection mc in ToClone.toolgeo)
                    {
                        // Each mesh collection is duplicated so the clone does not share geometry
                        // with the source.
                        this.toolgeo.Add(mc.DuplicateMesh());
                    }
                }
                
                this.hash = ToClone.hash;
                this.isExternal = ToClone.isExternal;
            }
        }
    }

    //robot data class for storing data and passing
    public class PRC_RobotData
    {
        public PRC_CartesianVals robotbase;
        public int baseid;
        public PRC_RobotGeo robotgeo;
        public string robotname;
        public string custompattern;
        public List<PRC_ExtAxData> externalaxes;
        public Plane robroot;
        public int hash;
        public PRC_KinematicType robtype;

        public PRC_RobotData(PRC_CartesianVals robotbase, int baseid, PRC_RobotGeo robotgeo, string robotname, List<PRC_ExtAxData> externalaxes, Plane robroot, int hash)
        {
            this.robotbase = robotbase;
            this.baseid = baseid;
            this.robotgeo = robotgeo;
            this.robotname = robotname;
            this.externalaxes = externalaxes;
            this.robroot = robroot;
            this.hash = hash;
            // Every robot built by these constructors starts as robot6dof.
            this.robtype = PRC_KinematicType.robot6dof;
        }

        /// <summary>
        /// externalaxes, robotgeo and robroot stay unset here and must be filled in before
        /// AttachExternalAxis or SetCell is used.
        /// </summary>
        public PRC_RobotData()
        {
            this.robtype = PRC_KinematicType.robot6dof;
            this.hash = PRC_Static.GenerateHash.Next(short.MaxValue);
        }

        public PRC_RobotData(PRC_RobotData ToClone)
        {
            this.baseid = ToClone.baseid;

            // External axes are copied one by one; a null source list becomes an empty list.
            List<PRC_ExtAxData> temp = new List<PRC_ExtAxData>();
            if (ToClone.externalaxes != null)
            {
                foreach (PRC_ExtAxData ea in ToClone.externalaxes)
                {
                    temp.Add(new PRC_ExtAxData(ea));
                }
            }
            this.externalaxes = temp;

            this.robtype = ToClone.robtype;
            this.hash = ToClone.hash;
            
            // A null base stays null instead of becoming an empty value set.
            if (ToClone.robotbase == null)
            {
                this.robotbase = null;
            }
            else
            {
                this.robotbase = new PRC_CartesianVals(ToClone.robotbase);
            }
            this.robotgeo = new PRC_RobotGeo(ToClone.robotgeo);
            this.robotname = ToClone.robotname;
            // The root plane is rebuilt from its origin and axes so the copy does not share it
            // with the source.
            this.robroot = new Plane(ToClone.robroot.Origin, ToClone.robroot.XAxis, ToClone.robroot.YAxis);
            this.custompattern = ToClone.custompattern;
        }

        public void AttachExternalAxis(PRC_ExtAxData extax)
        {
            // Only an axis of type 0 with a root plane that is set and different from WorldXY
            // moves the robot root.
            if (extax.type == 0 && extax.rootpln != Plane.WorldXY && extax.rootpln != null)
            {
                this.robroot = extax.rootpln;
            }

            // The robot takes the attached axis's hash in place of its own.
            this.hash = extax.hash;

            // A krlnum of -1 means the number is assigned automatically as the next position; with
            // two axes already attached it becomes 3. The caller's object is changed.
            if (extax.krlnum == -1)
            {
                extax.krlnum = this.externalaxes.Count + 1;
            }

            this.externalaxes.Add(extax);
            // The count after adding picks the velocity slot: the first axis fills e01 and the
            // fourth fills e04, while a fifth or later axis is still stored but gets no velocity
            // slot.
            int extnum = this.externalaxes.Count;

            if (extnum == 1)
            {
                robotgeo.axvel.e01_val = extax.vel;
            }
            else if (extnum == 2)
            {
                robotgeo.axvel.e02_val = extax.vel;
            }
            else if (extnum == 3)
            {
                robotgeo.axvel.e03_val = extax.vel;
            }
            else if (extnum == 4)
            {
                robotgeo.axvel.e04_val = extax.vel;
            }
        }

        public void SetCell(Mesh cellgeo, PRC_AxVals minax, PRC_AxVals maxax)
        {
            // Changes the caller's mesh to a translucent grey with alpha 35 before wrapping it as
            // the robot cell.
            cellgeo.color = Color.FromArgb(35, 120, 120, 120);
            this.robotgeo.robotcell = new PRC_MeshCollection(cellgeo);

            // A null limit keeps the limit that was already set.
            if (minax != null)
            {
                this.robotgeo.min_axlimit = minax;
            }
            if (maxax != null)
            {
                this.robotgeo.max_axlimit = maxax;
            }
            // Any change to the cell gives the robot a new hash drawn from
            // PRC_Static.GenerateHash.
            this.hash = PRC_Static.GenerateHash.Next(short.MaxValue);
        }
    }

}
