/*
 * Aligns this robot's command timeline with a partner robot's through a shared dictionary of sync
 * data keyed by robot name, and strips team sync markers from a command list. The synchronizing
 * method first publishes this robot's marker timeline with a hash, then stores the partner's hash
 * as an acknowledgement. Only when each side's stored partner hash equals the other's current hash
 * does it rebuild the command list. The rebuild inserts hold commands and stretches moves so
 * markers line up with the partner's, and reports the outcome through the shared CalcDone flag. A
 * call made before the partner has published sets CalcDone false and leaves the list unchanged.
 */
using System.Collections.Generic;
using System.Linq;

namespace LorvaLin.PRC_Methods
{
	public class RoboTeamMethods
	{
		/// <summary>
		/// On success cmds is replaced by the aligned list. It is left unchanged on an unfinished
		/// handshake or a marker count mismatch, and set to null when a marker's RTID differs from
		/// the partner's marker at the same position. currenthash becomes this robot's published
		/// ownhash.
		/// </summary>
		public static void PRC_SynchronizeRobots(ref System.Collections.Generic.List<LorvaLin.PRC_Classes.PRC_CommandData> cmds, LorvaLin.PRC_Classes.PRC_GUISettings settings, long currenthash)
		{
			LorvaLin.PRC_Classes.PRC_RTSyncData otherData = null;
			// TryGetValue leaves otherData null when the partner has no entry, and every later
			// null check relies on that.
			LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal.TryGetValue(settings.rt_otherrob, out otherData);
			LorvaLin.PRC_Classes.PRC_RTSyncData ownData = new LorvaLin.PRC_Classes.PRC_RTSyncData();
			if (LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal.ContainsKey(settings.rt_thisrob))
			{
				ownData = LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob];
			}

