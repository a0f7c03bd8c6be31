using System.Collections.Generic;

//Importing Core
using LorvaLin;
using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;

namespace JallaRia
{
    /// <summary>
    /// Adds a LIN approach move before the commands and a LIN retract move after them, each on the
    /// safe plane above the first or last motion.
    /// </summary>
    public partial class PRC_Utilities
    {
        //Tool Operations
        public static List<PRC_CommandData> PRC_OffsetSafePlane(List<PRC_CommandData> cmdsin, Plane safepln, bool startbool = true, bool endbool = true, List<double> offsetspeed = null)
        {
            //Making sure of the speed list size
            if (offsetspeed == null || offsetspeed.Count == 0)
            {
                // Speed entries are [approach, first motion, retract], and -1 stands for no speed
                // of its own. For example, { 0.5 } becomes { 0.5, 0.5, 0.5 }.
                offsetspeed = new List<double> { -1, -1, -1 };
            }
            else if(offsetspeed.Count == 1)
            {
                // A one-item list is filled out in place, so the caller's list grows to three
                // items.
                offsetspeed.Add(offsetspeed[0]);
                offsetspeed.Add(offsetspeed[0]);
            }
            else if (offsetspeed.Count != 3)
            {
                // Any count other than 1 or 3 turns off all speed overrides.
                offsetspeed = new List<double> { -1, -1, -1 };
            }

            //Building outputs
            List<PRC_CommandData> newcmds = new List<PRC_CommandData>();
            List<PRC_CommandData> offsetmoves = new List<PRC_CommandData>();
            List<PRC_CommandData> splitactions = new List<PRC_CommandData>();
            foreach (PRC_CommandData cmd in cmdsin)
            {
                //Splitting the collected commands into single commands
                if (cmd.cmdtype == PRC_CommandType.COLLECTOR) splitactions.AddRange(cmd.CMDCollector.cmds);
                else splitactions.Add(cmd);
                newcmds.Add(cmd);
            }

            List<int> ints = new List<int>();
            for (int cnt = 0; cnt <= splitactions.Count - 1; cnt++)
            {
                PRC_CommandData movecmd = splitactions[cnt];
                //Checking if it's LIN, PTP, CIRC or SPLCIR to extract the points
                if (movecmd.cmdtype == PRC_CommandType.LIN | movecmd.cmdtype == PRC_CommandType.PTP | movecmd.cmdtype == PRC_CommandType.SPL | movecmd.cmdtype == PRC_CommandType.CIR)
                {
                    // Motion indices are gathered here but are not read later in this method.
                    ints.Add(cnt);
                    offsetmoves.Add(movecmd);
                }
            }

            if (endbool == true)
            {
                Plane lastpln = new Plane();
                PRC_AxVals lastax = new PRC_AxVals();
                PRC_IOState lastio = new PRC_IOState();
                // With no motion commands the default plane is projected, so a safe move is still
                // added, not skipped.
                if (offsetmoves.Count > 0)
                {
                    //If the Last command is a LIN, PTP, SPLCIR or CIRC grab the tool and settings
                    if (offsetmoves[offsetmoves.Count - 1].cmdtype == PRC_CommandType.PTP | offsetmoves[offsetmoves.Count - 1].cmdtype == PRC_CommandType.LIN)
                    {
                        lastpln = offsetmoves[offsetmoves.Count - 1].LINPTPMove.pln_tool;
                        lastax = new PRC_AxVals(offsetmoves[offsetmoves.Count - 1].LINPTPMove.axisvals);
                        lastio = offsetmoves[offsetmoves.Count - 1].LINPTPMove.iostate;
                    }
                    else if (offsetmoves[offsetmoves.Count - 1].cmdtype == PRC_CommandType.CIR | offsetmoves[offsetmoves.Count - 1].cmdtype == PRC_CommandType.SPL)
                    {
                        // The retract is placed above the last tool plane of the arc, with its last
                        // axis values.
                        lastpln = offsetmoves[offsetmoves.Count - 1].SPLCIRmove.pln_tool[offsetmoves[offsetmoves.Count - 1].SPLCIRmove.pln_tool.Count - 1];
                        lastax = new PRC_AxVals(offsetmoves[offsetmoves.Count - 1].SPLCIRmove.axisvals[offsetmoves[offsetmoves.Count - 1].SPLCIRmove.axisvals.Count - 1]);
                        lastio = offsetmoves[offsetmoves.Count - 1].SPLCIRmove.iostate;
                    }
                }
                //Clone toolplane and project it onto the safe plane
                Plane lastoffsetpln = AuxMethods.PRC_ClonePLN(lastpln);
                // Only the origin is projected onto the safe plane; the tool orientation stays the
                // same as the last motion's.
                Point3d lastsafept = safepln.ClosestPoint(lastoffsetpln.Origin);
                lastoffsetpln.Origin = lastsafept;
                //Create the command and move
                PRC_CartesianVals lastsafevalue = CodeGenMethods.PRC_PLNtoXYZABC(lastoffsetpln, true);
                PRC_LINPTPmove lastoffset = new PRC_LINPTPmove(true, lastoffsetpln, "", "", "", offsetspeed[2], lastsafevalue, lastax, lastio, null);
                //Add the Safe Move at the end
                newcmds.Add(new PRC_CommandData(PRC_CommandType.LIN, lastoffset));
            }

            if (startbool == true)
            {
                Plane firstpln = new Plane();
                PRC_AxVals firstax = new PRC_AxVals();
                PRC_IOState firstio = new PRC_IOState();
                if (offsetmoves.Count > 0)
                {
                    //If the First command is a LIN, PTP, SPLCIR or CIRC grab the tool and settings
                    if (offsetmoves[0].cmdtype == PRC_CommandType.PTP | offsetmoves[0].cmdtype == PRC_CommandType.LIN)
                    {
                        firstpln = offsetmoves[0].LINPTPMove.pln_tool;
                        firstax = new PRC_AxVals(offsetmoves[0].LINPTPMove.axisvals);
                        firstio = offsetmoves[0].LINPTPMove.iostate;
                    }
                    else if(offsetmoves[0].cmdtype == PRC_CommandType.CIR | offsetmoves[0].cmdtype == PRC_CommandType.SPL)
                    {
                        // For an arc, the approach is placed above its first tool plane.
                        firstpln = offsetmoves[0].SPLCIRmove.pln_tool[0];
                        firstax = new PRC_AxVals(offsetmoves[0].SPLCIRmove.axisvals[0]);
                        firstio = offsetmoves[0].SPLCIRmove.iostate;
                    }
                }
                //Clone toolplane and project it onto the safe plane
                Plane offsetpln = AuxMethods.PRC_ClonePLN(firstpln);
                Point3d safept = safepln.ClosestPoint(offsetpln.Origin);
                offsetpln.Origin = safept;
                //Create the command and move
                PRC_CartesianVals safevalue = CodeGenMethods.PRC_PLNtoXYZABC(offsetpln, true);
                GenerateHash.Next(32767);
                PRC_LINPTPmove firstoffset = new PRC_LINPTPmove(true, offsetpln, "", "", "",offsetspeed[0], safevalue, firstax, firstio, null);

                //Set the speed of the first move after the Safe Move
                if (offsetspeed[1] != -1 && offsetmoves.Count > 0)
                {
                    // The list holds references to the input commands, so changing the speed here
                    // changes the caller's command objects as well.
                    PRC_CommandData firstmove = offsetmoves[0];
                    if (firstmove.cmdtype == PRC_CommandType.LIN | firstmove.cmdtype == PRC_CommandType.PTP)
                    {
                        firstmove.LINPTPMove.speed = offsetspeed[1];
                    }
                    else if (firstmove.cmdtype == PRC_CommandType.CIR | firstmove.cmdtype == PRC_CommandType.SPL)
                    {
                        // Only the first speed entry of a CIRC/SPLCIR move is set; any further
                        // entries keep their values.
                        firstmove.SPLCIRmove.speed[0] = offsetspeed[1];
                    }
                }
                //Insert the Safe Move in the beginning
                newcmds.Insert(0, new PRC_CommandData(PRC_CommandType.LIN, firstoffset));
            }

            return newcmds;
        }
    }
}
