/*
 * Turns a list of motion commands into an XML robot program and writes it as "<projectname>.xml"
 * in the configured save directory. LIN commands become "Linear" elements carrying a Cartesian
 * target and speed. AXIS commands become "Joint" elements carrying six joint values. Commands of
 * any other type are skipped. The header element comes first, and each emitted move gets a running
 * number starting at 1.
 */
using LorvaLin.PRC_Classes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace LorvaLin.PRC.PRC_Methods
{
    public class PRC_IgusMethods
    {
        public static void PRC_Igus_CodeGen(List<PRC_CommandData> cmdin, PRC_GUISettings settings, PRC_RobotData robot)
        {
            // Root element; the header is added before the loop so every move element follows it
            // in document order.
            XElement program = new XElement("Program");

            XElement header = new XElement("Header",
                                                    new XAttribute("RobotName", "igus Rebel"),
                                                    new XAttribute("RobotType", "Rebel"),
                                                    new XAttribute("GripperType", ""),
                                                    new XAttribute("Software", "iRC V902-13-016-RC2"),
                                                    new XAttribute("VelocitySetting", "0"));

            program.Add(header);
            // Counts only emitted moves, so skipped command types leave no gaps: a LIN, a command
            // of another type, then an AXIS give Nr 1 and Nr 2.
            int counter = 0;
            for (int i = 0; i < cmdin.Count; i++)
            {
                if (cmdin[i].cmdtype == PRC_CommandType.LIN)
                {
                    counter++;
                    // The speed is multiplied by 1000, so 0.25 is written as vel 250. Acceleration
                    // 40 and smoothing 100 are fixed, and the external axes e1 to e4 are always
                    // written as 0.
                    XElement element1 = new XElement("Linear",
                                               new XAttribute("AbortCondition", "False"),
                                               new XAttribute("Nr", counter),
                                               new XAttribute("Source", "Numerical"),
                                               new XAttribute("vel", cmdin[i].LINPTPMove.speed * 1000),
                                               new XAttribute("acc", "40"),
                                               new XAttribute("smooth", "100"),
                                               new XAttribute("x", cmdin[i].LINPTPMove.cartesianvals.x_val),
                                               new XAttribute("y", cmdin[i].LINPTPMove.cartesianvals.y_val),
                                               new XAttribute("z", cmdin[i].LINPTPMove.cartesianvals.z_val),
                                               new XAttribute("a", cmdin[i].LINPTPMove.cartesianvals.a_val),
                                               new XAttribute("b", cmdin[i].LINPTPMove.cartesianvals.b_val),
                                               new XAttribute("c", cmdin[i].LINPTPMove.cartesianvals.c_val),
                                               new XAttribute("e1", "0"),
                                               new XAttribute("e2", "0"),
                                               new XAttribute("e3", "0"),
                                               new XAttribute("e4", "0"),
                                               new XAttribute("Descr", ""));
                    program.Add(element1);
                }

                if (cmdin[i].cmdtype == PRC_CommandType.AXIS)
                {
                    counter++;
                    // Convert.ToInt32 rounds to the nearest integer with halves going to even, so
                    // a speed of 12.5 gives velPercent 12. Axis 3 is written with its sign
                    // inverted, so a03_val 30 becomes a3 -30; the other axes pass through
                    // unchanged.
                    XElement element2 = new XElement("Joint",
                                               new XAttribute("AbortCondition", "False"),
                                               new XAttribute("Nr", counter),
                                               new XAttribute("Source", "Numerical"),
                                               new XAttribute("velPercent", Convert.ToInt32(cmdin[i].PTPAxisMove.speed)),
                                               new XAttribute("acc", "40"),
                                               new XAttribute("smooth", "100"),
                                               new XAttribute("a1", cmdin[i].PTPAxisMove.axisvals.a01_val),
                                               new XAttribute("a2", cmdin[i].PTPAxisMove.axisvals.a02_val),
                                               new XAttribute("a3", -cmdin[i].PTPAxisMove.axisvals.a03_val),
                                               new XAttribute("a4", cmdin[i].PTPAxisMove.axisvals.a04_val),
                                               new XAttribute("a5", cmdin[i].PTPAxisMove.axisvals.a05_val),
                                               new XAttribute("a6", cmdin[i].PTPAxisMove.axisvals.a06_val),
                                               new XAttribute("e1", "0"),
                                               new XAttribute("e2", "0"),
                                               new XAttribute("e3", "0"),
                                               new XAttribute("e4", "0"),
                                               new XAttribute("Descr", ""));
                    program.Add(element2);
                }
            }

            
            // The path is joined with a literal backslash. FileMode.Create overwrites any existing
            // file of that name, and the using block closes the stream once Save has written the
            // XML.
            string savedir = settings.savedir + "\\" + settings.projectname + ".xml";
            using (var stream = new FileStream(savedir, FileMode.Create))
            {
                program.Save(stream);
            }
        }
    }
}
