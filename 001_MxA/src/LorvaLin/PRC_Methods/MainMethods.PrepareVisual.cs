/*
 * Turns a slider position into the robot state to draw. It maps the slider onto the command
 * timeline and, when needed, rebuilds the tool path point list. It then returns either one stored
 * command or a new command interpolated between the two commands around that time. AXIS and PTP
 * targets are blended joint by joint, while LIN, CIR and SPL targets get an interpolated tool
 * plane that is solved by inverse kinematics. The tool path buffer passed by reference is replaced
 * when its hash differs from CurrentHash, and refilled whenever the path is rebuilt.
 */
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
	public partial class MainMethods
	{
		/// <summary>
		/// sliderval scales the last command's timestamp, so 0 maps to time 0 and 1 to the end of
		/// the program. cmdlist must be sorted by timestamp for the binary search to be meaningful.
		/// The result bundles the input list, the commands to display, their tool states, the tool
		/// path, the beam states and two indices.
		/// </summary>
		public static PRC_PreVisualOut PRC_PrepareVisual(ref List<PRC_CommandData> cmdlist, double sliderval, PRC_RobotData robot, PRC_GUISettings settings, ref PRC_ToolPathBuffer tpBuffer, long CurrentHash)
		{
			// Starts with one true entry, and the rebuild branch appends one entry per command.
			// After a rebuild it therefore holds Count + 1 values; otherwise it holds only this
			// first entry.
			List<bool> BeamState = new List<bool>();
			BeamState.Add(true);
			List<PRC_ToolpathData> ToolPath = new List<PRC_ToolpathData>();
			// Set from the search result below, and overwritten with the rounded list position
			// when smooth simulation is off.
			int SliderValue = 0;

			// Idx stays 0 unless the tool path is rebuilt with showtoolpath enabled.
			int Idx = 0; int CommandsCount = cmdlist.Count; double maxtime = 0d;
			if (CommandsCount != 0)
				maxtime = cmdlist[CommandsCount - 1].timestamp;
			double curtime = maxtime * sliderval;

			// A buffer whose hash differs from CurrentHash is discarded rather than reused.
			if (tpBuffer.hash != CurrentHash)
				tpBuffer = new PRC_ToolPathBuffer();

			// Binary Search
			PRC_CommandTimeComparer mycomp = new PRC_CommandTimeComparer();
			// The probe carries only curtime as its timestamp; it exists solely to be compared
			// against the list.
			PRC_CommandData CommandData_CommandTimeComparer = new PRC_CommandData();
			CommandData_CommandTimeComparer.timestamp = curtime;
			int Index = cmdlist.BinarySearch(CommandData_CommandTimeComparer, mycomp);
			// List.BinarySearch returns k on an exact hit and the complement of the next larger
			// index on a miss. After complementing, a negative value marks a hit at
			// Math.Abs(Index) - 1, and a non-negative value is the index of the first later
			// command. With timestamps 0, 1, 3 and curtime 1.5, Index becomes 2; with curtime 1,
			// it becomes -2, meaning command 1.
			Index = ~Index;
			// Reaching the end time is forced into the interpolation case between the last two
			// commands, which gives Stepval 1.
			if (curtime == cmdlist[cmdlist.Count - 1].timestamp)
				Index = cmdlist.Count - 1;
			// An exact hit at k reports k + 1; a miss reports the index of the following command.
			SliderValue = Math.Abs(Index);

			bool useStaticTP = true;
			settings.statictoolpath = true;
			// Any external axis of type 1 turns off the static tool path, and the setting is
			// mirrored so the caller sees the same choice.
			for (int x = 0; x < robot.externalaxes.Count; x++)
			{
				if (robot.externalaxes[x].type == 1)
				{
					useStaticTP = false;
					settings.statictoolpath = false;
				}
			}

			int CommandsCount2 = cmdlist.Count;
			// The path is rebuilt for short programs, for a changed hash, or for a non-static
			// path. When none of these applies, the returned ToolPath stays empty and the cached
			// points remain only in tpBuffer.toolPath.
			if (CommandsCount2 < PRC_Static.PRC_GlobalVars.PRC_ToolPathTreshold | tpBuffer.hash != CurrentHash | !useStaticTP)
			{
				for (int j = 0; j < CommandsCount2; j++)
				{
					if (settings.showtoolpath)
					{
						PRC_CommandData TPCmd = cmdlist[j];
						// A point is flagged when the out-of-range index is exactly 1 or the
						// collision index is positive.
						if (TPCmd.cmdtype == PRC_CommandType.PTP | TPCmd.cmdtype == PRC_CommandType.LIN)
						{
							// External tools trace the external tool plane instead of the robot's
							// tool plane.
							if (!TPCmd.LINPTPMove.toolstate.tooldata.isExternal)
								ToolPath.Add(new PRC_ToolpathData(TPCmd.LINPTPMove.pln_tool.Origin, TPCmd.isoutofrange.index_val == 1 || TPCmd.iscollision.index_val > 0, false));
							else
								ToolPath.Add(new PRC_ToolpathData(TPCmd.LINPTPMove.externalToolPln.Origin, TPCmd.isoutofrange.index_val == 1 || TPCmd.iscollision.index_val > 0, false));
						}
						else if (TPCmd.cmdtype == PRC_CommandType.SPL | TPCmd.cmdtype == PRC_CommandType.CIR)
						{
							// Spline and circle moves contribute the origin of every stored plane,
							// not just their end point.
							foreach (var Pln in TPCmd.SPLCIRmove.pln_tool)
							{
								Point3d Pt = Pln.Origin;
								ToolPath.Add(new PRC_ToolpathData(Pt, TPCmd.isoutofrange.index_val == 1 || TPCmd.iscollision.index_val > 0, false));
							}
						}
						else if (TPCmd.cmdtype == PRC_CommandType.AXIS)
						{
							Point3d Pt = TPCmd.PTPAxisMove.pln_tool.Origin;
							// AXIS points are flagged on any non-zero out-of-range index, and they
							// are the only points created with the last argument true.
							ToolPath.Add(new PRC_ToolpathData(Pt, TPCmd.isoutofrange.index_val != 0 || TPCmd.iscollision.index_val > 0, true));
						}

						// Idx records how many path points exist up to and including the slider
						// command. If the first two commands added one point each and j == 1, Idx
						// is 2.
						if (j == SliderValue)
							Idx = ToolPath.Count;
					}
					// Added for every command, even when showtoolpath is off, so BeamState length
					// tracks the command count.
					BeamState.Add(useStaticTP);
				}
				tpBuffer.toolPath = ToolPath;
				tpBuffer.hash = CurrentHash;
			}

			List<PRC_CommandData> CmdList = new List<PRC_CommandData>();
			List<PRC_ToolState> ToolList = new List<PRC_ToolState>();
			// Smooth simulation builds an in-between pose; otherwise the nearest stored command is
			// shown as is.
			if (settings.smoothsim)
			{
				// An exact timestamp hit needs no interpolation, so the stored command is used
				// directly.
				if (Index < 0)
				{
					CmdList.Add(cmdlist[Math.Abs(Index) - 1]);
				}
				else
				{
					PRC_CommandData Cmd1 = cmdlist[Index - 1];
					PRC_CommandData Cmd2 = cmdlist[Index];
					PRC_CommandData NewCmd = new PRC_CommandData();
					NewCmd.additionaldata = Cmd2.additionaldata;
					NewCmd.isoutofrange = Cmd2.isoutofrange;
					// Fraction of the way from Cmd1 to Cmd2: with timestamps 1 and 3 and curtime
					// 1.5, Stepval = 0.5 / 2 = 0.25.
					double Stepval = (curtime - Cmd1.timestamp) / (Cmd2.timestamp - Cmd1.timestamp);

					// Joint moves are blended in axis space, so no inverse kinematics is needed.
					if (Cmd2.cmdtype == PRC_CommandType.AXIS | Cmd2.cmdtype == PRC_CommandType.PTP)
					{
						//JointSim
						PRC_AxVals V1 = new PRC_AxVals();
						// V1 is the joint state at the end of Cmd1; a spline or circle ends at its
						// last axis set, and any other command type leaves the default values.
						PRC_AxVals V2;
						if (Cmd1.cmdtype == PRC_CommandType.AXIS)
							V1 = Cmd1.PTPAxisMove.axisvals;
						else if (Cmd1.cmdtype == PRC_CommandType.PTP | Cmd1.cmdtype == PRC_CommandType.LIN)
							V1 = Cmd1.LINPTPMove.axisvals;
						else if (Cmd1.cmdtype == PRC_CommandType.SPL | Cmd1.cmdtype == PRC_CommandType.CIR)
							V1 = Cmd1.SPLCIRmove.axisvals[Cmd1.SPLCIRmove.axisvals.Count - 1];

						// The new move keeps Cmd2's tool plane, speed, IO and tool state; only its
						// axis values are replaced below.
						PRC_PTPAxismove Ptpmove;
						if (Cmd2.cmdtype == PRC_CommandType.AXIS)
						{
							V2 = Cmd2.PTPAxisMove.axisvals;
							Ptpmove = new PRC_PTPAxismove(Cmd2.PTPAxisMove.pln_tool, Cmd2.PTPAxisMove.statusbit, Cmd2.PTPAxisMove.interpolation, Cmd2.PTPAxisMove.speed, Cmd2.PTPAxisMove.cartesianvals, V2, Cmd2.PTPAxisMove.iostate, Cmd2.PTPAxisMove.toolstate);
						}
						else
						{
							V2 = Cmd2.LINPTPMove.axisvals;
							Ptpmove = new PRC_PTPAxismove(Cmd2.LINPTPMove.pln_tool, Cmd2.LINPTPMove.statusbit, Cmd2.LINPTPMove.interpolation, Cmd2.LINPTPMove.speed, Cmd2.LINPTPMove.cartesianvals, V2, Cmd2.LINPTPMove.iostate, Cmd2.LINPTPMove.toolstate);
						}
						// The in-between pose carries the combined collision and out-of-range
						// flags of both neighbours.
						NewCmd.iscollision = AuxMethods.PRC_CombineCollOOR(Cmd1.iscollision, Cmd2.iscollision);
						NewCmd.isoutofrange = AuxMethods.PRC_CombineCollOOR(Cmd1.isoutofrange, Cmd2.isoutofrange);
						NewCmd.cmdtype = PRC_CommandType.AXIS;
						NewCmd.PTPAxisMove = Ptpmove;

						PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(V1, V2, Stepval);
						NewCmd.PTPAxisMove.axisvals = V3;
						CmdList.Add(NewCmd);
					}
					else if (Cmd2.cmdtype == PRC_CommandType.LIN)
					{
						// The plane and axis values start as placeholders and are filled per Cmd1
						// type below.
						NewCmd.LINPTPMove = new PRC_LINPTPmove(false, Plane.Unset, Cmd2.LINPTPMove.statusbit, "", Cmd2.LINPTPMove.interpolation, Cmd2.LINPTPMove.speed, (PRC_CartesianVals)null, (PRC_AxVals)null, Cmd2.LINPTPMove.iostate, Cmd2.LINPTPMove.toolstate);
						NewCmd.cmdtype = PRC_CommandType.LIN;
						NewCmd.iscollision = AuxMethods.PRC_CombineCollOOR(Cmd1.iscollision, Cmd2.iscollision);
						NewCmd.isoutofrange = AuxMethods.PRC_CombineCollOOR(Cmd1.isoutofrange, Cmd2.isoutofrange);
						List<PRC_CommandData> IKList = new List<PRC_CommandData>();

						if (Cmd1.cmdtype == PRC_CommandType.AXIS)
						{
							// The AXIS plane is rebuilt from its origin and X and Y axes before
							// being blended towards Cmd2's plane.
							Plane P1 = new Plane(Cmd1.PTPAxisMove.pln_tool.Origin, Cmd1.PTPAxisMove.pln_tool.XAxis, Cmd1.PTPAxisMove.pln_tool.YAxis);
							Plane N1 = AuxMethods.PRC_InterpolatePlane(P1, Cmd2.LINPTPMove.pln_tool, Stepval);
							NewCmd.LINPTPMove.pln_tool = N1;
							PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(Cmd1.PTPAxisMove.axisvals, Cmd2.LINPTPMove.axisvals, Stepval);
							NewCmd.LINPTPMove.axisvals = V3;
							// Inverse kinematics runs on a one-item list, and only its first
							// result is read.
							IKList.Add(NewCmd);

							List<PRC_AxVals> AxValsList;
							if (robot.robtype == PRC_KinematicType.robot7dof)
								AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(IKList, robot);
							else
								AxValsList = KinematicMethods.PRC_InverseKinematic(IKList, robot);

							// Axes 1 to 6 come from the inverse kinematics, with axes 4 and 6
							// passed through PRC_AdjustAxval against Cmd1's values; the external
							// axes come from the linear blend V3.
							PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, Cmd1.PTPAxisMove.axisvals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, Cmd1.PTPAxisMove.axisvals.a06_val, 1), V3.e01_val, V3.e02_val, V3.e03_val, V3.e04_val, 0);
							NewCmd.LINPTPMove.axisvals = V5;
							CmdList.Add(NewCmd);
						}
						else if (Cmd1.cmdtype == PRC_CommandType.PTP | Cmd1.cmdtype == PRC_CommandType.LIN)
						{
							Plane N1 = AuxMethods.PRC_InterpolatePlane(Cmd1.LINPTPMove.pln_tool, Cmd2.LINPTPMove.pln_tool, Stepval);
							NewCmd.LINPTPMove.pln_tool = N1;
							PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(Cmd1.LINPTPMove.axisvals, Cmd2.LINPTPMove.axisvals, Stepval);
							NewCmd.LINPTPMove.axisvals = V3;
							IKList.Add(NewCmd);

							List<PRC_AxVals> AxValsList;
							if (robot.robtype == PRC_KinematicType.robot7dof)
								AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(IKList, robot);
							else
								AxValsList = KinematicMethods.PRC_InverseKinematic(IKList, robot);

							PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, Cmd1.LINPTPMove.axisvals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, Cmd1.LINPTPMove.axisvals.a06_val, 1), V3.e01_val, V3.e02_val, V3.e03_val, V3.e04_val, 0);
							NewCmd.LINPTPMove.axisvals = V5;
							CmdList.Add(NewCmd);
						}
						else if (Cmd1.cmdtype == PRC_CommandType.SPL | Cmd1.cmdtype == PRC_CommandType.CIR)
						{
							// A spline or circle predecessor is blended from its last tool plane.
							Plane N1 = AuxMethods.PRC_InterpolatePlane(Cmd1.SPLCIRmove.pln_tool[Cmd1.SPLCIRmove.pln_tool.Count - 1], Cmd2.LINPTPMove.pln_tool, Stepval);
							NewCmd.LINPTPMove.pln_tool = N1;
							PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(Cmd1.SPLCIRmove.axisvals[Cmd1.SPLCIRmove.pln_tool.Count - 1], Cmd2.LINPTPMove.axisvals, Stepval);
							NewCmd.LINPTPMove.axisvals = V3;
							IKList.Add(NewCmd);

							List<PRC_AxVals> AxValsList;
							if (robot.robtype == PRC_KinematicType.robot7dof)
								AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(IKList, robot);
							else
								AxValsList = KinematicMethods.PRC_InverseKinematic(IKList, robot);

							PRC_AxVals LastAxVals = Cmd1.SPLCIRmove.axisvals[Cmd1.SPLCIRmove.axisvals.Count - 1];
							PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, LastAxVals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, LastAxVals.a06_val, 1), V3.e01_val, V3.e02_val, V3.e03_val, V3.e04_val, 0);
							NewCmd.LINPTPMove.axisvals = V5;
							CmdList.Add(NewCmd);
						}
					}
					else if (Cmd2.cmdtype == PRC_CommandType.CIR)
					{
						// The circle is shown as a LIN move that uses the first entry of the
						// circle's speed list.
						NewCmd.LINPTPMove = new PRC_LINPTPmove(false, Plane.Unset, Cmd2.SPLCIRmove.statusbit, "", Cmd2.SPLCIRmove.interpolation, Cmd2.SPLCIRmove.speed[0], (PRC_CartesianVals)null, (PRC_AxVals)null, Cmd2.SPLCIRmove.iostate, Cmd2.SPLCIRmove.toolstate);
						NewCmd.cmdtype = PRC_CommandType.LIN;
						NewCmd.iscollision = AuxMethods.PRC_CombineCollOOR(Cmd1.iscollision, Cmd2.iscollision);
						NewCmd.isoutofrange = AuxMethods.PRC_CombineCollOOR(Cmd1.isoutofrange, Cmd2.isoutofrange);
						List<PRC_CommandData> IKList = new List<PRC_CommandData>();

						// Calculating the parameter on wich the point on the polyline should placed 
						double L = Cmd2.SPLCIRmove.spline.Length - 1d;
						// The spline parameter scales with Stepval. For example, a Length of 11
						// and a Stepval of 0.3 give parameter 3.0.
						double Z = L * Stepval;
						Point3d mypt = Cmd2.SPLCIRmove.spline.PointAt(Z);

						// Orientation and axis seed are blended towards the circle's final plane
						// and axis set.
						Plane LastPln = Cmd2.SPLCIRmove.pln_tool[Cmd2.SPLCIRmove.pln_tool.Count - 1];
						PRC_AxVals LastCirAxVals = Cmd2.SPLCIRmove.axisvals[Cmd2.SPLCIRmove.pln_tool.Count - 1];

						if (Cmd1.cmdtype == PRC_CommandType.AXIS)
						{
							Plane P1 = new Plane(Cmd1.PTPAxisMove.pln_tool.Origin, Cmd1.PTPAxisMove.pln_tool.XAxis, Cmd1.PTPAxisMove.pln_tool.YAxis);
							// Only the orientation comes from this blend; the position is taken
							// from the circle's spline point.
							Plane N1 = AuxMethods.PRC_InterpolatePlane(P1, LastPln, Stepval);
							N1.Origin = mypt; //Auf Polylinie setzen
							NewCmd.LINPTPMove.pln_tool = N1;
							PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(Cmd1.PTPAxisMove.axisvals, LastCirAxVals, Stepval);
							NewCmd.LINPTPMove.axisvals = V3;
							IKList.Add(NewCmd);

							List<PRC_AxVals> AxValsList;
							if (robot.robtype == PRC_KinematicType.robot7dof)
								AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(IKList, robot);
							else
								AxValsList = KinematicMethods.PRC_InverseKinematic(IKList, robot);

							PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, Cmd1.PTPAxisMove.axisvals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, Cmd1.PTPAxisMove.axisvals.a06_val, 1), V3.e01_val, V3.e02_val, V3.e03_val, V3.e04_val, 0);
							NewCmd.LINPTPMove.axisvals = V5;
							CmdList.Add(NewCmd);
						}
						else if (Cmd1.cmdtype == PRC_CommandType.PTP | Cmd1.cmdtype == PRC_CommandType.LIN)
						{
							Plane N1 = AuxMethods.PRC_InterpolatePlane(Cmd1.LINPTPMove.pln_tool, LastPln, Stepval);
							N1.Origin = mypt; //Auf Polylinie setzen
							NewCmd.LINPTPMove.pln_tool = N1;
							PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(Cmd1.LINPTPMove.axisvals, LastCirAxVals, Stepval);
							NewCmd.LINPTPMove.axisvals = V3;
							IKList.Add(NewCmd);

							List<PRC_AxVals> AxValsList;
							if (robot.robtype == PRC_KinematicType.robot7dof)
								AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(IKList, robot);
							else
								AxValsList = KinematicMethods.PRC_InverseKinematic(IKList, robot);

							PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, Cmd1.LINPTPMove.axisvals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, Cmd1.LINPTPMove.axisvals.a06_val, 1), V3.e01_val, V3.e02_val, V3.e03_val, V3.e04_val, 0);
							NewCmd.LINPTPMove.axisvals = V5;
							CmdList.Add(NewCmd);
						}
						else if (Cmd1.cmdtype == PRC_CommandType.SPL | Cmd1.cmdtype == PRC_CommandType.CIR)
						{
							Plane N1 = AuxMethods.PRC_InterpolatePlane(Cmd1.SPLCIRmove.pln_tool[Cmd1.SPLCIRmove.pln_tool.Count - 1], LastPln, Stepval);
							N1.Origin = mypt; //Auf Polylinie setzen
							NewCmd.LINPTPMove.pln_tool = N1;
							PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(Cmd1.SPLCIRmove.axisvals[Cmd1.SPLCIRmove.pln_tool.Count - 1], LastCirAxVals, Stepval);
							NewCmd.LINPTPMove.axisvals = V3;
							IKList.Add(NewCmd);

							List<PRC_AxVals> AxValsList;
							if (robot.robtype == PRC_KinematicType.robot7dof)
								AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(IKList, robot);
							else
								AxValsList = KinematicMethods.PRC_InverseKinematic(IKList, robot);

							PRC_AxVals LastAxVals = Cmd1.SPLCIRmove.axisvals[Cmd1.SPLCIRmove.axisvals.Count - 1];
							PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, LastAxVals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, LastAxVals.a06_val, 1), V3.e01_val, V3.e02_val, V3.e03_val, V3.e04_val, 0);
							NewCmd.LINPTPMove.axisvals = V5;
							CmdList.Add(NewCmd);
						}
					}
					else if (Cmd2.cmdtype == PRC_CommandType.SPL)
					{
						Plane mw;
						// The spline point is emitted as a PTP command seeded with the spline's
						// first axis set.
						NewCmd.LINPTPMove = new PRC_LINPTPmove(false, Plane.Unset, Cmd2.SPLCIRmove.statusbit, "", Cmd2.SPLCIRmove.interpolation, Cmd2.SPLCIRmove.speed[0], (PRC_CartesianVals)null, Cmd2.SPLCIRmove.axisvals[0], Cmd2.SPLCIRmove.iostate, Cmd2.SPLCIRmove.toolstate);
						NewCmd.cmdtype = PRC_CommandType.PTP;
						NewCmd.iscollision = AuxMethods.PRC_CombineCollOOR(Cmd1.iscollision, Cmd2.iscollision);
						NewCmd.isoutofrange = AuxMethods.PRC_CombineCollOOR(Cmd1.isoutofrange, Cmd2.isoutofrange);

						// Creating additional Point
						List<PRC_CommandData> cmdlistTemp = new List<PRC_CommandData>();

						// Calculating the parameter on wich the point on the polyline should placed 
						double L = Cmd2.SPLCIRmove.spline.Length - 1d;
						double Z = L * Stepval;
						Point3d mypt = Cmd2.SPLCIRmove.spline.PointAt(Z);

						//calc time percentage
						List<double> aux = new List<double>();
						// Each stored plane is located on the spline by the parameter of its
						// origin, which gives the breakpoints for the search.
						foreach (var item in Cmd2.SPLCIRmove.pln_tool)
							aux.Add(Cmd2.SPLCIRmove.spline.ClosestParameter(item.Origin, false));
						var valueList = aux.ToArray();

						// A first plane found at the end parameter is moved to 0, so the
						// breakpoints stay ascending for Array.BinarySearch.
						if (valueList[0] == Cmd2.SPLCIRmove.spline.Length - 1d)
							valueList[0] = 0d;

						int PlnIndex = Array.BinarySearch(valueList, Z);
						// The same complement scheme applies: a negative value means Z equals
						// breakpoint Math.Abs(PlnIndex) - 1; otherwise it is the first breakpoint
						// above Z.
						PlnIndex = ~PlnIndex;
						double PlnStep = 0d;
						if (PlnIndex < 0)
						{
							// An exact hit at k yields index k + 1, capped at the last plane, and
							// PlnStep stays 0.
							PlnIndex = Math.Abs(PlnIndex);
							bool loopcase = PlnIndex >= Cmd2.SPLCIRmove.pln_tool.Count;
							if (loopcase)
								PlnIndex = Cmd2.SPLCIRmove.pln_tool.Count - 1;
							mw = Cmd2.SPLCIRmove.pln_tool[Math.Abs(PlnIndex)];
						}
						else if (PlnIndex == valueList.Length)	// making sure that the simulation endpoint will also appear in the output
						{
							// When Z lies past the last breakpoint, the last two planes are
							// blended. With breakpoints 4 and 8 and a Z of 9, PlnStep is 1.25, and
							// PlnIndex moves to the last plane.
							Plane current = Cmd2.SPLCIRmove.pln_tool[PlnIndex - 2];
							Plane next = Cmd2.SPLCIRmove.pln_tool[PlnIndex - 1];
							PlnStep = (Z - aux[PlnIndex - 2]) / (aux[PlnIndex - 1] - aux[PlnIndex - 2]);
							PlnIndex = PlnIndex - 1;
							mw = AuxMethods.PRC_InterpolatePlane(current, next, PlnStep);
						}
						else
						{
							// When Z lies before the first breakpoint, the first pair of planes is
							// used.
							if (PlnIndex == 0)
								PlnIndex = 1;
							Plane current = Cmd2.SPLCIRmove.pln_tool[PlnIndex - 1];
							Plane next = Cmd2.SPLCIRmove.pln_tool[PlnIndex];
							// With breakpoints 2 and 6 and a Z of 3, PlnStep is 0.25.
							PlnStep = (Z - aux[PlnIndex - 1]) / (aux[PlnIndex] - aux[PlnIndex - 1]);
							mw = AuxMethods.PRC_InterpolatePlane(current, next, PlnStep);
						}

						mw.Origin = mypt; //Auf Polylinie setzen
						NewCmd.LINPTPMove.pln_tool = mw;

						// Axis values are blended over the same pair of planes and the same
						// fraction as the orientation.
						PRC_AxVals V1 = Cmd2.SPLCIRmove.axisvals[PlnIndex - 1];
						PRC_AxVals V2 = Cmd2.SPLCIRmove.axisvals[PlnIndex];
						PRC_AxVals V3 = AuxMethods.PRC_InterpolateAxVals(V1, V2, PlnStep);
						NewCmd.LINPTPMove.axisvals = V3;
						cmdlistTemp.Add(NewCmd);

						List<PRC_AxVals> AxValsList;
						if (robot.robtype == PRC_KinematicType.robot7dof)
							AxValsList = iiwaSunriseMethods.PRC_iiwa_InverseKinematic(cmdlistTemp, robot);
						else
							AxValsList = KinematicMethods.PRC_InverseKinematic(cmdlistTemp, robot);

						// The joint state at the end of Cmd1 serves as the reference for adjusting
						// axes 4 and 6.
						PRC_AxVals RefAxVals;
						if (Cmd1.cmdtype == PRC_CommandType.AXIS)
							RefAxVals = Cmd1.PTPAxisMove.axisvals;
						else if (Cmd1.cmdtype == PRC_CommandType.SPL | Cmd1.cmdtype == PRC_CommandType.CIR)
							RefAxVals = Cmd1.SPLCIRmove.axisvals[Cmd1.SPLCIRmove.axisvals.Count - 1];
						else
							RefAxVals = Cmd1.LINPTPMove.axisvals;
						// Unlike the other branches, the external axes here come from the
						// inverse-kinematics result rather than from the linear blend.
						PRC_AxVals V5 = new PRC_AxVals(AxValsList[0].a01_val, AxValsList[0].a02_val, AxValsList[0].a03_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a04_val, RefAxVals.a04_val, 1), AxValsList[0].a05_val, AuxMethods.PRC_AdjustAxval(AxValsList[0].a06_val, RefAxVals.a06_val, 1), AxValsList[0].e01_val, AxValsList[0].e02_val, AxValsList[0].e03_val, AxValsList[0].e04_val, 0);
						NewCmd.LINPTPMove.axisvals = V5;
						CmdList.Add(NewCmd);
					}
				}

				// With showallpos, every stored command follows the interpolated one in the
				// display list.
				if (settings.showallpos)
					CmdList.AddRange(cmdlist);

				// ToolList gets one tool state per displayed command of a known type, in the same
				// order.
				foreach (var item in CmdList)
				{
					if (item.cmdtype == PRC_CommandType.AXIS)
						ToolList.Add(item.PTPAxisMove.toolstate); //Toolstate for Trail
					else if (item.cmdtype == PRC_CommandType.PTP | item.cmdtype == PRC_CommandType.LIN)
						ToolList.Add(item.LINPTPMove.toolstate); //Toolstate for Trail
					else if (item.cmdtype == PRC_CommandType.SPL | item.cmdtype == PRC_CommandType.CIR)
						ToolList.Add(item.SPLCIRmove.toolstate); //Toolstate for Trail
				}

				// The reachability check runs only on the smooth-simulation list and may change it
				// through ref.
				PRC_CheckReachability(ref CmdList, robot, settings);
			}
			else
			{
				// Convert.ToInt32 rounds to the nearest integer and takes the even one on a tie.
				// With 5 commands, a sliderval of 0.5 gives 2, and 0.625 gives 2.5, which also
				// becomes 2.
				int CmdPos = Convert.ToInt32((cmdlist.Count - 1) * sliderval);
				SliderValue = CmdPos;
				CmdList.Add(cmdlist[CmdPos]);

				foreach (var item in CmdList)
				{
					if (item.cmdtype == PRC_CommandType.AXIS)
						ToolList.Add(item.PTPAxisMove.toolstate); //Toolstate for Trail
					else if (item.cmdtype == PRC_CommandType.PTP | item.cmdtype == PRC_CommandType.LIN)
						ToolList.Add(item.LINPTPMove.toolstate); //Toolstate for Trail
					else if (item.cmdtype == PRC_CommandType.SPL | item.cmdtype == PRC_CommandType.CIR)
						ToolList.Add(item.SPLCIRmove.toolstate); //Toolstate for Trail
				}
			}

			// The original list is returned next to the display list, so the caller gets both the
			// full program and the current pose.
			PRC_PreVisualOut Return = new PRC_PreVisualOut(cmdlist, CmdList, ToolList, ToolPath, BeamState, SliderValue, Idx);
			return Return;
		}
	}
}
