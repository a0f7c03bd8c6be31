using System;
using LorvaLin.Geometry;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{

    public partial class KinematicMethods
    {
        /// <summary>
        /// Solves the 6-axis arm for each PTP or LIN target, one PRC_AxVals per command in command
        /// order (index_val is the position in cmds). The target plane, in base coordinates, is taken
        /// into robot coordinates (PRC_RobotToTarget), the tool is taken off to give the flange and
        /// the wrist point a04length behind it. The status bits choose the solution as
        /// PRC_GetStatusfromAxis reads them back: the third bit puts the wrist behind A1, the second
        /// the elbow above the stretched arm, the first a negative A5. A target the arm cannot reach
        /// gets the stretched arm towards it and A3 NaN. The external axes are copied from the command.
        /// </summary>
        public static List<PRC_AxVals> PRC_InverseKinematic(List<PRC_CommandData> cmds, PRC_RobotData robot)
        {
            cmds = PRC_ExternalToolTargets(cmds);
            PRC_RobotGeo g = robot.robotgeo;
            // the forearm from A3 to the wrist: its length and its angle to the upper arm's direction
            double d3 = Math.Sqrt(g.a03length * g.a03length + g.a03offset * g.a03offset);
            double psi0 = Math.Atan2(g.a03length, g.a03offset);
            PRC_AxVals[] axisvals = new PRC_AxVals[cmds.Count];

            Parallel.For(0, cmds.Count, j =>
            {
                PRC_LINPTPmove move = cmds[j].LINPTPMove;
                // the target's tool plane (see PRC_ToolPlaneAtHome) in robot coordinates, then the tool frame
                Plane tcp = new Plane(move.pln_tool.Origin, move.pln_tool.ZAxis.Reverse(), move.pln_tool.YAxis);
                tcp.Transform(PRC_RobotToTarget(robot, move.axisvals).Inverse());
                if (!cmds[j].additionaldata.IsToolAxisX())
                    tcp = new Plane(tcp.Origin, tcp.ZAxis, tcp.YAxis);
                Plane flange = Plane.WorldXY;
                flange.Transform(Transform.PlaneToPlane(AuxMethods.PRC_CartToPLN(move.toolstate.tooldata.toolvals), tcp));
                Point3d wrist = flange.Origin - flange.ZAxis * g.a04length;

                char[] status = move.statusbit.ToCharArray();
                // A1 turns about -Z: phi1 is the arm's direction, half a turn round for a wrist behind A1
                double phi1 = Math.Atan2(wrist.Y, wrist.X) + (status[2] == '1' ? Math.PI : 0);
                double dx = wrist.X * Math.Cos(phi1) + wrist.Y * Math.Sin(phi1) - g.a01offset;
                double dz = wrist.Z - g.a01length;
                double cosdelta = (dx * dx + dz * dz - g.a02length * g.a02length - d3 * d3) / (2 * g.a02length * d3);
                double delta = (status[1] == '1' ? 1 : -1) * Math.Acos(Math.Max(-1, Math.Min(1, cosdelta)));
                // alpha = A2 + 90 and beta = A3 - 90 turn the upper arm and the forearm about +Y
                double alpha = Math.Atan2(dx, dz) - Math.Atan2(d3 * Math.Sin(delta), g.a02length + d3 * Math.Cos(delta));
                double beta = delta - psi0;

                // A4 (about -X), A5 (about +Y) and A6 (about -X) turn the drawn flange (X down, Z out of
                // the flange) onto the flange seen from the forearm
                Transform toforearm = Transform.Rotation(-(alpha + beta), Vector3d.YAxis, Point3d.Origin) * Transform.Rotation(-phi1, Vector3d.ZAxis, Point3d.Origin);
                Vector3d c0 = flange.ZAxis.Transform(toforearm), c1 = flange.YAxis.Transform(toforearm), c2 = flange.XAxis.Reverse().Transform(toforearm);
                double t5 = (status[0] == '1' ? -1 : 1) * Math.Acos(Math.Max(-1, Math.Min(1, c0.X)));
                double s5 = Math.Sin(t5);
                // with A5 at 0, A4 and A6 turn about the same line: A6 takes it all
                double t4 = Math.Abs(s5) < 1e-9 ? 0 : Math.Atan2(c0.Y / s5, -c0.Z / s5);
                double t6 = Math.Abs(s5) < 1e-9 ? Math.Atan2(c1.Z, c1.Y) : Math.Atan2(c1.X / s5, c2.X / s5);

                axisvals[j] = new PRC_AxVals(PRC_WrapAngle(-phi1), PRC_WrapAngle(alpha) - 90, Math.Abs(cosdelta) > 1 ? double.NaN : PRC_WrapAngle(beta + Math.PI / 2),
                    PRC_WrapAngle(-t4), PRC_WrapAngle(t5), PRC_WrapAngle(-t6), move.axisvals.e01_val, move.axisvals.e02_val, move.axisvals.e03_val, move.axisvals.e04_val, j);
            });

            return axisvals.ToList();
        }

        /// <summary>
        /// The moves as either arm kind solves them, in their order. With an external (stationary)
        /// tool the robot carries the target, taken in the flange frame (the targets' convention: X
        /// out of the flange), onto the tool's frame: such a move is solved as the bare flange going
        /// to the plane that does so, which is kept as the move's externalToolPln. The other commands
        /// are passed on as they are.
        /// </summary>
        internal static List<PRC_CommandData> PRC_ExternalToolTargets(List<PRC_CommandData> cmds) => cmds.Select(cmd =>
        {
            PRC_LINPTPmove move = cmd.LINPTPMove;
            if (move?.toolstate?.tooldata == null || !move.toolstate.tooldata.isExternal) return cmd;
            move.externalToolPln = Plane.WorldXY;
            move.externalToolPln.Transform(Transform.PlaneToPlane(move.pln_tool, AuxMethods.PRC_CartToPLN(move.toolstate.tooldata.toolvals)));
            PRC_LINPTPmove flange = new PRC_LINPTPmove(move.isLIN, move.externalToolPln, move.statusbit, move.turnbit, move.interpolation, move.speed, move.cartesianvals, move.axisvals, move.iostate, new PRC_ToolState(new PRC_ToolData()));
            return new PRC_CommandData { cmdtype = cmd.cmdtype, LINPTPMove = flange, cmdid = cmd.cmdid, additionaldata = cmd.additionaldata };
        }).ToList();

        /// <summary>The plane an external (stationary) tool's meshes are shown on: they stand where they were modelled.</summary>
        internal static Plane PRC_ExternalToolPlane(PRC_AdditionalData additionaldata) =>
            additionaldata.IsToolAxisX() ? Plane.WorldXY : new Plane(Point3d.Origin, new Vector3d(0, 0, -1), Vector3d.YAxis);

        /// <summary>
        /// The pose of each AXIS command of the 6-axis arm: a new AXIS command with the tool plane
        /// (in base coordinates and the convention of the targets), its XYZABC and the status bits,
        /// in the order of commanddata.
        /// </summary>
        public static List<PRC_CommandData> PRC_ForwardKinematic(List<PRC_CommandData> commanddata, PRC_RobotData robot)
        {
            PRC_RobotGeo g = robot.robotgeo;
            PRC_CommandData[] posed = new PRC_CommandData[commanddata.Count];

            Parallel.For(0, commanddata.Count, n =>
            {
                PRC_CommandData cmd = commanddata[n];
                PRC_PTPAxismove move = cmd.PTPAxisMove;
                Transform[] links = PRC_LinkTransforms(g, move.axisvals);
                Plane tcp = PRC_ToolPlaneAtHome(g, move.toolstate.tooldata.toolvals, cmd.additionaldata);
                tcp.Transform(PRC_RobotToTarget(robot, move.axisvals) * links[5]);
                tcp = new Plane(tcp.Origin, tcp.ZAxis, tcp.YAxis);

                Plane a01plane = Plane.WorldXY;
                a01plane.Transform(links[0]);
                Point3d wrist = PRC_WristAtHome(g).Transform(links[2]);
                string statusbit = PRC_GetStatusfromAxis(robot, move.axisvals, wrist, a01plane);

                PRC_PTPAxismove pose = new PRC_PTPAxismove(tcp, statusbit, move.interpolation, move.speed, CodeGenMethods.PRC_PLNtoXYZABC(tcp, cmd.additionaldata.IsToolAxisX()),
                                                           move.axisvals, move.iostate, move.toolstate);
                posed[n] = new PRC_CommandData(pose, cmd.cmdid) { hash = cmd.hash, additionaldata = cmd.additionaldata, timestamp = cmd.timestamp };
            });

            return posed.ToList();
        }

        /// <summary>
        /// The link transforms of the 6-axis arm for axis values in degrees, [0] for A1 to [5] for A6,
        /// from the drawn pose (A2 -90, A3 90, the others 0: upper arm up, forearm forward) in robot
        /// coordinates. A1 turns about -Z; A2's axis lies a01offset forward of A1's and a01length up,
        /// A3's a02length above it; the wrist lies a03length forward and a03offset up from A3. A2, A3
        /// and A5 turn about +Y, A4 and A6 about -X through the wrist.
        /// </summary>
        static Transform[] PRC_LinkTransforms(PRC_RobotGeo g, PRC_AxVals ax)
        {
            const double deg = Math.PI / 180;
            Point3d wrist = PRC_WristAtHome(g);
            Transform[] links = new Transform[6];
            links[0] = Transform.Rotation(-ax.a01_val * deg, Vector3d.ZAxis, Point3d.Origin);
            links[1] = links[0] * Transform.Rotation((ax.a02_val + 90) * deg, Vector3d.YAxis, new Point3d(g.a01offset, 0, g.a01length));
            links[2] = links[1] * Transform.Rotation((ax.a03_val - 90) * deg, Vector3d.YAxis, new Point3d(g.a01offset, 0, g.a01length + g.a02length));
            links[3] = links[2] * Transform.Rotation(-ax.a04_val * deg, Vector3d.XAxis, wrist);
            links[4] = links[3] * Transform.Rotation(ax.a05_val * deg, Vector3d.YAxis, wrist);
            links[5] = links[4] * Transform.Rotation(-ax.a06_val * deg, Vector3d.XAxis, wrist);
            return links;
        }

        /// <summary>The wrist point of the drawn pose: a03length forward and a03offset up from A3's axis.</summary>
        static Point3d PRC_WristAtHome(PRC_RobotGeo g) => new Point3d(g.a01offset + g.a03length, 0, g.a01length + g.a02length + g.a03offset);

        /// <summary>
        /// The tool plane of the drawn pose, as the tool's mesh and frame are shown on it: the tool
        /// frame, i.e. the flange frame (centre a04length beyond the wrist, X down, Z out of the
        /// flange) moved by the tool values; with the Z tool axis its reversed Z becomes X. A target
        /// plane is this plane's Z and Y axis as its X and Y axis.
        /// </summary>
        static Plane PRC_ToolPlaneAtHome(PRC_RobotGeo g, PRC_CartesianVals toolvals, PRC_AdditionalData additionaldata)
        {
            Plane flange = new Plane(PRC_WristAtHome(g) + new Vector3d(g.a04length, 0, 0), new Vector3d(0, 0, -1), Vector3d.YAxis);
            Plane tcp = AuxMethods.PRC_CartToPLN(toolvals);
            tcp.Transform(Transform.PlaneToPlane(Plane.WorldXY, flange));
            return additionaldata.IsToolAxisX() ? tcp : new Plane(tcp.Origin, tcp.ZAxis.Reverse(), tcp.YAxis);
        }

        /// <summary>From robot coordinates into the coordinates of the targets (the base, or the rotary axes' frame) for one position of the external axes.</summary>
        static Transform PRC_RobotToTarget(PRC_RobotData robot, PRC_AxVals ax)
        {
            Transform place = PRC_PlaceRobot(robot, ax, out Plane rotaxpln, new List<Plane>());
            return Transform.ChangeBasis(Plane.WorldXY, rotaxpln) * place;
        }

        /// <summary>
        /// Where the robot and its external axes are for one position: the transform from robot
        /// coordinates into the displayed cell (the root moved along the linear axes, then the base, or
        /// the root plane of a type 1 rotary axis), the frame of the workpiece turned by the type 1
        /// rotary axes (rotaxpln, WorldXY without them) and two planes per external axis, in the order
        /// of robot.externalaxes: a linear axis' fixed and moved plane, a rotary axis' turned and fixed
        /// plane. A linear axis that is not static rides on the one before it; a rotary axis after the
        /// first turns with the first.
        /// </summary>
        static Transform PRC_PlaceRobot(PRC_RobotData robot, PRC_AxVals ax, out Plane rotaxpln, List<Plane> extaxplanes)
        {
            double[] extvals = { ax.e01_val, ax.e02_val, ax.e03_val, ax.e04_val };
            Plane basepln = AuxMethods.PRC_CartToPLN(robot.robotbase);
            Transform base2world = Transform.PlaneToPlane(basepln, Plane.WorldXY);
            Transform extax2base = Transform.PlaneToPlane(Plane.WorldXY, Plane.WorldXY);
            Plane rootpln = AuxMethods.PRC_ClonePLN(robot.robroot);
            Plane refpln = Plane.WorldXY;
            List<Plane> rails = new List<Plane>(), rotaxes = new List<Plane>();
            int firstrotary = robot.externalaxes.FindIndex(x => x.type != 0);
            rotaxpln = Plane.WorldXY;

            for (int k = 0; k < robot.externalaxes.Count; k++)
            {
                PRC_ExtAxData extax = robot.externalaxes[k];
                double val = k < 4 && !double.IsNaN(extvals[k]) ? extvals[k] : 0;
                if (extax.type == 0)
                {
                    Transform rail = Transform.Translation(extax.axisdir.Normal * val);
                    rootpln.Transform(rail);
                    Plane fixedpln = Plane.WorldXY, movedpln = Plane.WorldXY;
                    if (rails.Count > 0 && !extax.railisstatic)
                    {
                        fixedpln = AuxMethods.PRC_ClonePLN(rails[rails.Count - 1]);
                        movedpln = AuxMethods.PRC_ClonePLN(rails[rails.Count - 1]);
                    }
                    else if (rails.Count > 0)
                    {
                        rails[rails.Count - 2].Transform(rail);
                        rails[rails.Count - 1].Transform(rail);
                    }
                    movedpln.Transform(rail);
                    rails.Add(fixedpln);
                    rails.Add(movedpln);
                    continue;
                }

                val *= Math.PI / 180;
                if (extax.type == 1)
                {
                    basepln = AuxMethods.PRC_ClonePLN(extax.rootpln);
                    extax2base = base2world;
                }
                Plane turned = Plane.WorldXY, fixedrot = Plane.WorldXY;
                Plane axispln = AuxMethods.PRC_ClonePLN(extax.axisdir);
                Transform turn;
                if (k == firstrotary)
                {
                    turned.Transform(Transform.Rotation(val, extax.axisdir.Normal, extax.axisdir.Origin));
                    turned.Transform(base2world);
                    fixedrot.Transform(base2world);
                    axispln.Transform(base2world);
                    turn = Transform.Rotation(val, axispln.Normal, axispln.Origin);
                    refpln.Transform(base2world);
                    refpln.Transform(turn);
                }
                else
                {
                    fixedrot = AuxMethods.PRC_ClonePLN(rotaxes[1]);
                    Transform toref = Transform.PlaneToPlane(axispln, refpln);
                    axispln.Transform(toref);
                    turn = Transform.Rotation(val, axispln.Normal, axispln.Origin);
                    turned.Transform(toref);
                    turned.Transform(turn);
                }
                if (extax.type == 1)
                    rotaxpln.Transform(turn);
                else
                {
                    // a type 2 axis stands at its own root plane and does not carry the workpiece
                    Transform toroot = Transform.PlaneToPlane(Plane.WorldXY, extax.rootpln);
                    turned.Transform(toroot);
                    fixedrot.Transform(toroot);
                }
                rotaxes.Add(turned);
                rotaxes.Add(fixedrot);
            }

            Transform tobase = Transform.PlaneToPlane(basepln, Plane.WorldXY);
            foreach (Plane rail in rails)
            {
                rail.Transform(tobase);
                rail.Transform(extax2base);
            }
            int railindex = 0, rotindex = 0;
            foreach (PRC_ExtAxData extax in robot.externalaxes)
            {
                if (extax.type == 0)
                {
                    extaxplanes.Add(rails[railindex++]);
                    extaxplanes.Add(rails[railindex++]);
                }
                else
                {
                    extaxplanes.Add(rotaxes[rotindex++]);
                    extaxplanes.Add(rotaxes[rotindex++]);
                }
            }

            return extax2base * tobase * Transform.PlaneToPlane(Plane.WorldXY, rootpln);
        }

        /// <summary>An angle in radians as degrees in (-180, 180].</summary>
        static double PRC_WrapAngle(double rad)
        {
            double degrees = rad * 180 / Math.PI;
            return degrees - 360 * Math.Ceiling((degrees - 180) / 360);
        }

        public static string PRC_GetStatusfromAxis(PRC_RobotData robot, PRC_AxVals axisvalues, Point3d wristpt, Geometry.Plane a01plane)
        {
            string str = null;
            int A2 = 0;
            int A1 = 0;
            int A3 = 0;
            Transform transform = Transform.ChangeBasis(Geometry.Plane.WorldXY, a01plane);
            Point3d ptArray = new Point3d(wristpt.X, wristpt.Y, wristpt.Z);

            ptArray = ptArray.Transform(transform);
            double pointeddone = ptArray.X;
            // !(x >= 0) sets A2 for NaN as well as for a negative X in the A1 plane.
            if (!(pointeddone >= 0))
            {
                A2 = 1;
            }

            double angleplane = Math.Atan(robot.robotgeo.a03offset / robot.robotgeo.a03length);
            double angleplane_val = (angleplane * 180) / Math.PI;

            A1 = axisvalues.a03_val < angleplane_val ? 0 : 1;
            A3 = (axisvalues.a05_val >= 0 & (axisvalues.a04_val < 180)) || (axisvalues.a04_val < -180) ? 0 : 1;

            // String order is A3, A1, A2.
            string A1_status = (A3).ToString() + (A1).ToString() + (A2).ToString();
            str = A1_status;

            return str;
        }
        /// <summary>
        /// The robot visual of each command of the 6-axis arm, in command order: the planes of the
        /// base, the six links and the tool, then two per external axis (PRC_MinimalPLNtoRobotMesh
        /// places the meshes on them), the skeleton from the base to the tool, the tool plane and the
        /// frame of the rotary axes, all in the displayed cell. A LIN, PTP, CIR or SPL out of range
        /// shows its tool at the programmed target. CIR and SPL show their first position.
        /// </summary>
        public static List<PRC_RobotVisual> PRC_CalculateTransformations(List<PRC_CommandData> cmds, PRC_RobotData robot)
        {
            PRC_RobotGeo g = robot.robotgeo;
            PRC_RobotVisual[] robovis = new PRC_RobotVisual[cmds.Count];

            Parallel.For(0, cmds.Count, i =>
            {
                PRC_CommandData cmd = cmds[i];
                // -1: a command without tool state, which is then left as it is
                int toolstate = -1;
                PRC_ToolData tooldata = new PRC_ToolData();
                PRC_AxVals axvalues = new PRC_AxVals();
                Plane programmed = null;
                if (cmd.cmdtype == PRC_CommandType.AXIS)
                {
                    tooldata = cmd.PTPAxisMove.toolstate.tooldata;
                    toolstate = cmd.PTPAxisMove.toolstate.toolstate;
                    axvalues = new PRC_AxVals(cmd.PTPAxisMove.axisvals);
                }
                else if (cmd.cmdtype == PRC_CommandType.LIN | cmd.cmdtype == PRC_CommandType.PTP)
                {
                    tooldata = cmd.LINPTPMove.toolstate.tooldata;
                    toolstate = cmd.LINPTPMove.toolstate.toolstate;
                    axvalues = new PRC_AxVals(cmd.LINPTPMove.axisvals);
                    programmed = cmd.LINPTPMove.pln_tool;
                }
                else if (cmd.cmdtype == PRC_CommandType.CIR | cmd.cmdtype == PRC_CommandType.SPL)
                {
                    tooldata = cmd.SPLCIRmove.toolstate.tooldata;
                    toolstate = cmd.SPLCIRmove.toolstate.toolstate;
                    axvalues = new PRC_AxVals(cmd.SPLCIRmove.axisvals[0]);
                    programmed = cmd.SPLCIRmove.pln_tool[0];
                }

                List<Plane> extaxplanes = new List<Plane>();
                Transform place = PRC_PlaceRobot(robot, axvalues, out Plane rotaxpln, extaxplanes);
                Transform[] links = PRC_LinkTransforms(g, axvalues);
                Plane tcp = PRC_ToolPlaneAtHome(g, tooldata.toolvals, cmd.additionaldata);

                // the skeleton in the drawn pose: base column, upper arm, forearm, wrist to tool
                Point3d a2 = new Point3d(g.a01offset, 0, g.a01length), a3 = new Point3d(g.a01offset, 0, g.a01length + g.a02length);
                Point3d wrist = PRC_WristAtHome(g);
                List<Polyline> skeleton = new List<Polyline>
                {
                    new Polyline(new[] { Point3d.Origin, new Point3d(0, 0, g.a01length), a2 }),
                    new Polyline(new[] { a2, a3 }),
                    new Polyline(new[] { a3, new Point3d(a3.X, 0, a3.Z + g.a03offset), wrist }),
                    new Polyline(new[] { wrist, wrist + new Vector3d(g.a04length, 0, 0), tcp.Origin }),
                };
                List<Plane> planes = new List<Plane> { Plane.WorldXY };
                for (int n = 0; n < 6; n++)
                {
                    Plane link = Plane.WorldXY;
                    link.Transform(links[n]);
                    planes.Add(link);
                    if (n < 3) skeleton[n].Transform(links[n]);
                }
                skeleton[3].Transform(links[5]);
                tcp.Transform(links[5]);
                planes.Add(tcp);

                foreach (Plane pln in planes) pln.Transform(place);
                foreach (Polyline line in skeleton) line.Transform(place);
                if (programmed != null && cmd.isoutofrange != null && cmd.isoutofrange.index_val == 1)
                {
                    tcp = new Plane(programmed.Origin, programmed.ZAxis.Reverse(), programmed.YAxis);
                    tcp.Transform(Transform.ChangeBasis(rotaxpln, Plane.WorldXY));
                    planes[7] = tcp;
                }
                if (tooldata.isExternal) planes[7] = PRC_ExternalToolPlane(cmd.additionaldata);
                planes.AddRange(extaxplanes);

                robovis[i] = new PRC_RobotVisual(i, planes, skeleton, new List<Color>(), AuxMethods.PRC_ClonePLN(tcp), rotaxpln, axvalues, cmd.additionaldata);
                if (toolstate != -1)
                    robovis[i].additionaldata.SetToolState(toolstate);
            });

            return robovis.ToList();
        }


        /// <summary>
        /// For the axis picked by axnum (0 to 3), an explicit non-NaN value wins and becomes the
        /// previous value. Otherwise the GUI mode decides, with dynamic first, then fixed, then
        /// as-previous. prevvals is changed in place, so the next call starts from it. Any other
        /// axnum changes nothing.
        /// </summary>
        public static void PRC_CalculateLinearAxis(Plane target, PRC_RobotData robot, PRC_AxVals prevvals, PRC_AxVals currentvals, PRC_GUISettings GUIsettings, int axnum)
        { 
            if (axnum == 0)
            {
                if (!double.IsNaN(currentvals.e01_val))
                {
                    prevvals.e01_val = currentvals.e01_val;
                }
                else if (!GUIsettings.linax_dynamic)
                {
                    if (GUIsettings.linax_fixed)
                    {
                        currentvals.e01_val = GUIsettings.linax_fixed_val;
                        prevvals.e01_val = GUIsettings.linax_fixed_val;
                    }
                    else if (GUIsettings.linax_asprev)
                    {
                        currentvals.e01_val = prevvals.e01_val;
                    }
                }
                else
                {
                    // With an unset target the dynamic value is not recomputed, and the previous
                    // value is carried forward.
                    if (target != Geometry.Plane.Unset)
                    {
                        prevvals.e01_val = PRC_LinAxDynamic(target, robot, prevvals.e01_val, GUIsettings, axnum);
                    }
                    currentvals.e01_val = prevvals.e01_val;
                }
            }
                else if (axnum == 1 )
                {
                    if (!double.IsNaN(currentvals.e02_val))
                    {
                        prevvals.e02_val = currentvals.e02_val;
                    }
                    else if (GUIsettings.linax_dynamic)
                    {
                        if (target != Geometry.Plane.Unset)
                        {
                            prevvals.e02_val = PRC_LinAxDynamic(target, robot, prevvals.e02_val, GUIsettings, axnum);
                        }
                        currentvals.e02_val = prevvals.e02_val;
                    }
                    else if (GUIsettings.linax_fixed)
                    {
                        currentvals.e02_val = GUIsettings.linax_fixed_val;
                        prevvals.e02_val = GUIsettings.linax_fixed_val;
                    }
                    else if (GUIsettings.linax_asprev)
                    {
                        currentvals.e02_val = prevvals.e02_val;
                    }
                }
                else if (axnum == 2)
                {
                    if (!double.IsNaN(currentvals.e03_val))
                    {
                        prevvals.e03_val = currentvals.e03_val;
                    }
                    else if (GUIsettings.linax_dynamic)
                    {
                        if (target != Geometry.Plane.Unset)
                        {
                            prevvals.e03_val = PRC_LinAxDynamic(target, robot, prevvals.e03_val, GUIsettings, axnum);
                        }
                        currentvals.e03_val = prevvals.e03_val;
                    }
                    else if (GUIsettings.linax_fixed)
                    {
                        currentvals.e03_val = GUIsettings.linax_fixed_val;
                        prevvals.e03_val = GUIsettings.linax_fixed_val;
                    }
                    else if (GUIsettings.linax_asprev)
                    {
                        currentvals.e03_val = prevvals.e03_val;
                    }
                }
                else if (axnum == 3)
                 {
                     if (!double.IsNaN(currentvals.e04_val))
                     {
                         prevvals.e04_val = currentvals.e04_val;
                     }
                     else if (GUIsettings.linax_dynamic)
                     {
                         if (target != Geometry.Plane.Unset)
                         {
                             prevvals.e04_val = PRC_LinAxDynamic(target, robot, prevvals.e04_val, GUIsettings, axnum);
                         }
                         currentvals.e04_val = prevvals.e04_val;
                     }
                     else if (GUIsettings.linax_fixed)
                     {
                         currentvals.e04_val = GUIsettings.linax_fixed_val;
                         prevvals.e04_val = GUIsettings.linax_fixed_val;
                     }
                     else
                     {
                         bool currax = GUIsettings.linax_asprev;
                         if (currax)
                         {
                             currentvals.e04_val = prevvals.e04_val;
                         }
                     }
                 }
        }

}
}
