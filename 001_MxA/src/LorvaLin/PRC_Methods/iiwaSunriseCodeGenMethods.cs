/*
 * Turns a list of robot commands into one XML file, written to the save directory under the
 * project name. PRC_iiwa_CodeGen is the entry point. It optionally runs the KMR global-to-local
 * conversion, then builds one of two outputs: a settings block followed by a sequential command
 * list, or, when workbench frames are chosen, a list of named frames for LIN and PTP targets only.
 * In the command list, each command's Format method runs after the Compare method has emitted
 * tool-change and IO elements against the previous command. Angles are converted from degrees to
 * radians, while X/Y/Z and KMR X/Y values are written unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using LorvaLin.PRC_Classes;

namespace LorvaLin.PRC_Methods
{
    public class iiwaSunriseCodeGenMethods
    {
        /// <summary>
        /// Writes exactly one file per call and returns nothing. Double settings set to NaN and
        /// integer settings set to -1 keep the defaults below. In the command-list branch the first
        /// command must exist, because its PTPAxisMove tool seeds INITTOOL.
        /// </summary>
        public static void PRC_iiwa_CodeGen(List<PRC_CommandData> cmdin, PRC_GUISettings settings, PRC_RobotData robot)
        {
            var editedcmds = new List<PRC_CommandData>();

            // With more than one external axis, the commands are copied through the copy
            // constructor before the global-to-local conversion, so that conversion changes only
            // the copies and not the caller's list. Otherwise the caller's list is used as is.
            if (robot.externalaxes.Count > 1)
            {
                foreach (var command in cmdin)
                {
                    editedcmds.Add(new PRC_CommandData(command));
                }

                iiwaSunriseMethods.PRC_iiwa_KMRGlobalToLocal(editedcmds);
            }
            else
            {
                editedcmds = cmdin;
            }

            var mycmds = editedcmds;
            var cmdcount = mycmds.Count;

            // The defaults are 4.0 for LIN interpolation, 50 for PTP interpolation, 100 for PTP
            // acceleration and 1.0 for LIN acceleration. Each is replaced only when its matching
            // setting is given.
            var interpolation = 4.0;
            var cptptrans = 50;

            var acctransval = 100;
            var accrotval = 1.0;

            // NaN marks an unset double setting, so acc_cp of NaN keeps LINACC at 1.0.
            if (!Double.IsNaN(settings.acc_cp))
            {
                accrotval = settings.acc_cp;
            }

            if (!Double.IsNaN(settings.int_cdis))
            {
                interpolation = settings.int_cdis;
            }

            // -1 marks an unset integer setting, so any other value, including 0, replaces the
            // default.
            if (settings.int_cptp != -1)
            {
                cptptrans = settings.int_cptp;
            }

            if (settings.acc_ptp != -1)
            {
                acctransval = settings.acc_ptp;
            }

            // Without workbench frames, the root element holds a PRC_Settings block followed by a
            // PRC_CommandData list of PRC_CMD elements.
            if (!settings.workbenchframes)
            {
                // BASE and INITTOOL each wrap a FRAME element, so their coordinates sit one level
                // below them. INITTOOL reads PTPAxisMove of the first command whatever that
                // command's type is, which is why the list may not be empty.
                var csharpsettings = new XElement("PRC_Settings",
                    new XElement("BASE", (XElement) PRC_iiwa_FrameToXE(settings.base_cart, "FRAME")),
                    new XElement("INITTOOL", PRC_iiwa_FrameToXE(mycmds[0].PTPAxisMove.toolstate.tooldata.toolvals, "FRAME")),
                    new XElement("LININT", interpolation),
                    new XElement("PTPINT", cptptrans),
                    new XElement("LINACC", accrotval),
                    new XElement("PTPACC", acctransval));

                var outputcmds = mycmds;
                var outputcmdcount = outputcmds.Count;

                var csharpheader = new XElement("KUKAprc");
                var csharpcmdlist = new XElement("PRC_CommandData");

                csharpheader.Add(csharpsettings);

                //output Commands

                var index = 0;

                // Commands are written in input order: first any tool or IO elements relative to
                // the previous command, then the command's own element. KRL commands produce no
                // element, but the command after a KRL is compared against the KRL command's tool
                // and IO state.
                while (index < (outputcmdcount))
                {
                    if (outputcmds[index].cmdtype == PRC_CommandType.LIN)
                    {
                        // A LIN is written only when the relevance check passes and it is not the
                        // first command. A LIN at index 0 therefore produces nothing, not even its
                        // tool or IO elements.
                        if (CodeGenMethods.PRC_CheckLINRelevance(outputcmds, index) && index > 0)
                        {
                            foreach (
                                var csharpcmds in
                                PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                            {
                                csharpcmdlist.Add(csharpcmds);
                            }

                            csharpcmdlist.Add(PRC_iiwa_FormatLIN(outputcmds[index]));
                        }
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.PTP)
                    {
                        // PTP and AXIS commands at index 0 have no predecessor, so they are
                        // written without tool or IO elements.
                        if ((index) > 0)
                        {
                            foreach (
                                var csharpcmds in
                                PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                            {
                                csharpcmdlist.Add(csharpcmds);
                            }
                        }

                        csharpcmdlist.Add(PRC_iiwa_FormatPTP(outputcmds[index]));
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.AXIS)
                    {
                        if ((index) > 0)
                        {
                            foreach (
                                var csharpcmds in
                                PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                            {
                                csharpcmdlist.Add(csharpcmds);
                            }
                        }

                        csharpcmdlist.Add(PRC_iiwa_FormatAxis(outputcmds[index]));
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.KRL)
                    {
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.SPL)
                    {
                        // SPL, CIR, WAIT and WAITFOR always read the command at index - 1, so
                        // these types are expected only after at least one other command.
                        foreach (
                            var csharpcmds in
                            PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                        {
                            csharpcmdlist.Add(csharpcmds);
                        }

                        // A spline expands into one SPL element per point.
                        foreach (var csharpcmds in PRC_iiwa_FormatSPL(outputcmds[index]))
                        {
                            csharpcmdlist.Add(csharpcmds);
                        }
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.CIR)
                    {
                        foreach (
                            var csharpcmds in
                            PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                        {
                            csharpcmdlist.Add(csharpcmds);
                        }

                        csharpcmdlist.Add(PRC_iiwa_FormatCIR(outputcmds[index]));
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.WAIT)
                    {
                        foreach (
                            var csharpcmds in
                            PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                        {
                            csharpcmdlist.Add(csharpcmds);
                        }

                        csharpcmdlist.Add(PRC_iiwa_FormatWAIT(outputcmds[index]));
                    }

                    else if (outputcmds[index].cmdtype == PRC_CommandType.WAITFOR)
                    {
                        // WAITFOR uses the WAIT formatter, so it becomes a WAIT element carrying
                        // the command's timestamp.
                        foreach (
                            var csharpcmds in
                            PRC_iiwa_CompareToolValsIOVals(outputcmds[index], outputcmds[index - 1]))
                        {
                            csharpcmdlist.Add(csharpcmds);
                        }

                        csharpcmdlist.Add(PRC_iiwa_FormatWAIT(outputcmds[index]));
                    }

                    index += 1;
                }

                csharpheader.Add(csharpcmdlist);

                // Both branches build the same path from savedir, projectname and ".xml".
                // FileMode.Create overwrites any existing file at that path.
                var csharpfilepath = CodeGenMethods.PRC_ConstructPathXPlattform(settings.savedir, settings.projectname, ".xml");
                using (var csharpstream = new FileStream(csharpfilepath, FileMode.Create))
                {
                    csharpheader.Save(csharpstream);
                }
            }
            else
            {
                //save frames in seperate file

                var framefilecontent = editedcmds;
                var ctcmdcount = framefilecontent.Count;

                // In frame mode the root is RoboticsAPIData with a version element of 3, and every
                // frame goes into a single world element.
                var framefilexml = new XElement("RoboticsAPIData",
                    new XElement("version", "3"));

                var framefilexmlfile = new XElement("world");

                var counter = 0;

                while (counter < (ctcmdcount))
                {
                    // Only LIN and PTP commands become frames; every other type is skipped. No
                    // settings block is written in this mode.
                    if (framefilecontent[counter].cmdtype == PRC_CommandType.LIN)
                        framefilexmlfile.Add(PRC_iiwa_FormatLINFrame(framefilecontent[counter]));
                    else if (framefilecontent[counter].cmdtype == PRC_CommandType.PTP)
                        framefilexmlfile.Add(PRC_iiwa_FormatPTPFrame(framefilecontent[counter]));

                    counter += 1;
                }

                framefilexml.Add(framefilexmlfile);

                var filepath = CodeGenMethods.PRC_ConstructPathXPlattform(settings.savedir, settings.projectname, ".xml");
                using (var framestream = new FileStream(filepath, FileMode.Create))
                {
                    framefilexml.Save(framestream);
                }
            }
        }

        /// <summary>
        /// Builds a frame named "LIN " plus the command's tag. x/y/z are copied as given, and a/b/c
        /// are converted to radians, so an a_val of 180 becomes about 3.14159. The only redundancy
        /// value is E1, taken from e01_val and also converted to radians.
        /// </summary>
        public static XElement PRC_iiwa_FormatLINFrame(PRC_CommandData cmd)
        {
            var linframe = new XElement("frame",
                new XAttribute("name", "LIN " + cmd.additionaldata.GetTag()),
                new XElement("transformation", new XAttribute("x", cmd.LINPTPMove.cartesianvals.x_val),
                    new XAttribute("y", cmd.LINPTPMove.cartesianvals.y_val), new XAttribute("z", cmd.LINPTPMove.cartesianvals.z_val),
                    new XAttribute("a", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.a_val)),
                    new XAttribute("b", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.b_val)),
                    new XAttribute("c", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.c_val))),
                new XElement("redundancyData",
                    new XElement("redundancy", new XAttribute("transformationProviderName", "legacy"),
                        new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.LBRE1Redundancy"),
                        new XElement("info", new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.LBRE1Redundancy$E1Parameter"), new XAttribute("value", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                            new XAttribute("valueType", "java.lang.Double")))));
            return linframe;
        }

        /// <summary>
        /// Works like the LIN frame, except that the redundancy also carries a status integer
        /// parsed from the binary string statusbit, so "010" becomes 2.
        /// </summary>
        public static XElement PRC_iiwa_FormatPTPFrame(PRC_CommandData cmd)
        {
            // A turn parameter is added only when turnbit is non-empty. It is the FormatTURN
            // result parsed in base 2. For example, turnbit "001011" with e01_val 10 gives
            // "0010111", which parses to 23.
            if (cmd.LINPTPMove.turnbit != "")
            {
                var ptpframeturnbit = new XElement("frame",
                    new XAttribute("name", "PTP " + cmd.additionaldata.GetTag()),
                    new XElement("transformation", new XAttribute("x", cmd.LINPTPMove.cartesianvals.x_val),
                        new XAttribute("y", cmd.LINPTPMove.cartesianvals.y_val),
                        new XAttribute("z", cmd.LINPTPMove.cartesianvals.z_val),
                        new XAttribute("a", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.a_val)),
                        new XAttribute("b", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.b_val)),
                        new XAttribute("c", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.c_val))),
                    new XElement("redundancyData",
                        new XElement("redundancy", new XAttribute("transformationProviderName", "legacy"),
                            new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.LBRE1Redundancy"),
                            new XElement("info", new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.StatusTurnRedundancy$StatusParameter"), new XAttribute("value", Convert.ToInt32(cmd.LINPTPMove.statusbit, 2)),
                                new XAttribute("valueType", "java.lang.Integer")),
                            new XElement("info", new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.StatusTurnRedundancy$TurnParameter"), new XAttribute("value", Convert.ToInt32(PRC_iiwa_FormatTURN(
                                cmd.LINPTPMove.turnbit,
                                cmd.LINPTPMove.axisvals.e01_val), 2)),
                                new XAttribute("valueType", "java.lang.Integer")),
                            new XElement("info",
                                new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.LBRE1Redundancy$E1Parameter"),
                                new XAttribute("value", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                                new XAttribute("valueType", "java.lang.Double")))));
                return ptpframeturnbit;
            }

            // Without a turnbit, the frame carries only the status and E1 parameters.
            var ptpframe = new XElement("frame",
                    new XAttribute("name", "PTP " + cmd.additionaldata.GetTag()),
                    new XElement("transformation", new XAttribute("x", cmd.LINPTPMove.cartesianvals.x_val),
                        new XAttribute("y", cmd.LINPTPMove.cartesianvals.y_val),
                        new XAttribute("z", cmd.LINPTPMove.cartesianvals.z_val),
                        new XAttribute("a", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.a_val)),
                        new XAttribute("b", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.b_val)),
                        new XAttribute("c", PRC_iiwa_DegToRad(cmd.LINPTPMove.cartesianvals.c_val))),
                    new XElement("redundancyData",
                        new XElement("redundancy", new XAttribute("transformationProviderName", "legacy"),
                            new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.LBRE1Redundancy"),
                            new XElement("info", new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.StatusTurnRedundancy$StatusParameter"), new XAttribute("value", Convert.ToInt32(cmd.LINPTPMove.statusbit, 2)),
                                new XAttribute("valueType", "java.lang.Integer")),
                            new XElement("info",
                                new XAttribute("type", "com.kuka.roboticsAPI.deviceModel.LBRE1Redundancy$E1Parameter"),
                                new XAttribute("value", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                                new XAttribute("valueType", "java.lang.Double")))));
            return ptpframe;
        }

        /// <summary>
        /// VEL is speed multiplied by 1000, so 0.25 gives 250. E1VAL and KMRTHETA are in radians,
        /// KMRX/KMRY are copied as given, and INT is the command's own interpolation. The FRAME
        /// element here wraps the FRAME returned by FrameToXE, giving a nested FRAME/FRAME
        /// structure, unlike the PTP form.
        /// </summary>
        public static XElement PRC_iiwa_FormatLIN(PRC_CommandData cmd)
        {
            // The presence of sunrisestiffnessX alone selects the LINCOMP form. The Y and Z
            // stiffness keys and the three add-force keys are then read without a check, so all
            // six keys have to be set together.
            if (cmd.additionaldata.ContainsKey("sunrisestiffnessX"))
            {
                var lincont = new XElement("PRC_CMD",
                        new XElement("TYPE", "LINCOMP"), new XElement("FRAME", PRC_iiwa_FrameToXE(cmd.LINPTPMove.cartesianvals, "FRAME")),
                        new XElement("VEL", cmd.LINPTPMove.speed * 1000), new XElement("E1VAL", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                        new XElement("KMRX", cmd.LINPTPMove.axisvals.e02_val),
                        new XElement("KMRY", cmd.LINPTPMove.axisvals.e03_val),
                        new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e04_val)),
                        new XElement("INT", cmd.LINPTPMove.interpolation),
                        new XElement("STIFFX", cmd.additionaldata["sunrisestiffnessX"]),
                        new XElement("STIFFY", cmd.additionaldata["sunrisestiffnessY"]),
                        new XElement("STIFFZ", cmd.additionaldata["sunrisestiffnessZ"]),
                        new XElement("ADDFX", cmd.additionaldata["sunriseaddforceX"]),
                        new XElement("ADDFY", cmd.additionaldata["sunriseaddforceY"]),
                        new XElement("ADDFZ", cmd.additionaldata["sunriseaddforceZ"]));

                return lincont;
            }

            // This is the plain form, used when no stiffness key is present.
            var lin = new XElement("PRC_CMD",
                    new XElement("TYPE", "LIN"), new XElement("FRAME", PRC_iiwa_FrameToXE(cmd.LINPTPMove.cartesianvals, "FRAME")),
                    new XElement("VEL", cmd.LINPTPMove.speed * 1000), new XElement("E1VAL", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                    new XElement("KMRX", cmd.LINPTPMove.axisvals.e02_val), new XElement("KMRY", cmd.LINPTPMove.axisvals.e03_val),
                    new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e04_val)),
                    new XElement("INT", cmd.LINPTPMove.interpolation));

            return lin;
        }

        /// <summary>
        /// Returns one element per Cartesian point. axisvals is read at the same index, so it needs
        /// at least as many entries as cartesianvals. Every point uses speed[0] * 1000, and no INT
        /// element is written. With no points the result is an empty list, so only the tool and IO
        /// elements appear for that command.
        /// </summary>
        public static List<XElement> PRC_iiwa_FormatSPL(PRC_CommandData cmd)
        {
            var xmlcmds = new List<XElement>();
            var counter = 0;
            while (counter < cmd.SPLCIRmove.cartesianvals.Count)
            {
                var spl = new XElement("PRC_CMD",
                    new XElement("TYPE", "SPL"), new XElement("FRAME", PRC_iiwa_FrameToXE(cmd.SPLCIRmove.cartesianvals[counter], "FRAME")),
                    new XElement("VEL", cmd.SPLCIRmove.speed[0] * 1000),
                    new XElement("E1VAL", PRC_iiwa_DegToRad(cmd.SPLCIRmove.axisvals[counter].e01_val)),
                    new XElement("KMRX", cmd.SPLCIRmove.axisvals[counter].e02_val),
                    new XElement("KMRY", cmd.SPLCIRmove.axisvals[counter].e03_val),
                    new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.SPLCIRmove.axisvals[counter].e04_val)));
                xmlcmds.Add(spl);
                counter += 1;
            }

            return xmlcmds;
        }

        /// <summary>
        /// The target is cartesianvals[2] and the auxiliary point is cartesianvals[1], so at least
        /// three points are needed; index 0 is not read here. E1 and the KMR values come from
        /// axisvals[0].
        /// </summary>
        public static XElement PRC_iiwa_FormatCIR(PRC_CommandData cmd)
        {
            var cir = new XElement("PRC_CMD",
                new XElement("TYPE", "CIR"), PRC_iiwa_FrameToXE(cmd.SPLCIRmove.cartesianvals[2], "FRAME"),
                PRC_iiwa_AuxFrameToXE(cmd.SPLCIRmove.cartesianvals[1], "AUXFRAME"),
                new XElement("VEL", cmd.SPLCIRmove.speed[0] * 1000), new XElement("E1VAL", PRC_iiwa_DegToRad(cmd.SPLCIRmove.axisvals[0].e01_val)),
                new XElement("KMRX", cmd.SPLCIRmove.axisvals[0].e02_val),
                new XElement("KMRY", cmd.SPLCIRmove.axisvals[0].e03_val),
                new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.SPLCIRmove.axisvals[0].e04_val)),
                new XElement("INT", cmd.SPLCIRmove.interpolation));
            return cir;
        }

        /// <summary>
        /// TIME is the command's timestamp as stored, with no unit conversion.
        /// </summary>
        public static XElement PRC_iiwa_FormatWAIT(PRC_CommandData cmd)
        {
            var wait = new XElement("PRC_CMD",
                new XElement("TYPE", "WAIT"), new XElement("TIME", cmd.timestamp));
            return wait;
        }

        /// <summary>
        /// VEL is speed divided by 100, so 50 gives 0.5, unlike the ×1000 used for LIN, SPL and
        /// CIR. STATUS is the statusbit string as is, and TURN is the seven-character FormatTURN
        /// output. The FRAME element is placed directly, not wrapped.
        /// </summary>
        public static XElement PRC_iiwa_FormatPTP(PRC_CommandData cmd)
        {
            // The same six-key rule as in FormatLIN applies here; it selects the PTPCOMP form.
            if (cmd.additionaldata.ContainsKey("sunrisestiffnessX"))
            {
                var ptpcomp = new XElement("PRC_CMD",
                        new XElement("TYPE", "PTPCOMP"), PRC_iiwa_FrameToXE(cmd.LINPTPMove.cartesianvals, "FRAME"),
                        new XElement("VEL", cmd.LINPTPMove.speed / 100),
                        new XElement("STATUS", cmd.LINPTPMove.statusbit),
                        new XElement("TURN", PRC_iiwa_FormatTURN(cmd.LINPTPMove.turnbit, cmd.LINPTPMove.axisvals.e01_val)),
                        new XElement("E1VAL", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                        new XElement("KMRX", cmd.LINPTPMove.axisvals.e02_val),
                        new XElement("KMRY", cmd.LINPTPMove.axisvals.e03_val),
                        new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e04_val)),
                        new XElement("INT", cmd.LINPTPMove.interpolation),
                        new XElement("STIFFX", cmd.additionaldata["sunrisestiffnessX"]),
                        new XElement("STIFFY", cmd.additionaldata["sunrisestiffnessY"]),
                        new XElement("STIFFZ", cmd.additionaldata["sunrisestiffnessZ"]),
                        new XElement("ADDFX", cmd.additionaldata["sunriseaddforceX"]),
                        new XElement("ADDFY", cmd.additionaldata["sunriseaddforceY"]),
                        new XElement("ADDFZ", cmd.additionaldata["sunriseaddforceZ"]));

                return ptpcomp;
            }

            var ptp = new XElement("PRC_CMD",
                new XElement("TYPE", "PTP"), PRC_iiwa_FrameToXE(cmd.LINPTPMove.cartesianvals, "FRAME"),
                new XElement("VEL", cmd.LINPTPMove.speed / 100),
                new XElement("STATUS", cmd.LINPTPMove.statusbit),
                new XElement("TURN", PRC_iiwa_FormatTURN(cmd.LINPTPMove.turnbit, cmd.LINPTPMove.axisvals.e01_val)),
                new XElement("E1VAL", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e01_val)),
                new XElement("KMRX", cmd.LINPTPMove.axisvals.e02_val), new XElement("KMRY", cmd.LINPTPMove.axisvals.e03_val),
                new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.LINPTPMove.axisvals.e04_val)),
                new XElement("INT", cmd.LINPTPMove.interpolation));
            return ptp;
        }

        /// <summary>
        /// Widens a six-character turn string to seven characters by inserting a bit at position 4.
        /// The bit is "1" when e01val is zero or positive and "0" when it is negative. For example,
        /// "001011" with -5 gives "0010" + "0" + "11" = "0010011". Any other input length returns
        /// an empty string.
        /// </summary>
        public static string PRC_iiwa_FormatTURN(string turnbit, double e01val)
        {
            if (turnbit.Length == 6)
            {
                var newturnbit = "";

                if (e01val >= 0)
                    newturnbit = "1";
                else
                    newturnbit = "0";

                var writeturnbit = turnbit.Substring(0, 4) + newturnbit + turnbit.Substring(4, 2);
                return writeturnbit;
            }

            var emptyturnbit = "";

            return emptyturnbit;
        }

        /// <summary>
        /// Joint values go through AxisToXE, followed by the KMR values, VEL as speed / 100, and
        /// INT. No E1VAL element is written, because e01 already sits inside the AXIS element.
        /// </summary>
        public static XElement PRC_iiwa_FormatAxis(PRC_CommandData cmd)
        {
            var axis = new XElement("PRC_CMD",
                new XElement("TYPE", "AXIS"), PRC_iiwa_AxisToXE(cmd.PTPAxisMove.axisvals),
                new XElement("KMRX", cmd.PTPAxisMove.axisvals.e02_val),
                new XElement("KMRY", cmd.PTPAxisMove.axisvals.e03_val),
                new XElement("KMRTHETA", PRC_iiwa_DegToRad(cmd.PTPAxisMove.axisvals.e04_val)),
                new XElement("VEL", cmd.PTPAxisMove.speed / 100),
                new XElement("INT", cmd.PTPAxisMove.interpolation));
            return axis;
        }

        /// <summary>
        /// Works like FrameToXE, but the child tags carry an "a" suffix. This keeps the circle's
        /// auxiliary point apart from its target frame inside the same PRC_CMD.
        /// </summary>
        public static XElement PRC_iiwa_AuxFrameToXE(PRC_CartesianVals vals, string name = "AUXFRAME")
        {
            var xfrm = new XElement(name,
                new XElement("Xa", vals.x_val),
                new XElement("Ya", vals.y_val),
                new XElement("Za", vals.z_val),
                new XElement("Aa", PRC_iiwa_DegToRad(vals.a_val)),
                new XElement("Ba", PRC_iiwa_DegToRad(vals.b_val)),
                new XElement("Ca", PRC_iiwa_DegToRad(vals.c_val)));
            return xfrm;
        }

        /// <summary>
        /// X/Y/Z are copied as given; A/B/C are converted from degrees to radians, so 90 gives
        /// about 1.5708.
        /// </summary>
        public static XElement PRC_iiwa_FrameToXE(PRC_CartesianVals vals, string name = "FRAME")
        {
            var xfrm = new XElement(name,
                new XElement("X", vals.x_val),
                new XElement("Y", vals.y_val),
                new XElement("Z", vals.z_val),
                new XElement("A", PRC_iiwa_DegToRad(vals.a_val)),
                new XElement("B", PRC_iiwa_DegToRad(vals.b_val)),
                new XElement("C", PRC_iiwa_DegToRad(vals.c_val)));
            return xfrm;
        }

        /// <summary>
        /// Writes seven joints. e01_val becomes A03, and a03 to a06 shift to A04 to A07. All values
        /// are converted to radians.
        /// </summary>
        public static XElement PRC_iiwa_AxisToXE(PRC_AxVals vals)
        {
            var axes = new XElement("AXIS",
                new XElement("A01", PRC_iiwa_DegToRad(vals.a01_val)),
                new XElement("A02", PRC_iiwa_DegToRad(vals.a02_val)),
                new XElement("A03", PRC_iiwa_DegToRad(vals.e01_val)),
                new XElement("A04", PRC_iiwa_DegToRad(vals.a03_val)),
                new XElement("A05", PRC_iiwa_DegToRad(vals.a04_val)),
                new XElement("A06", PRC_iiwa_DegToRad(vals.a05_val)),
                new XElement("A07", PRC_iiwa_DegToRad(vals.a06_val)));
            return axes;
        }

        /// <summary>
        /// Returns the elements that go before the current command: a CHANGETOOL when the tool ids
        /// differ, then one IO element per entry when the current IO state is flagged for update.
        /// Each command's tool and IO state come from the member that matches its type; KRL, WAIT
        /// and WAITFOR use customkrl.
        /// </summary>
        public static List<XElement> PRC_iiwa_CompareToolValsIOVals(PRC_CommandData currentcmd, PRC_CommandData prevcmd)
        {
            var xmlcmds = new List<XElement>();

            // A command whose type matches none of the checks below keeps these freshly
            // constructed states.
            PRC_ToolState tool2 = new PRC_ToolState();
            PRC_IOState io2 = new PRC_IOState();
            var morphcmd = false;

            //cmd i1

            PRC_ToolState tool1 = new PRC_ToolState();
            PRC_IOState io1 = new PRC_IOState();

            if (currentcmd.cmdtype == PRC_CommandType.PTP || currentcmd.cmdtype == PRC_CommandType.LIN)
            {
                tool1 = currentcmd.LINPTPMove.toolstate;
                io1 = currentcmd.LINPTPMove.iostate;
            }

            if (currentcmd.cmdtype == PRC_CommandType.AXIS)
            {
                tool1 = currentcmd.PTPAxisMove.toolstate;
                io1 = currentcmd.PTPAxisMove.iostate;
            }

            if (currentcmd.cmdtype == PRC_CommandType.KRL)
            {
                tool1 = currentcmd.customkrl.toolstate;
                io1 = currentcmd.customkrl.iostate;
            }

            if (currentcmd.cmdtype == PRC_CommandType.SPL || currentcmd.cmdtype == PRC_CommandType.CIR)
            {
                tool1 = currentcmd.SPLCIRmove.toolstate;
                io1 = currentcmd.SPLCIRmove.iostate;
            }

            if (currentcmd.cmdtype == PRC_CommandType.WAIT)
            {
                tool1 = currentcmd.customkrl.toolstate;
                io1 = currentcmd.customkrl.iostate;
            }

            if (currentcmd.cmdtype == PRC_CommandType.WAITFOR)
            {
                tool1 = currentcmd.customkrl.toolstate;
                io1 = currentcmd.customkrl.iostate;
            }

            //cmd i2

            if (prevcmd.cmdtype == PRC_CommandType.PTP || prevcmd.cmdtype == PRC_CommandType.LIN)
            {
                tool2 = prevcmd.LINPTPMove.toolstate;
                io2 = prevcmd.LINPTPMove.iostate;
            }

            if (prevcmd.cmdtype == PRC_CommandType.AXIS)
            {
                tool2 = prevcmd.PTPAxisMove.toolstate;
                io2 = prevcmd.PTPAxisMove.iostate;
            }

            if (((prevcmd.cmdtype == PRC_CommandType.SPL | prevcmd.cmdtype == PRC_CommandType.CIR)))
            {
                tool2 = prevcmd.SPLCIRmove.toolstate;
                io2 = prevcmd.SPLCIRmove.iostate;
            }

            if (prevcmd.cmdtype == PRC_CommandType.KRL)
            {
                tool2 = prevcmd.customkrl.toolstate;
                io2 = prevcmd.customkrl.iostate;
            }

            if (prevcmd.cmdtype == PRC_CommandType.WAIT)
            {
                tool2 = prevcmd.customkrl.toolstate;
                io2 = prevcmd.customkrl.iostate;
            }

            if (prevcmd.cmdtype == PRC_CommandType.WAITFOR)
            {
                tool2 = prevcmd.customkrl.toolstate;
                io2 = prevcmd.customkrl.iostate;
            }

            // After a ROBOTEAM command, the previous state is replaced with the current one, so no
            // CHANGETOOL is emitted. IO output still depends only on the current update flag.
            if ((prevcmd.cmdtype == PRC_CommandType.ROBOTEAM))
                morphcmd = true;

            if (morphcmd)
            {
                tool2 = tool1;
                io2 = io1;
            }

            //get differences between tool,

            if (tool1.tooldata.toolid != tool2.tooldata.toolid)
            {
                // The tool change carries the new tool's frame, nested as FRAME/FRAME.
                var toolcode = new XElement("PRC_CMD",
                    new XElement("TYPE", "CHANGETOOL"),
                    new XElement("FRAME", PRC_iiwa_FrameToXE(tool1.tooldata.toolvals, "FRAME")));
                xmlcmds.Add(toolcode);
            }

            //get differences between io values and compose
            if (io1.update)
            {
                // IO entries are not compared with the previous command; every entry of the
                // current IO data is written whenever update is set.
                foreach (var iodif in io1.iodata)
                {
                    XElement iocode;

                    // Positive keys become digital elements whose value is converted to a boolean.
                    // Zero and negative keys become analog elements numbered by the absolute key,
                    // so key -3 with value 0.5 gives ANIO 3 with state 0.5. Every entry carries
                    // the same cont value.
                    if (iodif.Key > 0)
                        iocode = new XElement("PRC_CMD",
                            new XElement("TYPE", "DIGIO"), new XElement("IONUM", iodif.Key.ToString()),
                            new XElement("IOCONT", io1.iodata.cont), new XElement("IOSTATE", Convert.ToBoolean(iodif.Value)));
                    else
                        iocode = new XElement("PRC_CMD",
                            new XElement("TYPE", "ANIO"), new XElement("IONUM", Math.Abs(iodif.Key).ToString()),
                            new XElement("IOCONT", io1.iodata.cont), new XElement("IOSTATE", iodif.Value));

                    xmlcmds.Add(iocode);
                }
            }

            return xmlcmds;
        }

        /// <summary>
        /// 180 degrees gives π, about 3.14159.
        /// </summary>
        public static double PRC_iiwa_DegToRad(double degree)
        {
            var rad = degree * Math.PI / 180;
            return rad;
        }

        /// <summary>
        /// This is the inverse of DegToRad: π gives 180, and 1 gives about 57.2958.
        /// </summary>
        public static double PRC_iiwa_RadToDeg(double rad)
        {
            var degree = rad / Math.PI * 180;
            return degree;
        }
    }
}
