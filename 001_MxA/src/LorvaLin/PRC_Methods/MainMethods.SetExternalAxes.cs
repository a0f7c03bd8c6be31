/*
 * Fills in external-axis values for every command of a robot program and prepares each external
 * axis's geometry. Linear axes (type 0) get a travel line mapped into the robot frame, while types
 * 1 and 2 get preview meshes appended to their geometry list. The command loop then visits the
 * axes ordered by type, highest first, and calls the rotary solver for type 1 and the linear
 * solver for types 0 and 2 on every target plane of the command. Each rotary angle rotates the
 * command's planes, and the last axis visited for a command stores its axis values as the
 * reference for the next command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_MathSharpDX;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {
        /// <summary>
        /// Works on the command list in place. When any external axis exists, commanddata must hold
        /// at least one command whose PTPAxisMove is set, because its axis values are the starting
        /// reference.
        /// </summary>
        public static void PRC_SetExternalAxes(ref List<PRC_CommandData> commanddata,
            PRC_RobotData robot,
            PRC_ToolData tool,
            PRC_GUISettings GUIsettings)
        {
            // With no external axes, the commands and robot are left untouched.
            if (robot.externalaxes.Count > 0)
            {
                // Set default AxVal
                PRC_AxVals curraxval = new PRC_AxVals(commanddata[0].PTPAxisMove.axisvals);

                var commandcount = commanddata.Count;
                var axcount = robot.externalaxes.Count;

                // init types list
                var types = new List<int>();

                // rp starts as the robot base plane and is replaced below by a rotary axis root
                // plane; linear axis lines are finally expressed relative to it.
                var rp = AuxMethods.PRC_CartToPLN(robot.robotbase);
                var rplnaux = AuxMethods.PRC_ClonePLN(rp);

                // collect axis types and find rotary base pln
                for (var p = 0; p < axcount; p++)
                {
                    // types keeps the index of externalaxes, which the sort below relies on to
                    // recover axis indices.
                    types.Add(robot.externalaxes[p].type);
                    if (robot.externalaxes[p].type == 1)
                    {
                        // If several type 1 axes exist, the last one in the list wins.
                        rp = robot.externalaxes[p].rootpln;
                    }
                }

                // prepare the geometry of the external axes
                for (var s = 0; s < axcount; s++)
                {
                    if (robot.externalaxes[s].type == 0)
                    {
                        // The line spans the axis travel along its unit direction, e.g. normal
                        // (1,0,0), rangemin -500 and rangemax 1500 give (-500,0,0) to (1500,0,0).
                        var axndir = new Point3d(robot.externalaxes[s].axisdir.Normal.X * robot.externalaxes[s].rangemin,
                            robot.externalaxes[s].axisdir.Normal.Y * robot.externalaxes[s].rangemin,
                            robot.externalaxes[s].axisdir.Normal.Z * robot.externalaxes[s].rangemin);
                        var axxdir = new Point3d(robot.externalaxes[s].axisdir.Normal.X * robot.externalaxes[s].rangemax,
                            robot.externalaxes[s].axisdir.Normal.Y * robot.externalaxes[s].rangemax,
                            robot.externalaxes[s].axisdir.Normal.Z * robot.externalaxes[s].rangemax);
                        var line = new Line(axndir, axxdir);

                        // move the line to the axis origin
                        var movemat = Transform.Translation((Vector3d)robot.externalaxes[s].axisdir.Origin);
                        // Continuing the example, an axis origin of (100,0,0) shifts the line to
                        // run from (-400,0,0) to (1600,0,0).
                        line.Transform(movemat);

                        // convert those points to real system
                        var tomat = Transform.ChangeBasis(Plane.WorldXY, rp);
                        // The frame at robroot's origin keeps the world X and Y directions, so
                        // only its position differs from WorldXY.
                        var rootpln = new Plane(robot.robroot.Origin, Vector3d.XAxis, Vector3d.YAxis);
                        var rootmat = Transform.ChangeBasis(rootpln, Plane.WorldXY);
                        // rootmat must run before tomat: the line is first taken from the robroot
                        // frame into world coordinates, then from world into rp.
                        line.Transform(rootmat);
                        line.Transform(tomat);
                        robot.externalaxes[s].linaxline = line;
                    }
                    else if (robot.externalaxes[s].type == 1)
                    {
                        var basepln = AuxMethods.PRC_CartToPLN(robot.robotbase);
                        // Only meshes with at least one face are used; they are placed from
                        // WorldXY onto the robot base plane before being appended.
                        if (robot.externalaxes[s].prevgeo != null && robot.externalaxes[s].prevgeo.faces.Count > 0)
                        {
                            var geomat = Transform.PlaneToPlane(Plane.WorldXY, basepln);
                            var geo = robot.externalaxes[s].prevgeo.DuplicateMesh();
                            geo.Transform(geomat);
                            geo.Bake();
                            // extaxgeo must already hold an entry at index 0, or this append
                            // fails.
                            robot.externalaxes[s].extaxgeo[0].Append(geo);
                        }
                    }
                    else if (robot.externalaxes[s].type == 2)
                    {
                        // Type 2 tests DisjointMeshCount rather than faces, and its mesh is
                        // appended without any transform.
                        if (robot.externalaxes[s].prevgeo != null && robot.externalaxes[s].prevgeo.DisjointMeshCount > 0)
                        {
                            var geo = robot.externalaxes[s].prevgeo.DuplicateMesh();
                            robot.externalaxes[s].extaxgeo[0].Append(geo);
                        }
                    }
                }

                // Pairs (index, type) are sorted by type, and OrderBy keeps equal types in index
                // order. For types [0,1,0] this gives keys [0,2,1], which the reversal turns into
                // [1,2,0]: the rotary axis first, then linear axes 2 and 0.
                var axisindices = types.Select((x, ind) => new KeyValuePair<int, int>(ind, x))
                    .OrderBy(x => x.Value).ToList();
                var axann = axisindices.Select(x => x.Key).ToList();
                axann.Reverse();

                // get rob pln and set it to WorldXY
                var robpln = AuxMethods.PRC_CartToPLN(robot.robotbase);
                // normrobpln is WorldXY expressed in the robot base frame; rotary axis directions
                // and the rotation centre are taken from it.
                var normrobpln = Plane.WorldXY;
                var convertmat = Transform.ChangeBasis(robpln, Plane.WorldXY);
                normrobpln.Transform(convertmat);

                // Commands are processed in list order because each one uses the previous
                // command's axis values as its reference.
                for (var i = 0; i < commandcount; i++)
                {
                    // request matching plns
                    var plns = new List<Plane>();

                    if (commanddata[i].cmdtype == PRC_CommandType.LIN ||
                        commanddata[i].cmdtype == PRC_CommandType.PTP)
                    {
                        // Clones are used so the rotations below change plns rather than the
                        // command's stored tool plane.
                        plns.Add(AuxMethods.PRC_ClonePLN(commanddata[i].LINPTPMove.pln_tool));
                    }
                    else if (commanddata[i].cmdtype == PRC_CommandType.AXIS)
                    {
                        // AXIS commands have no tool plane, so Plane.Unset keeps plns[0] available
                        // for the solver calls. Command types not listed here leave plns empty and
                        // get no solver call.
                        plns.Add(Plane.Unset);
                    }
                    else if (commanddata[i].cmdtype == PRC_CommandType.SPL ||
                             commanddata[i].cmdtype == PRC_CommandType.CIR)
                    {
                        // SPL and CIR moves carry one tool plane per sub-point, and each gets its
                        // own entry at the same index as its axisvals.
                        for (var k = 0; k < commanddata[i].SPLCIRmove.pln_tool.Count; k++)
                        {
                            plns.Add(AuxMethods.PRC_ClonePLN(commanddata[i].SPLCIRmove.pln_tool[k]));
                        }
                    }

                    // Axes run in the axann order, so rotary results are applied to plns before
                    // lower-type axes read them.
                    for (var j = 0; j < axcount; j++)
                    {
                        if (robot.externalaxes[axann[j]].type == 0 || robot.externalaxes[axann[j]].type == 2)
                        {
                            if (commanddata[i].cmdtype == PRC_CommandType.LIN ||
                                commanddata[i].cmdtype == PRC_CommandType.PTP)
                            {
                                // curraxval holds the previous command's values (or the start
                                // values for the first command), not values from earlier axes of
                                // this command.
                                KinematicMethods.PRC_CalculateLinearAxis(plns[0], robot, curraxval,
                                    commanddata[i].LINPTPMove.axisvals, GUIsettings, axann[j]);

                                // The reference is refreshed only after the last axis in axann, so
                                // every axis of a command sees the same curraxval.
                                if (j == axcount - 1)
                                {
                                    // set curraxval
                                    curraxval = new PRC_AxVals(commanddata[i].LINPTPMove.axisvals);
                                }
                            }
                            else if (commanddata[i].cmdtype == PRC_CommandType.AXIS)
                            {
                                KinematicMethods.PRC_CalculateLinearAxis(plns[0], robot, curraxval,
                                    commanddata[i].PTPAxisMove.axisvals, GUIsettings, axann[j]);

                                if (j == axcount - 1)
                                {
                                    // set curraxval
                                    curraxval = new PRC_AxVals(commanddata[i].PTPAxisMove.axisvals);
                                }
                            }
                            else if (commanddata[i].cmdtype == PRC_CommandType.SPL ||
                                     commanddata[i].cmdtype == PRC_CommandType.CIR)
                            {
                                for (var k = 0; k < commanddata[i].SPLCIRmove.pln_tool.Count; k++)
                                {
                                    // Each sub-point is solved against the same curraxval, not
                                    // against the sub-point before it.
                                    KinematicMethods.PRC_CalculateLinearAxis(plns[k], robot, curraxval,
                                        commanddata[i].SPLCIRmove.axisvals[k], GUIsettings, axann[j]);
                                }

                                // The last sub-point's values become the reference for the next
                                // command.
                                if (j == axcount - 1)
                                {
                                    // set curraxval
                                    curraxval =
                                        new PRC_AxVals(
                                            commanddata[i].SPLCIRmove.axisvals[commanddata[i].SPLCIRmove.axisvals.Count - 1]);
                                }
                            }
                        }
                        else if (robot.externalaxes[axann[j]].type == 1)
                        {
                            // rotval stays 0 if the command type matches none of the branches.
                            // rotvals is filled only for SPL/CIR, one angle per sub-point.
                            var rotval = 0d;
                            var rotvals = new List<double>();

                            if (commanddata[i].cmdtype == PRC_CommandType.LIN ||
                                commanddata[i].cmdtype == PRC_CommandType.PTP)
                            {
                                rotval = KinematicMethods.PRC_CalculateRotaryAxis(plns[0], robot, curraxval,
                                    commanddata[i].LINPTPMove.axisvals, GUIsettings, axann[j]);

                                if (j == axcount - 1)
                                {
                                    // set curraxval
                                    curraxval = new PRC_AxVals(commanddata[i].LINPTPMove.axisvals);
                                }
                            }
                            else if (commanddata[i].cmdtype == PRC_CommandType.AXIS)
                            {
                                rotval = KinematicMethods.PRC_CalculateRotaryAxis(plns[0], robot, curraxval,
                                    commanddata[i].PTPAxisMove.axisvals, GUIsettings, axann[j]);

                                if (j == axcount - 1)
                                {
                                    // set curraxval
                                    curraxval = new PRC_AxVals(commanddata[i].PTPAxisMove.axisvals);
                                }
                            }
                            else if (commanddata[i].cmdtype == PRC_CommandType.SPL ||
                                     commanddata[i].cmdtype == PRC_CommandType.CIR)
                            {
                                for (var k = 0; k < commanddata[i].SPLCIRmove.pln_tool.Count; k++)
                                {
                                    rotval = KinematicMethods.PRC_CalculateRotaryAxis(plns[k], robot, curraxval,
                                        commanddata[i].SPLCIRmove.axisvals[k], GUIsettings, axann[j]);
                                    rotvals.Add(rotval);
                                }

                                if (j == axcount - 1)
                                {
                                    // set curraxval
                                    curraxval =
                                        new PRC_AxVals(
                                            commanddata[i].SPLCIRmove.axisvals[commanddata[i].SPLCIRmove.axisvals.Count - 1]);
                                }
                            }

                            // rotate all planes around the rotary axis
                            for (var k = 0; k < plns.Count; k++)
                            {
                                // Components are cast to float before the vector is built, so the
                                // direction carries single precision.
                                var singleaxdir = new Vector3d((float)robot.externalaxes[axann[j]].axisdir.Normal.X,
                                    (float)robot.externalaxes[axann[j]].axisdir.Normal.Y,
                                    (float)robot.externalaxes[axann[j]].axisdir.Normal.Z);
                                // The axis direction is moved from WorldXY onto normrobpln so it
                                // points the right way in the robot base frame.
                                var chmat = Transform.PlaneToPlane(Plane.WorldXY, normrobpln);
                                singleaxdir = singleaxdir.Transform(chmat);

                                // Angles are in degrees and converted to radians, e.g. 90 becomes
                                // PI/2. SPL/CIR planes use their own angle from rotvals;
                                // single-plane commands use rotval. The pivot is normrobpln's
                                // origin.
                                var rotmat = Transform.Rotation((k < rotvals.Count ? rotvals[k] : rotval) / 180 * Math.PI, singleaxdir,
                                    normrobpln.Origin);
                                // plns is reused by the axes that follow in axann for this
                                // command.
                                plns[k].Transform(rotmat);
                            }
                        }
                    }
                }
            }
        }
    }
}