			int rtCount = 0;
			// Publish our timeline while the other robot is missing or its stored otherhash differs
			// from our hash. Every command gets an entry so that indices match the command list.
			if (otherData == null || ownData.ownhash != otherData.otherhash)
			{
				List<LorvaLin.PRC_Classes.PRC_RTSyncObject> syncObjects = new List<LorvaLin.PRC_Classes.PRC_RTSyncObject>();
				for (int i = 0; i < cmds.Count; i++)
				{
					if (cmds[i].cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.ROBOTEAM)
					{
						// A marker on the first command is published at time 0 instead of its own
						// timestamp.
						if (i > 0)
						{
							syncObjects.Add(new LorvaLin.PRC_Classes.PRC_RTSyncObject(cmds[i].RoboTeamCMD.synctype, cmds[i].timestamp, cmds[i].RoboTeamCMD.RTID));
						}
						else
						{
							syncObjects.Add(new LorvaLin.PRC_Classes.PRC_RTSyncObject(cmds[i].RoboTeamCMD.synctype, 0d, cmds[i].RoboTeamCMD.RTID));
						}
						rtCount++;
					}
					else
					{
						// Non-marker commands are published as NOSYNC with an empty RTID, so the
						// partner's MOVE branch can read the entry after a marker as the end of
						// that move.
						syncObjects.Add(new LorvaLin.PRC_Classes.PRC_RTSyncObject(LorvaLin.PRC_Classes.PRC_RTSyncType.NOSYNC, cmds[i].timestamp, ""));
					}
				}
				ownData = new LorvaLin.PRC_Classes.PRC_RTSyncData(syncObjects, currenthash);
				LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob] = ownData;
				if (otherData != null)
				{
					// Copying the partner's ownhash into our otherhash acknowledges the partner
					// timeline just read.
					LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob].otherhash = otherData.ownhash;
				}
			}
			else
			{
				// The published timeline is unchanged, so only the marker count is needed for the
				// check further down.
				for (int j = 0; j < cmds.Count; j++)
				{
					if (cmds[j].cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.ROBOTEAM)
					{
						rtCount++;
					}
				}
				if (otherData != null)
				{
					LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob].otherhash = otherData.ownhash;
				}
			}

			bool otherMissing = otherData == null || LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_otherrob] == null;
			if (otherMissing)
			{
				LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob].CalcDone = false;
				return;
			}

			// Both acknowledgements must agree: each side has seen the other's current hash.
			// Otherwise the method returns with cmds and CalcDone untouched.
			if (!(ownData.ownhash == otherData.otherhash & ownData.otherhash == otherData.ownhash))
			{
				return;
			}

			// syncPos walks the partner's marker positions in step with our markers. otherShift is
			// delay added to partner times, ownShift is delay added to ours, and idShift is added
			// to cmdids after insertions.
			List<int> syncIndices = new List<int>();
			int syncPos = 0;
			double otherShift = 0d;
			double ownShift = 0d;
			int idShift = 0;
			for (int k = 0; k < otherData.RTSyncObjects.Count; k++)
			{
				if (otherData.RTSyncObjects[k].RTSyncType != LorvaLin.PRC_Classes.PRC_RTSyncType.NOSYNC)
				{
					syncIndices.Add(k);
				}
			}

			// Both robots must have the same number of markers, otherwise no pairing is attempted.
			if (syncIndices.Count != rtCount)
			{
				LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob].CalcDone = false;
				return;
			}

			// Marker commands themselves are never copied into result, so they vanish from the
			// output.
			List<LorvaLin.PRC_Classes.PRC_CommandData> result = new List<LorvaLin.PRC_Classes.PRC_CommandData>();
			for (int n = 0; n < cmds.Count; n++)
			{
				if (cmds[n].cmdtype == LorvaLin.PRC_Classes.PRC_CommandType.ROBOTEAM)
				{
					if (cmds[n].RoboTeamCMD.RTID != otherData.RTSyncObjects[syncIndices[syncPos]].RTID)
					{
						cmds = null;
						return;
					}

					if (cmds[n].RoboTeamCMD.synctype == LorvaLin.PRC_Classes.PRC_RTSyncType.MOVE)
					{
						double otherStart = otherData.RTSyncObjects[syncIndices[syncPos]].RTTime + otherShift;
						// Example: the other marker is at 5 s, ours at 3 s, with no shift yet. A
						// hold of the previous command goes in at 5 s and ownShift becomes 2. If
						// the other's move lasts 4 s against our 3 s, the move is stretched by 1
						// and ownShift becomes 3. A marker on the first command has no previous
						// command to hold, so only the shift is applied.
						if (otherStart > cmds[n].timestamp + ownShift)
						{
							double wait = otherStart - (cmds[n].timestamp + ownShift);
							if (n > 0)
							{
								LorvaLin.PRC_Classes.PRC_CommandData hold = new LorvaLin.PRC_Classes.PRC_CommandData(cmds[n - 1]);
								hold.timestamp = cmds[n].timestamp + wait + ownShift;
								idShift++;
								hold.cmdid += idShift;
								result.Add(hold);
							}
							ownShift += wait;
						}
						else
						{
							otherShift += cmds[n].timestamp + ownShift - otherStart;
						}

						// A MOVE marker must be followed by a command in both lists. The partner's
						// move duration runs from its marker to the next timeline entry.
						double otherDuration = otherData.RTSyncObjects[syncIndices[syncPos] + 1].RTTime - otherData.RTSyncObjects[syncIndices[syncPos]].RTTime;
						double ownDuration = cmds[n + 1].timestamp - cmds[n].timestamp;
						if (otherDuration > ownDuration)
						{
							LorvaLin.PRC_Classes.PRC_CommandData stretched = new LorvaLin.PRC_Classes.PRC_CommandData(cmds[n + 1]);
							double stretch = otherDuration - ownDuration;
							stretched.timestamp += stretch + ownShift;
							idShift += -1;
							stretched.cmdid += idShift;
							ownShift += stretch;
							result.Add(stretched);
						}
						else
						{
							LorvaLin.PRC_Classes.PRC_CommandData move = new LorvaLin.PRC_Classes.PRC_CommandData(cmds[n + 1]);
							move.timestamp += ownShift;
							result.Add(move);
							// When our move is longer, the partner's later times are pushed out by
							// the difference instead.
							otherShift += ownDuration - otherDuration;
						}
						// Skips the move command, since it was already emitted above.
						n++;
						syncPos++;
					}
					else if (cmds[n].RoboTeamCMD.synctype == LorvaLin.PRC_Classes.PRC_RTSyncType.PROG || cmds[n].RoboTeamCMD.synctype == LorvaLin.PRC_Classes.PRC_RTSyncType.FAKE)
					{
						double otherTime = otherData.RTSyncObjects[syncIndices[syncPos]].RTTime + otherShift;
						if (otherTime > cmds[n].timestamp + ownShift)
						{
							double wait = otherTime - (cmds[n].timestamp + ownShift);
							// Searches backwards for the nearest earlier LIN, PTP or AXIS, or a
							// CIR or SPL, to repeat as a hold. Example: a LIN at 6 s, a wait of 2
							// and an ownShift of 1 give a hold at 9 s, and ownShift becomes 3. If
							// none is found, no hold is added and ownShift stays the same.
							for (int back = 1; back < n; back++)
							{
								LorvaLin.PRC_Classes.PRC_CommandType previousType = cmds[n - back].cmdtype;
								if (previousType == LorvaLin.PRC_Classes.PRC_CommandType.LIN || previousType == LorvaLin.PRC_Classes.PRC_CommandType.PTP || previousType == LorvaLin.PRC_Classes.PRC_CommandType.AXIS)
								{
									LorvaLin.PRC_Classes.PRC_CommandData hold = new LorvaLin.PRC_Classes.PRC_CommandData(cmds[n - back]);
									hold.timestamp += wait + ownShift;
									idShift++;
									hold.cmdid += idShift;
									result.Add(hold);
									ownShift += wait;
									break;
								}
								if (previousType == LorvaLin.PRC_Classes.PRC_CommandType.CIR || previousType == LorvaLin.PRC_Classes.PRC_CommandType.SPL)
								{
									LorvaLin.PRC_Classes.PRC_CommandData linHold = new LorvaLin.PRC_Classes.PRC_CommandData(cmds[n - back]);
									linHold.cmdtype = LorvaLin.PRC_Classes.PRC_CommandType.LIN;
									// A circular or spline hold becomes a LIN to the curve's last
									// tool plane, cartesian values and axis values, so the robot
									// stays at the curve's end.
									linHold.LINPTPMove = new LorvaLin.PRC_Classes.PRC_LINPTPmove(false, linHold.SPLCIRmove.pln_tool[linHold.SPLCIRmove.pln_tool.Count - 1], linHold.SPLCIRmove.interpolation, -1d, linHold.SPLCIRmove.cartesianvals[linHold.SPLCIRmove.cartesianvals.Count - 1], linHold.SPLCIRmove.axisvals[linHold.SPLCIRmove.axisvals.Count - 1]);
									linHold.timestamp += wait + ownShift;
									idShift++;
									linHold.cmdid += idShift;
									result.Add(linHold);
									ownShift += wait;
									break;
								}
							}
						}
						else
						{
							// Here we are late. Example: partner at 6 s, ours effectively at 8 s,
							// so otherShift grows by 2 for later partner markers.
							otherShift += cmds[n].timestamp + ownShift - otherTime;
						}
						syncPos++;
					}
				}
				else
				{
					LorvaLin.PRC_Classes.PRC_CommandData shifted = new LorvaLin.PRC_Classes.PRC_CommandData(cmds[n]);
					shifted.timestamp = shifted.timestamp + ownShift;
					shifted.cmdid += idShift;
					result.Add(shifted);
				}
			}

			// If the partner's shifted timeline ends later than ours, the last command is repeated
			// at the partner's end time. An empty result sets ownEnd to otherEnd, so no padding is
			// attempted.
			double otherEnd = otherData.RTSyncObjects[otherData.RTSyncObjects.Count - 1].RTTime + otherShift;
			double ownEnd = otherEnd;
			if (result.Count > 0)
			{
				ownEnd = result[result.Count - 1].timestamp;
			}
			if (otherEnd > ownEnd)
			{
				double diff = otherEnd - ownEnd;
				LorvaLin.PRC_Classes.PRC_CommandData last = new LorvaLin.PRC_Classes.PRC_CommandData(result.Last());
				last.timestamp += diff;
				last.cmdid++;
				result.Add(last);
			}

			LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob].CalcDone = true;
			// An empty result counts as failure, and cmds keeps its previous list.
			if (result.Count == 0)
			{
				LorvaLin.PRC_Static.PRC_RTShare.PRC_RTShareDataGlobal[settings.rt_thisrob].CalcDone = false;
				return;
			}
			cmds = result;
		}

		/// <summary>
		/// Keeps every non-ROBOTEAM command in its original order and replaces cmds with the new
		/// list.
		/// </summary>
		public static void PRC_RemoveRTCommands(ref System.Collections.Generic.List<LorvaLin.PRC_Classes.PRC_CommandData> cmds)
		{
			List<LorvaLin.PRC_Classes.PRC_CommandData> result = new List<LorvaLin.PRC_Classes.PRC_CommandData>();
			foreach (LorvaLin.PRC_Classes.PRC_CommandData cmd in cmds)
			{
				if (cmd.cmdtype != LorvaLin.PRC_Classes.PRC_CommandType.ROBOTEAM)
				{
					result.Add(cmd);
				}
			}
			cmds = result;
		}
	}
}
