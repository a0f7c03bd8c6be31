/*
 * Converts a list of PRC_CommandData into mxA command blocks and provides helpers around that
 * conversion. PRC_to_mxACommands walks the input in order. For each entry it first asks
 * mxA_CompareIOVals for output writes, then appends one LIN, PTP, axis, wait or wait-for block
 * built from the entry and the shared PRC_mxA_Settings. PRC_to_mxA_IOCommands and
 * PRC_GetLastIOCommands build output writes directly, while PRC_GetWaitForCommands and
 * PRC_WeaveWaitForCommands pull entries out and merge them back by cmdid. sPRC_FindClosest uses
 * sPRC_CartToE6 and sPRC_GetE6Distance to pick the command that best matches a position and a
 * normalised time. The clone helpers copy blocks field by field, the interpolation helpers step
 * values toward a target, and mxA_GetErrorMessages turns a 15-entry status array into text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorvaLin.PRC_Methods;

namespace LorvaLin.mxA.mxa_Methods
{
    /// <summary>
    /// The class holds no state, so every method depends only on its arguments. The one write into
    /// caller data is in PRC_to_mxACommands, which can store a default LIN speed back into the
    /// command it is given.
    /// </summary>
    public static class mxA_Methods
    {
        /// <summary>
        /// Converts PRC_CommandData elements to mxA commands (LIN, PTP, AXIS, WAIT).
        /// </summary>
        /// <param name="cmds">List of PRC_CommandData.</param>
        /// <returns>List of mxA commands.</returns>
        public static List<mxA_Classes.PRC_mxA_Command> PRC_to_mxACommands(List<PRC_Classes.PRC_CommandData> cmds, mxA_Classes.PRC_mxA_Settings setup)
        {
            // The CP and PTP accelerations are computed once, before the loop, and shared by every
            // command. Each input entry then yields its output writes followed by at most one
            // motion or wait block, so the result keeps the input order.
            bool isPTP;
            int j;
            // acc starts at zero, so when setup.acc_cp is NaN every LIN block gets acceleration 0.
            int acc = 0;
            int accptp;
            int vel;

            MxA.KRC_MOVEDIRECTABSOLUTE pmd;
            MxA.KRC_MOVEAXISABSOLUTE pma;
            MxA.KRC_MOVELINEARABSOLUTE lmd;
            var acmds = new List<mxA_Classes.PRC_mxA_Command>();

            double ac;
            if (!double.IsNaN(setup.acc_cp))
            {
                // The acceleration is 2 divided by acc_cp, rounded by Convert.ToInt32 to even on
                // halves and clamped to 0..100. For example 0.04 gives 50, 0.01 gives 200 which is
                // clamped to 100, 0.8 gives 2.5 which rounds to 2, and a negative value clamps to
                // 0. An acc_cp of zero makes the quotient infinite, and Convert.ToInt32 rejects
                // that with an OverflowException.
                ac = (2 / setup.acc_cp);
                acc = Convert.ToInt32(ac);
                if ((acc > 100))
                {
                    acc = 100;
                }
                if ((acc < 0))
                {
                    acc = 0;
                }
            }
            // isPTP only decides whether the upper clamp runs. A value of 150 becomes 100, a
            // negative value becomes 0, and 0 stays 0; the result is used for both PTP and axis
            // moves.
            accptp = setup.acc_ptp;
            isPTP = (accptp > 0);
            if (isPTP)
            {
                if ((accptp > 100))
                {
                    accptp = 100;
                }
            }
            if ((accptp < 0))
            {
                accptp = 0;
            }

            for (j = 0; (
                j 
                < cmds.Count); j++)
            {
                // Output writes are added before the motion block of the same entry, so in the
                // returned list the outputs come before the move they belong to.
                acmds.AddRange(mxA_CompareIOVals(cmds[j], setup));
                switch (cmds[j].cmdtype)
                {
                    case PRC_Classes.PRC_CommandType.LIN:
                        // The tool index comes from the command's own tool data, while the base
                        // index comes from the settings and is therefore the same for every move.
                        var lincoords = new MxA.COORDSYS();
                        lincoords.TOOL = (short)cmds[j].LINPTPMove.toolstate.tooldata.toolid;
                        lincoords.BASE = (short)setup.base_cart.index_val;
                        var linappos = new MxA.APO();
                        // The interpolation name is matched case-insensitively: empty gives
                        // CP_MODE 0, "C_DIS" gives 1 and "C_VEL" gives 3. Any other name leaves
                        // CP_MODE as the new APO holds it.
                        if (string.Compare(cmds[j].LINPTPMove.interpolation, "", true) == 0)
                        {
                            linappos.CP_MODE = 0;
                        }
                        else
                        {
                            if (string.Compare(cmds[j].LINPTPMove.interpolation, "C_DIS", true) == 0)
                            {
                                linappos.CP_MODE = 1;
                            }
                            else
                            {
                                if (string.Compare(cmds[j].LINPTPMove.interpolation, "C_VEL", true) == 0)
                                {
                                    linappos.CP_MODE = 3;
                                }
                            }
                        }
                        // The defaults here are overridden only by settings that are present. CDIS
                        // and CORI are treated as unset when NaN, and CVEL when zero or negative,
                        // so int_cvel 80 gives 80 while 0 keeps 50.
                        linappos.CDIS = 5;
                        linappos.CORI = 5;
                        linappos.CVEL = 50;
                        if (!double.IsNaN(setup.int_cdis))
                        {
                            linappos.CDIS = Convert.ToSingle(setup.int_cdis);
                        }
                        if (!double.IsNaN(setup.int_cori))
                        {
                            linappos.CORI = Convert.ToSingle(setup.int_cori);
                        }
                        if (setup.int_cvel > 0)
                        {
                            linappos.CVEL = (short)setup.int_cvel;
                        }
                        var linpos = new MxA.E6POS();
                        linpos.X = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.x_val);
                        linpos.Y = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.y_val);
                        linpos.Z = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.z_val);
                        linpos.A = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.a_val);
                        linpos.B = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.b_val);
                        linpos.C = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.c_val);
                        // An external axis value is written only when it is not NaN; otherwise
                        // that E field keeps the value the new E6POS starts with.
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e01_val))
                        {
                            linpos.E1 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e01_val);
                        }
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e02_val))
                        {
                            linpos.E2 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e02_val);
                        }
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e03_val))
                        {
                            linpos.E3 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e03_val);
                        }
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e04_val))
                        {
                            linpos.E4 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e04_val);
                        }
                        lmd = new MxA.KRC_MOVELINEARABSOLUTE();
                        // Every block built in this class sets EXECUTECMD true and BUFFERMODE 2.
                        lmd.EXECUTECMD = true;
                        lmd.AXISGROUPIDX = (short)setup.robname;
                        lmd.POSITION = linpos;
                        // A zero speed is replaced with setup.LINstartspeed, and the replacement
                        // is stored back into the input command, so later reads of that command
                        // see the default.
                        if ((cmds[j].LINPTPMove.speed == 0))
                        {
                            cmds[j].LINPTPMove.speed = setup.LINstartspeed;
                        }
                        // The speed is halved, multiplied by 100, rounded and clamped to 0..100.
                        // For example 0.5 gives 25, 1.0 gives 50, and 3.0 gives 150 which is
                        // clamped to 100.
                        vel = Convert.ToInt32(((cmds[j].LINPTPMove.speed / 2) * 100));
                        if ((vel > 100))
                        {
                            vel = 100;
                        }
                        if ((vel < 0))
                        {
                            vel = 0;
                        }
                        lmd.VELOCITY = (short)vel;
                        lmd.ACCELERATION = (short)acc;
                        lmd.COORDINATESYSTEM = lincoords;
                        lmd.ORITYPE = 0;
                        lmd.APPROXIMATE = linappos;
                        lmd.BUFFERMODE = 2;
                        // The constructor slots seen across this file are type, PTP block, axis
                        // block, LIN block, digital write, analog write, wait-for block, position
                        // and timestamp. Here only the LIN slot is filled, and the position from
                        // sPRC_CartToE6 is what sPRC_FindClosest later measures against.
                        var linCmd = new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.LIN, null, null, lmd, null, null, null, sPRC_CartToE6(cmds[j].LINPTPMove.cartesianvals), cmds[j].timestamp);
                        acmds.Add(linCmd);
                        break;
                    case PRC_Classes.PRC_CommandType.PTP:
                        var coords = new MxA.COORDSYS();
                        coords.TOOL = (short)cmds[j].LINPTPMove.toolstate.tooldata.toolid;
                        coords.BASE = (short)setup.base_cart.index_val;
                        var appos = new MxA.APO();
                        // PTP uses its own mapping, also case-insensitive: "C_PTP" gives PTP_MODE
                        // 1, empty gives 0 and "C_VEL" gives 4. Other names leave PTP_MODE
                        // unchanged.
                        if (string.Compare(cmds[j].LINPTPMove.interpolation, "C_PTP", true) == 0)
                        {
                            appos.PTP_MODE = 1;
                        }
                        else
                        {
                            if (string.Compare(cmds[j].LINPTPMove.interpolation, "", true) == 0)
                            {
                                appos.PTP_MODE = 0;
                            }
                            else
                            {
                                if (string.Compare(cmds[j].LINPTPMove.interpolation, "C_VEL", true) == 0)
                                {
                                    appos.PTP_MODE = 4;
                                }
                            }
                        }
                        // CPTP defaults to 50 and is replaced only by a positive int_cptp.
                        appos.CPTP = 50;
                        if (setup.int_cptp > 0)
                        {
                            appos.CPTP = (short)setup.int_cptp;
                        }
                        var pos = new MxA.E6POS();
                        pos.X = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.x_val);
                        pos.Y = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.y_val);
                        pos.Z = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.z_val);
                        pos.A = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.a_val);
                        pos.B = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.b_val);
                        pos.C = Convert.ToSingle(cmds[j].LINPTPMove.cartesianvals.c_val);
                        pmd = new MxA.KRC_MOVEDIRECTABSOLUTE();
                        pmd.EXECUTECMD = true;
                        pmd.AXISGROUPIDX = (short)setup.robname;
                        pmd.POSITION = pos;
                        // The external axes are written straight into the block's POSITION after
                        // it is assigned; each one is skipped when NaN.
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e04_val))
                        {
                            pmd.POSITION.E4 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e04_val);
                        }
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e01_val))
                        {
                            pmd.POSITION.E1 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e01_val);
                        }
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e02_val))
                        {
                            pmd.POSITION.E2 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e02_val);
                        }
                        if (!double.IsNaN(cmds[j].LINPTPMove.axisvals.e03_val))
                        {
                            pmd.POSITION.E3 = Convert.ToSingle(cmds[j].LINPTPMove.axisvals.e03_val);
                        }
                        // TURN is first derived from the axis signs, then replaced whenever
                        // turnbit is a non-empty binary string. STATUS is always parsed from
                        // statusbit in base 2, so "110" gives 6, and statusbit must therefore hold
                        // only binary digits.
                        pmd.POSITION.TURN = sPRC_CalculateTurn(cmds[j].LINPTPMove.axisvals);
                        pmd.POSITION.STATUS = Convert.ToInt16(cmds[j].LINPTPMove.statusbit, 2);
                        if ((cmds[j].LINPTPMove.turnbit != ""))
                        {
                            pmd.POSITION.TURN = Convert.ToInt16(cmds[j].LINPTPMove.turnbit, 2);
                        }
                        // Unlike LIN, the PTP speed is neither scaled nor clamped. It is truncated
                        // by the cast to short, so 40.9 becomes 40.
                        pmd.VELOCITY = (short)cmds[j].LINPTPMove.speed;
                        pmd.ACCELERATION = (short)accptp;
                        pmd.COORDINATESYSTEM = coords;
                        pmd.APPROXIMATE = appos;
                        pmd.BUFFERMODE = 2;
                        var ptpCmd = new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.PTP, pmd, null, null, null, null, null, sPRC_CartToE6(cmds[j].LINPTPMove.cartesianvals), cmds[j].timestamp);
                        acmds.Add(ptpCmd);
                        break;
                    case PRC_Classes.PRC_CommandType.AXIS:
                        var coord = new MxA.COORDSYS();
                        coord.TOOL = (short)cmds[j].PTPAxisMove.toolstate.tooldata.toolid;
                        coord.BASE = (short)setup.base_cart.index_val;
                        var axpos = new MxA.E6AXIS();
                        axpos.A1 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.a01_val);
                        axpos.A2 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.a02_val);
                        axpos.A3 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.a03_val);
                        axpos.A4 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.a04_val);
                        axpos.A5 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.a05_val);
                        axpos.A6 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.a06_val);
                        if (!double.IsNaN(cmds[j].PTPAxisMove.axisvals.e01_val))
                        {
                            axpos.E1 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.e01_val);
                        }
                        if (!double.IsNaN(cmds[j].PTPAxisMove.axisvals.e02_val))
                        {
                            axpos.E2 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.e02_val);
                        }
                        if (!double.IsNaN(cmds[j].PTPAxisMove.axisvals.e03_val))
                        {
                            axpos.E3 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.e03_val);
                        }
                        if (!double.IsNaN(cmds[j].PTPAxisMove.axisvals.e04_val))
                        {
                            axpos.E4 = Convert.ToSingle(cmds[j].PTPAxisMove.axisvals.e04_val);
                        }
                        var axappos = new MxA.APO();
                        // The interpolation mapping is the same as for PTP: "C_PTP" gives 1, empty
                        // gives 0, "C_VEL" gives 4, and anything else leaves the mode unchanged.
                        if (string.Compare(cmds[j].PTPAxisMove.interpolation, "C_PTP", true) == 0)
                        {
                            axappos.PTP_MODE = 1;
                        }
                        else
                        {
                            if (string.Compare(cmds[j].PTPAxisMove.interpolation, "", true) == 0)
                            {
                                axappos.PTP_MODE = 0;
                            }
                            else
                            {
                                if (string.Compare(cmds[j].PTPAxisMove.interpolation, "C_VEL", true) == 0)
                                {
                                    axappos.PTP_MODE = 4;
                                }
                            }
                        }
                        axappos.CPTP = 50;
                        if (setup.int_cptp > 0)
                        {
                            axappos.CPTP = (short)setup.int_cptp;
                        }
                        pma = new MxA.KRC_MOVEAXISABSOLUTE();
                        pma.AXISGROUPIDX = (short)setup.robname;
                        pma.EXECUTECMD = true;
                        pma.AXISPOSITION = axpos;
                        // Convert.ToInt16 rounds to even on halves, so 40.5 gives 40 and 41.5
                        // gives 42. A speed outside the short range throws OverflowException.
                        pma.VELOCITY = Convert.ToInt16(cmds[j].PTPAxisMove.speed);
                        pma.ACCELERATION = (short)accptp;
                        pma.APPROXIMATE = axappos;
                        pma.BUFFERMODE = 2;
                        var axisCmd = new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.AXIS, null, pma, null, null, null, null, sPRC_CartToE6(cmds[j].PTPAxisMove.cartesianvals), cmds[j].timestamp);
                        acmds.Add(axisCmd);
                        break;
                    case PRC_Classes.PRC_CommandType.WAIT:
                        // A plain wait carries no mxA block and no position, only its timestamp.
                        var waitcmd = new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.WAIT, null, null, null, null, null, null, null, cmds[j].timestamp);
                        acmds.Add(waitcmd);
                        break;
                    case PRC_Classes.PRC_CommandType.WAITFOR:
                        // The wait-for block always waits for the input to become true and has
                        // BCONTINUE false.
                        var waitfor = new MxA.KRC_WAITFORINPUT();
                        waitfor.AXISGROUPIDX = (short)setup.robname;
                        waitfor.EXECUTECMD = true;
                        waitfor.BCONTINUE = false;
                        waitfor.VALUE = true;
                        // For this command type the input number is read from the timestamp field,
                        // so a timestamp of 7.0 waits on input 7.
                        waitfor.NUMBER = Convert.ToInt16(cmds[j].timestamp);
                        waitfor.BUFFERMODE = 2;
                        var waitforcmd = new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.WAITFOR, null, null, null, null, null, waitfor, null, cmds[j].timestamp);
                        acmds.Add(waitforcmd);
                        break;
                    default:
                        break;
                }
            }

            return acmds;
        }

        public static List<mxA_Classes.PRC_mxA_Command> PRC_to_mxA_IOCommands(List<PRC_Classes.PRC_CommandData> cmds, mxA_Classes.PRC_mxA_Settings settings)
        {
            // Unlike mxA_CompareIOVals, this method reads command.iovals.iostate and writes every
            // entry without checking an update flag. Each input command can therefore yield
            // several output writes, in iodata order.
            var outlist = new List<mxA_Classes.PRC_mxA_Command>();
            // The templates hold the settings shared by all writes; each write is a fresh clone,
            // so changing one does not alter the template or the other writes.
            MxA.KRC_WRITEANALOGOUTPUT template_A = new MxA.KRC_WRITEANALOGOUTPUT();
            template_A.AXISGROUPIDX = (short)settings.robname;
            template_A.BUFFERMODE = 2;
            template_A.EXECUTECMD = true;
            MxA.KRC_WRITEDIGITALOUTPUT template_D = new MxA.KRC_WRITEDIGITALOUTPUT();
            template_D.AXISGROUPIDX = (short)settings.robname;
            template_D.BUFFERMODE = 2;
            template_D.PULSE = 0;
            template_D.EXECUTECMD = true;

            foreach (var command in cmds)
            {
                PRC_Classes.PRC_IOState ios;
                var AN = new MxA.KRC_WRITEANALOGOUTPUT();
                var DI = new MxA.KRC_WRITEDIGITALOUTPUT();
                ios = command.iovals.iostate;
                foreach (var outval in ios.iodata)
                {
                    // Positive keys select digital outputs and zero or negative keys select analog
                    // outputs numbered by the absolute value. For example, key 3 with value 1 sets
                    // digital output 3 true, and key -2 with value 0.5 writes 0.5 to analog output
                    // 2.
                    if (outval.Key > 0)
                    {
                        // DIGOUT
                        DI = sPRC_CloneDIGOUT(template_D);
                        // The continue flag belongs to the whole iodata set, so every write from
                        // one command shares it.
                        DI.BCONTINUE = ios.iodata.cont;
                        DI.NUMBER = (short)outval.Key;
                        // Convert.ToBoolean maps any nonzero numeric value to true and zero to
                        // false.
                        DI.VALUE = Convert.ToBoolean(outval.Value);
                        outlist.Add(new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.DIGIO, null, null, null, DI, null, null));
                    }
                    else
                    {
                        // ANOUT
                        AN = sPRC_CloneANOUT(template_A);
                        AN.BCONTINUE = ios.iodata.cont;
                        AN.NUMBER = (short)Math.Abs(outval.Key);
                        AN.VALUE = outval.Value;
                        outlist.Add(new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.ANIO, null, null, null, null, AN, null));
                    }
                }
            }
            return outlist;
        }

        public static List<mxA_Classes.PRC_mxA_Command> PRC_GetLastIOCommands(List<PRC_Classes.PRC_CommandData> cmds, mxA_Classes.PRC_mxA_Settings settings)
        {
            // Only the trailing run of DIGIO and ANIO entries is collected; the walk stops at the
            // first entry of any other type.
            var iocmds = new List<PRC_Classes.PRC_CommandData>();
            int j = cmds.Count;
            while ((j-- > 0))
            {
                if (!(cmds[j].cmdtype == PRC_Classes.PRC_CommandType.DIGIO | cmds[j].cmdtype == PRC_Classes.PRC_CommandType.ANIO))
                {
                    break;
                }
                iocmds.Add(cmds[j]);
            }
            var outlist = new List<mxA_Classes.PRC_mxA_Command>();
            if ((iocmds.Count > 0))
            {
                iocmds.Reverse();
                outlist = PRC_to_mxA_IOCommands(iocmds, settings);
            }
            return outlist;
        }

        public static List<PRC_Classes.PRC_CommandData> PRC_GetWaitForCommands(List<PRC_Classes.PRC_CommandData> cmds)
        {
            List<PRC_Classes.PRC_CommandData> ltl;
            // Collects WAITFOR and ANIO entries in their input order, so they can be merged back
            // later by PRC_WeaveWaitForCommands.
            var waitlist = new List<PRC_Classes.PRC_CommandData>();
            int j = 0;
            while ((j 
                <= (cmds.Count - 1)))
            {
                if ((cmds[j].cmdtype == PRC_Classes.PRC_CommandType.WAITFOR | cmds[j].cmdtype == PRC_Classes.PRC_CommandType.ANIO))
                {
                    waitlist.Add(cmds[j]);
                }
                j++;
            }
            // Both branches return a list that is empty when nothing matched, so a caller never
            // receives null from this method.
            if ((waitlist.Count == 0))
            {
                ltl = new List<PRC_Classes.PRC_CommandData>();
            }
            else
            {
                ltl = waitlist;
            }
            return ltl;
        }

        public static List<PRC_Classes.PRC_CommandData> PRC_WeaveWaitForCommands(List<PRC_Classes.PRC_CommandData> cmds, List<PRC_Classes.PRC_CommandData> waitforCmds)
        {
            List<PRC_Classes.PRC_CommandData> ltl;
            // When there is nothing to merge, the same list instance that was passed in is
            // returned, not a copy.
            if ((waitforCmds.Count == 0))
            {
                return cmds;
            }
            var joincmds = new List<PRC_Classes.PRC_CommandData>();
            joincmds.AddRange(cmds);
            joincmds.AddRange(waitforCmds);
            // OrderBy is a stable sort. Entries with the same cmdid keep their concatenated order,
            // with the entries from cmds ahead of those from waitforCmds.
            ltl = joincmds.OrderBy(o =>  o.cmdid).ToList();
            return ltl;
        }

        public static MxA.E6POS sPRC_CartToE6(PRC_Classes.PRC_CartesianVals cart)
        {
            // Only X, Y and Z are filled, each truncated by the short cast, so 12.7 becomes 12. A,
            // B, C and the external axes are left as the new E6POS holds them.
            var pos = new MxA.E6POS();
            pos.X = (short)cart.x_val;
            pos.Y = (short)cart.y_val;
            pos.Z = (short)cart.z_val;
            return pos;
        }

        public static int sPRC_FindClosest(MxA.E6POS currentpos, double timefactor, double maxdist, List<mxA_Classes.PRC_mxA_Command> prccmds)
        {
            // The result is either an index into prccmds or -1. It needs at least one command,
            // because an empty list makes skipped[0] throw.
            var index = -1;
            var ranking = new List<mxA_Classes.PRC_mxA_SortItem>();
            mxA_Classes.PRC_mxA_SortItem si;
            var skipped = new List<mxA_Classes.PRC_mxA_SortItem>();
            double dist;
            var maxdist2 = (maxdist * maxdist);
            for (int i = 0; (i < prccmds.Count); i++)
            {
                // The time distance compares timefactor with each timestamp divided by the last
                // one. When timestamps run from 0 up to the last, that ratio lies in 0..1, so
                // timefactor is a fraction of the whole run.
                dist = Math.Abs((timefactor - (prccmds[i].timestamp / prccmds[(prccmds.Count - 1)].timestamp)));
                si = new mxA_Classes.PRC_mxA_SortItem();
                si.val = dist;
                si.index = i;
                ranking.Add(si);
            }
            for (int j = 0; (j < prccmds.Count); j++)
            {
                // The spatial distance is the squared X, Y, Z distance to the current position,
                // computed without a square root.
                dist = sPRC_GetE6Distance(currentpos, prccmds[j].cartpos);
                si = new mxA_Classes.PRC_mxA_SortItem();
                si.val = dist;
                si.index = j;
                skipped.Add(si);
            }
            // After each list is sorted by distance, an item's position becomes its rank, with 0
            // for the nearest. The stable sort keeps ties in index order.
            ranking = ranking.OrderBy(o => o.val).ToList();
            skipped = skipped.OrderBy(o => o.val).ToList();
            for (int j = 0; (j < prccmds.Count); j++)
            {
                ranking[j].ranking = j;
                skipped[j].ranking = j;
            }
            // Re-sorting both lists by index aligns them, so position k in each list refers to the
            // same command when the ranks are summed.
            ranking = ranking.OrderBy(o => o.index).ToList();
            skipped = skipped.OrderBy(o => o.index).ToList();
            int k = 0;
            while ((k 
                        < prccmds.Count))
            {
                // For example, time distances 0.4, 0.1, 0.2 give ranks 2, 0, 1, and squared
                // spatial distances 25, 1, 4 also give ranks 2, 0, 1. The sums are 4, 0 and 2, so
                // command 1 wins.
                skipped[k].ranking = (skipped[k].ranking + ranking[k].ranking);
                k += 1;
            }
            // The lowest rank sum wins, and among equal sums the lower index wins. That command is
            // accepted only if its squared distance is below maxdist squared; otherwise -1 is
            // returned.
            skipped = skipped.OrderBy(o => o.ranking).ToList();
            if ((skipped[0].val < maxdist2))
            {
                index = skipped[0].index;
            }
            return index;
        }

        public static double sPRC_GetE6Distance(MxA.E6POS from, MxA.E6POS to)
        {
            // Returns the squared Euclidean distance over X, Y and Z only, so from (0,0,0) to
            // (3,4,0) it gives 25. Callers compare the result against a squared limit.
            return ((to.X - from.X) * (to.X - from.X)
                        + (to.Y - from.Y) * (to.Y - from.Y)
                        + (to.Z - from.Z) * (to.Z - from.Z));
        }

        public static short sPRC_CalculateTurn(PRC_Classes.PRC_AxVals axisvals)
        {
            short ltl;
            // Each axis A1 to A6 contributes one bit, set to 1 when its value is below zero. Zero
            // and NaN both leave the bit at 0.
            string S1 = "0";
            string S2 = "0";
            string S3 = "0";
            string S4 = "0";
            string S5 = "0";
            string S6 = "0";
            if ((axisvals.a01_val < 0))
            {
                S1 = "1";
            }
            if ((axisvals.a02_val < 0))
            {
                S2 = "1";
            }
            if ((axisvals.a03_val < 0))
            {
                S3 = "1";
            }
            if ((axisvals.a04_val < 0))
            {
                S4 = "1";
            }
            if ((axisvals.a05_val < 0))
            {
                S5 = "1";
            }
            if ((axisvals.a06_val < 0))
            {
                S6 = "1";
            }
            string a = S1;
            string b = S2;
            string c = S3;
            string d = S4;
            string e = S5;
            string f = S6;
            // The string is built with A6 as the most significant bit and A1 as the least. For
            // example, A1 = -10 and A4 = -5 with the other axes positive give "001001", which
            // parses to 9.
            var g = ((((((f + e) 
                        + d) + c) 
                        + b) + a));
            ltl = Convert.ToInt16(g, 2);
            return ltl;
        }

        public static MxA.KRC_MOVEDIRECTABSOLUTE sPRC_ClonePTPMove(MxA.KRC_MOVEDIRECTABSOLUTE ToClone)
        {
            // Builds fresh APO, COORDSYS and E6POS instances and copies each listed field into
            // them. Any field not listed keeps the value the new object starts with.
            var clone = new MxA.KRC_MOVEDIRECTABSOLUTE();
            clone.ACCELERATION = ToClone.ACCELERATION;
            var apclone = new MxA.APO();
            apclone.CDIS = ToClone.APPROXIMATE.CDIS;
            apclone.CORI = ToClone.APPROXIMATE.CORI;
            apclone.CP_MODE = ToClone.APPROXIMATE.CP_MODE;
            apclone.CPTP = ToClone.APPROXIMATE.CPTP;
            apclone.CVEL = ToClone.APPROXIMATE.CVEL;
            apclone.PTP_MODE = ToClone.APPROXIMATE.PTP_MODE;
            clone.APPROXIMATE = apclone;
            clone.AXISGROUPIDX = ToClone.AXISGROUPIDX;
            clone.BUFFERMODE = ToClone.BUFFERMODE;
            var coordclone = new MxA.COORDSYS();
            coordclone.BASE = ToClone.COORDINATESYSTEM.BASE;
            coordclone.IPO_MODE = ToClone.COORDINATESYSTEM.IPO_MODE;
            coordclone.TOOL = ToClone.COORDINATESYSTEM.TOOL;
            clone.COORDINATESYSTEM = coordclone;
            clone.EXECUTECMD = ToClone.EXECUTECMD;
            var posclone = new MxA.E6POS();
            posclone.A = ToClone.POSITION.A;
            posclone.B = ToClone.POSITION.B;
            posclone.C = ToClone.POSITION.C;
            posclone.E1 = ToClone.POSITION.E1;
            posclone.E2 = ToClone.POSITION.E2;
            posclone.E3 = ToClone.POSITION.E3;
            posclone.E4 = ToClone.POSITION.E4;
            posclone.E5 = ToClone.POSITION.E5;
            posclone.E6 = ToClone.POSITION.E6;
            posclone.STATUS = ToClone.POSITION.STATUS;
            posclone.TURN = ToClone.POSITION.TURN;
            posclone.X = ToClone.POSITION.X;
            posclone.Y = ToClone.POSITION.Y;
            posclone.Z = ToClone.POSITION.Z;
            clone.POSITION = posclone;
            clone.VELOCITY = ToClone.VELOCITY;
            return clone;
        }

        public static MxA.KRC_MOVELINEARABSOLUTE sPRC_CloneLINMove(MxA.KRC_MOVELINEARABSOLUTE ToClone)
        {
            // Does the same as sPRC_ClonePTPMove, and also copies ORITYPE for the linear block.
            var clone = new MxA.KRC_MOVELINEARABSOLUTE();
            clone.ACCELERATION = ToClone.ACCELERATION;
            var apclone = new MxA.APO();
            apclone.CDIS = ToClone.APPROXIMATE.CDIS;
            apclone.CORI = ToClone.APPROXIMATE.CORI;
            apclone.CP_MODE = ToClone.APPROXIMATE.CP_MODE;
            apclone.CPTP = ToClone.APPROXIMATE.CPTP;
            apclone.CVEL = ToClone.APPROXIMATE.CVEL;
            apclone.PTP_MODE = ToClone.APPROXIMATE.PTP_MODE;
            clone.APPROXIMATE = apclone;
            clone.AXISGROUPIDX = ToClone.AXISGROUPIDX;
            clone.BUFFERMODE = ToClone.BUFFERMODE;
            var coordclone = new MxA.COORDSYS();
            coordclone.BASE = ToClone.COORDINATESYSTEM.BASE;
            coordclone.IPO_MODE = ToClone.COORDINATESYSTEM.IPO_MODE;
            coordclone.TOOL = ToClone.COORDINATESYSTEM.TOOL;
            clone.COORDINATESYSTEM = coordclone;
            clone.EXECUTECMD = ToClone.EXECUTECMD;
            clone.ORITYPE = ToClone.ORITYPE;
            var posclone = new MxA.E6POS();
            posclone.A = ToClone.POSITION.A;
            posclone.B = ToClone.POSITION.B;
            posclone.C = ToClone.POSITION.C;
            posclone.E1 = ToClone.POSITION.E1;
            posclone.E2 = ToClone.POSITION.E2;
            posclone.E3 = ToClone.POSITION.E3;
            posclone.E4 = ToClone.POSITION.E4;
            posclone.E5 = ToClone.POSITION.E5;
            posclone.E6 = ToClone.POSITION.E6;
            posclone.STATUS = ToClone.POSITION.STATUS;
            posclone.TURN = ToClone.POSITION.TURN;
            posclone.X = ToClone.POSITION.X;
            posclone.Y = ToClone.POSITION.Y;
            posclone.Z = ToClone.POSITION.Z;
            clone.POSITION = posclone;
            clone.VELOCITY = ToClone.VELOCITY;
            return clone;
        }

        public static MxA.KRC_MOVEAXISABSOLUTE sPRC_CloneAxisMove(MxA.KRC_MOVEAXISABSOLUTE ToClone)
        {
            // Copies the approximation, the axis position and the header fields into fresh
            // objects; any field not listed keeps the new object's value.
            var clone = new MxA.KRC_MOVEAXISABSOLUTE();
            clone.ACCELERATION = ToClone.ACCELERATION;
            var apclone = new MxA.APO();
            apclone.CDIS = ToClone.APPROXIMATE.CDIS;
            apclone.CORI = ToClone.APPROXIMATE.CORI;
            apclone.CP_MODE = ToClone.APPROXIMATE.CP_MODE;
            apclone.CPTP = ToClone.APPROXIMATE.CPTP;
            apclone.CVEL = ToClone.APPROXIMATE.CVEL;
            apclone.PTP_MODE = ToClone.APPROXIMATE.PTP_MODE;
            clone.APPROXIMATE = apclone;
            clone.AXISGROUPIDX = ToClone.AXISGROUPIDX;
            clone.BUFFERMODE = ToClone.BUFFERMODE;
            clone.EXECUTECMD = ToClone.EXECUTECMD;
            var axposclone = new MxA.E6AXIS();
            axposclone.A1 = ToClone.AXISPOSITION.A1;
            axposclone.A2 = ToClone.AXISPOSITION.A2;
            axposclone.A3 = ToClone.AXISPOSITION.A3;
            axposclone.A4 = ToClone.AXISPOSITION.A4;
            axposclone.A5 = ToClone.AXISPOSITION.A5;
            axposclone.A6 = ToClone.AXISPOSITION.A6;
            axposclone.E1 = ToClone.AXISPOSITION.E1;
            axposclone.E2 = ToClone.AXISPOSITION.E2;
            axposclone.E3 = ToClone.AXISPOSITION.E3;
            axposclone.E4 = ToClone.AXISPOSITION.E4;
            axposclone.E5 = ToClone.AXISPOSITION.E5;
            axposclone.E6 = ToClone.AXISPOSITION.E6;
            clone.AXISPOSITION = axposclone;
            clone.VELOCITY = ToClone.VELOCITY;
            return clone;
        }

        public static MxA.KRC_WRITEANALOGOUTPUT sPRC_CloneANOUT(MxA.KRC_WRITEANALOGOUTPUT ToClone)
        {
            // Makes a field copy of an analog write. This is how the I/O builders derive each
            // write from their template.
            var clone = new MxA.KRC_WRITEANALOGOUTPUT();
            clone.AXISGROUPIDX = ToClone.AXISGROUPIDX;
            clone.BCONTINUE = ToClone.BCONTINUE;
            clone.BUFFERMODE = ToClone.BUFFERMODE;
            clone.EXECUTECMD = ToClone.EXECUTECMD;
            clone.NUMBER = ToClone.NUMBER;
            clone.VALUE = ToClone.VALUE;
            return clone;
        }

        public static MxA.KRC_WRITEDIGITALOUTPUT sPRC_CloneDIGOUT(MxA.KRC_WRITEDIGITALOUTPUT ToClone)
        {
            // Makes a field copy of a digital write, including PULSE.
            var clone = new MxA.KRC_WRITEDIGITALOUTPUT();
            clone.AXISGROUPIDX = ToClone.AXISGROUPIDX;
            clone.BCONTINUE = ToClone.BCONTINUE;
            clone.BUFFERMODE = ToClone.BUFFERMODE;
            clone.EXECUTECMD = ToClone.EXECUTECMD;
            clone.NUMBER = ToClone.NUMBER;
            clone.VALUE = ToClone.VALUE;
            clone.PULSE = ToClone.PULSE;
            return clone;
        }

        public static MxA.KRC_WAITFORINPUT sPRC_CloneWaitFor(MxA.KRC_WAITFORINPUT ToClone)
        {
            // Makes a field copy of a wait-for block.
            var clone = new MxA.KRC_WAITFORINPUT();
            clone.AXISGROUPIDX = ToClone.AXISGROUPIDX;
            clone.BCONTINUE = ToClone.BCONTINUE;
            clone.BUFFERMODE = ToClone.BUFFERMODE;
            clone.EXECUTECMD = ToClone.EXECUTECMD;
            clone.NUMBER = ToClone.NUMBER;
            clone.VALUE = ToClone.VALUE;
            return clone;
        }

        public static float sPRC_InterpolateVals(double current, double target, double step)
        {
            float ltl;
            double diff;
            // Moves current toward target by one step, or lands on target when the remaining gap
            // is smaller than step. With current 10 and step 0.5, target 10.3 gives 10.3, target
            // 12 gives 10.5 and target 8 gives 9.5.
            diff = target - current;
            if ((diff == 0 | Math.Abs(diff) < step))
            {
                ltl = Convert.ToSingle(target);
            }
            else
            {
                ltl = Convert.ToSingle(current + Math.Sign(diff) * step);
            }
            return ltl;
        }
        public static bool sPRC_SigntoBool(double current, double target, bool positive)
        {
            bool ltl;
            double diff;
            // Returns true only when target minus current has the sign named by positive: a rise
            // with positive true, or a fall with positive false. An equal target returns false,
            // and Math.Sign throws ArithmeticException when the difference is NaN.
            diff = target - current;
            var rtl = false;
            var sign = Math.Sign(diff);
            if ((sign == 1
                        && positive))
            {
                rtl = true;
            }
            else
            {
                if ((sign == 1
                            && !positive))
                {
                    rtl = false;
                }
                else
                {
                    if ((sign == -1
                                && !positive))
                    {
                        rtl = true;
                    }
                    else
                    {
                        if ((sign == -1
                                    && positive))
                        {
                            rtl = false;
                        }
                        else
                        {
                            if ((sign == 0))
                            {
                                rtl = false;
                            }
                        }
                    }
                }
            }
            ltl = rtl;
            return ltl;
        }
        public static PRC_Classes.PRC_AxVals sPRC_RTInterpolateAxisVals(PRC_Classes.PRC_AxVals prev, PRC_Classes.PRC_AxVals current, PRC_Classes.PRC_AxVals target, PRC_Classes.PRC_AxVals axvel, double step)
        {
            PRC_Classes.PRC_AxVals ltl;
            PRC_Classes.PRC_AxVals aux;
            // The per-axis values come from the AuxMethods difference and division helpers and are
            // then handled as a flat list. All four axis sets are indexed together, so they must
            // hold the same number of values.
            var c = AuxMethods.PRC_AxValDifference(current, target);
            var t = AuxMethods.PRC_AxValDivision(c, axvel);
            var max = 0d;
            var tvec = t.ToList();
            // max is the largest absolute entry in t, so scaling by it makes the leading axis move
            // a full step and the others move proportionally.
            for (int j = 0; j < tvec.Count; j++)
            {
                if ((Math.Abs(tvec[j]) > max))
                {
                    max = Math.Abs(tvec[j]);
                }
            }
            var vect = new List<double>();
            var tmp = current.ToList();
            var tar = target.ToList();
            var tmp2 = prev.ToList();
            for (int i = 0; i < tvec.Count; i++)
            {
                double tempval = 0;
                // For example, with t = 2, -1, 0 and step 0.5, the increments are 0.5, -0.25 and
                // 0. Zero and NaN entries get no increment, which also prevents a division by zero
                // when max is 0.
                if ((tvec[i] != 0) && !double.IsNaN(tvec[i]))
                {
                    tempval = (tvec[i] / max) * step;
                }
                // diff is the last move from prev to current. When its sign differs from the
                // direction still to go and more than 0.1 remains, the last move is added into
                // this increment.
                var diff = (tmp[i] - tmp2[i]);
                var target_diff = (tar[i] - tmp[i]);
                var signcur = Math.Sign(diff);
                var signtar = Math.Sign(target_diff);
                if (!(signtar == signcur) & Math.Abs(target_diff) > 0.1)
                {
                    tempval = diff + tempval;
                }
                vect.Add(tempval);
            }
            for (int i = 0; i < tmp.Count; i++)
            {
                // An axis that would end up within one step of its target is set exactly to the
                // target; otherwise the increment is added.
                if (Math.Abs(tar[i] - (tmp[i] + vect[i])) < step)
                {
                    tmp[i] = tar[i];
                }
                else
                {
                    tmp[i] = tmp[i] + vect[i];
                }
            }
            aux = new PRC_Classes.PRC_AxVals(tmp);
            ltl = aux;
            return ltl;
        }

        public static string mxA_GetErrorMessages(List<int> msg)
        {
            // Returns an empty string unless msg has exactly 15 entries. Otherwise it joins one
            // line per active flag and one line per nonzero code.
            var mxAstat = "";
            if ((msg.Count == 15))
            {
                // Entries 5 to 14 are flags, and each one equal to 1 appends a fixed line, in
                // index order.
                if ((msg[5] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: The submit interpreter is not sending a life sign." + Environment.NewLine)));
                }
                if ((msg[6] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: ProConOS is not sending a life sign." + Environment.NewLine)));
                }
                if ((msg[7] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: No connection to robot controller." + Environment.NewLine)));
                }
                if ((msg[8] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: No statements can be executed, as the connection has not been initialized." + Environment.NewLine)));
                }
                if ((msg[9] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: Robot is not in Automatic External mode." + Environment.NewLine)));
                }
                if ((msg[10] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: No motion enable present." + Environment.NewLine)));
                }
                if ((msg[11] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: The operator safety is violated. The $USER_SAF signal of the Automatic External interface is not active.." + Environment.NewLine)));
                }
                if ((msg[12] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: Error messages of the robot controller are active. The $STOPMESS signal of the Automatic External interface is active." + Environment.NewLine)));
                }
                if ((msg[13] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: The drives are not ready. The $PERI_RDY signal of the Automatic External interface is not active." + Environment.NewLine)));
                }
                if ((msg[14] == 1))
                {
                    mxAstat = ((mxAstat 
                                + ("ERROR: The robot program is not active. The $PRO_ACT signal of the Automatic External interface is not active.." + Environment.NewLine)));
                }

                int p_stat;
                // msg[0] is reported with its number and a description. For example, 32 yields
                // "Robot Interpreter Error 32 - INVALID BASE NUMBER" followed by a newline.
                p_stat = msg[0];
                if ((p_stat != 0))
                {
                    mxAstat = ((mxAstat 
                                + ("Robot Interpreter Error " 
                                + (p_stat + " - "))));
                }
                switch (p_stat)
                {
                    case 0:
                        break;
                    case 1:
                        mxAstat = ((mxAstat + "INTERNAL ERROR"));
                        break;
                    case 2:
                        mxAstat = ((mxAstat + "ASSERT FAILED"));
                        break;
                    case 3:
                        mxAstat = ((mxAstat + "OVERFLOW STATUS RETURN QUEUE(MAIN)"));
                        break;
                    case 4:
                        mxAstat = ((mxAstat + "OVERFLOW STATUS RETURN QUEUE(TRIGGER)"));
                        break;
                    case 16:
                        mxAstat = ((mxAstat + "TIMEOUT HEARTBEAT FROM PLC"));
                        break;
                    case 30:
                        mxAstat = ((mxAstat + "INVALID PTP APO"));
                        break;
                    case 31:
                        mxAstat = ((mxAstat + "INVALID CP APO"));
                        break;
                    case 32:
                        mxAstat = ((mxAstat + "INVALID BASE NUMBER"));
                        break;
                    case 33:
                        mxAstat = ((mxAstat + "INVALID TOOL NUMBER"));
                        break;
                    case 34:
                        mxAstat = ((mxAstat + "INVALID VELCOITY"));
                        break;
                    case 35:
                        mxAstat = ((mxAstat + "INVALID ACCELERATION"));
                        break;
                    case 36:
                        mxAstat = ((mxAstat + "INVALID C_PTP"));
                        break;
                    case 37:
                        mxAstat = ((mxAstat + "INVALID C_DIS"));
                        break;
                    case 38:
                        mxAstat = ((mxAstat + "INVALID C_VEL"));
                        break;
                    case 39:
                        mxAstat = ((mxAstat + "INVALID C_ORI"));
                        break;
                    // A nonzero code not listed above still gets its number, with "Check
                    // Documentation" as the text.
                    default:
                        mxAstat = ((mxAstat + "Check Documentation"));
                        break;
                }
                if ((p_stat != 0))
                {
                    mxAstat = ((mxAstat + Environment.NewLine));
                }

                // msg[1] uses the codes from 401 upward. A nonzero code that is not listed keeps
                // its numbered prefix but gets no text after the dash.
                var s_stat = msg[1];
                if ((s_stat != 0))
                {
                    mxAstat = ((mxAstat 
                                + ("mxA Submit Interpreter Error " 
                                + (s_stat + " - "))));
                }
                switch (s_stat)
                {
                    case 0:
                        break;
                    case 401:
                        mxAstat = ((mxAstat + "INTERNAL ERROR"));
                        break;
                    case 402:
                        mxAstat = ((mxAstat + "ASSERT FAILED"));
                        break;
                    case 403:
                        mxAstat = ((mxAstat + "INVALID COMMAND ID"));
                        break;
                    case 404:
                        mxAstat = ((mxAstat + "INVALID COMMAND STATE"));
                        break;
                    case 405:
                        mxAstat = ((mxAstat + "OVERFLOW COMMAND QUEUE"));
                        break;
                    case 406:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 407:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 408:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 409:
                        mxAstat = ((mxAstat + "OVERFLOW STATUS RETURN QUEUE(SUBMIT)"));
                        break;
                    case 410:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 411:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 412:
                        mxAstat = ((mxAstat + "INVALID CHECKSUM PLC - > KRC"));
                        break;
                    case 413:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 414:
                        mxAstat = ((mxAstat + "TIMEOUT HEARTBEAT FROM PLC"));
                        break;
                    case 432:
                        mxAstat = ((mxAstat + "INVALID BASE NUMBER"));
                        break;
                    case 433:
                        mxAstat = ((mxAstat + "INVALID TOOL NUMBER"));
                        break;
                    case 434:
                        mxAstat = ((mxAstat + "INVALID VELCOITY"));
                        break;
                    case 435:
                        mxAstat = ((mxAstat + "INVALID ACCELERATION"));
                        break;
                    case 436:
                        mxAstat = ((mxAstat + "INVALID C_PTP"));
                        break;
                    case 437:
                        mxAstat = ((mxAstat + "INVALID C_DIS"));
                        break;
                    case 438:
                        mxAstat = ((mxAstat + "INVALID C_VEL"));
                        break;
                    case 439:
                        mxAstat = ((mxAstat + "INVALID C_ORI"));
                        break;
                    default:
                        break;
                }
                if ((s_stat != 0))
                {
                    mxAstat = ((mxAstat + Environment.NewLine));
                }

                // msg[3] uses the codes from 701 upward and 801, with the same prefix and newline
                // handling as msg[1].
                if ((msg[3] != 0))
                {
                    mxAstat = ((mxAstat 
                                + ("mxA Submit Interpreter Error " 
                                + (msg[3] + " - "))));
                }
                var c_stat = msg[3];
                switch (c_stat)
                {
                    case 0:
                        break;
                    case 701:
                        mxAstat = ((mxAstat + "INTERNAL ERROR"));
                        break;
                    case 702:
                        mxAstat = ((mxAstat + "ASSERT FAILED"));
                        break;
                    case 703:
                        mxAstat = ((mxAstat + "INVALID COMMAND ID"));
                        break;
                    case 704:
                        mxAstat = ((mxAstat + "INVALID HEADER DATA"));
                        break;
                    case 705:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 706:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 707:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 708:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 709:
                        mxAstat = ((mxAstat + "ERROR READING SOFTPLC"));
                        break;
                    case 710:
                        mxAstat = ((mxAstat + "ERROR FROM KRC SUBMIT"));
                        break;
                    case 711:
                        mxAstat = ((mxAstat + "CHECK DOCUMENTATION"));
                        break;
                    case 712:
                        mxAstat = ((mxAstat + "INVALID CHECKSUM PLC - > KRC"));
                        break;
                    case 732:
                        mxAstat = ((mxAstat + "INVALID BASE NUMBER"));
                        break;
                    case 733:
                        mxAstat = ((mxAstat + "INVALID TOOL NUMBER"));
                        break;
                    case 734:
                        mxAstat = ((mxAstat + "INVALID VELCOITY"));
                        break;
                    case 735:
                        mxAstat = ((mxAstat + "INVALID ACCELERATION"));
                        break;
                    case 736:
                        mxAstat = ((mxAstat + "INVALID C_PTP"));
                        break;
                    case 737:
                        mxAstat = ((mxAstat + "INVALID C_DIS"));
                        break;
                    case 738:
                        mxAstat = ((mxAstat + "INVALID C_VEL"));
                        break;
                    case 739:
                        mxAstat = ((mxAstat + "INVALID C_ORI"));
                        break;
                    case 801:
                        mxAstat = ((mxAstat + "STOPMESS ACTIVE (ERROR MESSAGE ON HMI)"));
                        break;
                    default:
                        break;
                }
                if ((msg[3] != 0))
                {
                    mxAstat = ((mxAstat + Environment.NewLine));
                }
            }
            return mxAstat;
        }


        public static List<mxA_Classes.PRC_mxA_Command> mxA_CompareIOVals(PRC_Classes.PRC_CommandData currentcmd, mxA_Classes.PRC_mxA_Settings setup)
        {
            // The same key rule as PRC_to_mxA_IOCommands applies here: positive keys give digital
            // writes and the others give analog writes numbered by absolute value. Writes are
            // produced only when the state's update flag is set.
            var iocmds = new List<mxA_Classes.PRC_mxA_Command>();
            var template_A = new MxA.KRC_WRITEANALOGOUTPUT();
            template_A.AXISGROUPIDX = (short)setup.robname;
            template_A.BUFFERMODE = 2;
            template_A.EXECUTECMD = true;
            var template_D = new MxA.KRC_WRITEDIGITALOUTPUT();
            template_D.AXISGROUPIDX = (short)setup.robname;
            template_D.BUFFERMODE = 2;
            template_D.PULSE = 0;

            PRC_Classes.PRC_IOState ios;

            template_D.EXECUTECMD = true;
            ios = new PRC_Classes.PRC_IOState();
            // The I/O state is read from whichever payload matches the command type: SPL and CIR,
            // LIN and PTP, AXIS, or KRL, WAIT and WAITFOR. Any other type keeps the fresh
            // PRC_IOState created above.
            if ((currentcmd.cmdtype == PRC_Classes.PRC_CommandType.SPL | currentcmd.cmdtype == PRC_Classes.PRC_CommandType.CIR))
            {
                ios = currentcmd.SPLCIRmove.iostate;
            }
            else
            {
                if ((currentcmd.cmdtype == PRC_Classes.PRC_CommandType.LIN | currentcmd.cmdtype == PRC_Classes.PRC_CommandType.PTP))
                {
                    ios = currentcmd.LINPTPMove.iostate;
                }
                else
                {
                    if ((currentcmd.cmdtype == PRC_Classes.PRC_CommandType.AXIS))
                    {
                        ios = currentcmd.PTPAxisMove.iostate;
                    }
                    else
                    {
                        if ((currentcmd.cmdtype == PRC_Classes.PRC_CommandType.KRL | currentcmd.cmdtype == PRC_Classes.PRC_CommandType.WAIT | currentcmd.cmdtype == PRC_Classes.PRC_CommandType.WAITFOR))
                        {
                            ios = currentcmd.customkrl.iostate;
                        }
                    }
                }
            }
            // When update is false the result is an empty list, so PRC_to_mxACommands adds nothing
            // for that command.
            if (ios.update)
            {
                // We need to write the IO
                var templist = new List<mxA_Classes.PRC_mxA_Command>();
                foreach (var outval in ios.iodata)
                {
                    if (outval.Key > 0)
                    {
                        // DIGOUT
                        var DI = sPRC_CloneDIGOUT(template_D);
                        DI.BCONTINUE = ios.iodata.cont;
                        DI.NUMBER = (short)outval.Key;
                        DI.VALUE = Convert.ToBoolean(outval.Value);
                        templist.Add(new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.DIGIO, null, null, null, DI, null, null));
                    }
                    else
                    {
                        // ANOUT
                        var AN = sPRC_CloneANOUT(template_A);
                        AN.BCONTINUE = ios.iodata.cont;
                        AN.NUMBER = (short)Math.Abs(outval.Key);
                        AN.VALUE = outval.Value;
                        templist.Add(new mxA_Classes.PRC_mxA_Command(PRC_Classes.PRC_CommandType.ANIO, null, null, null, null, AN, null));
                    }
                }
                // The writes keep iodata order and share the set's continue flag.
                iocmds = templist;
            }
            else
            {
                iocmds = new List<mxA_Classes.PRC_mxA_Command>();
            }
            return iocmds;
        }
    }
}
