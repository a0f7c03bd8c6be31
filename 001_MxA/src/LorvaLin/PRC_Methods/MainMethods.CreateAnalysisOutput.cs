/// *LANDALIA|PRC  Parser | PRC_Methods | MainMethods*
///
/// The MainMethods class includes the main execution methods of the LANDALIA|PRC library
///
///----------------------------------------------------------///

using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
    /// <summary>
    /// This class includes the primary methods of the LANDALIA|PRC library
    /// </summary>
    public partial class MainMethods
    {
        /// <summary>
        /// This method produces an output based on a predefined PRC_PreVisualOut.
        /// </summary>
        /// <param name="visout"></param>
        /// <param name="settings"></param>
        /// <param name="robvis"></param>
        /// <param name="robot"></param>
        /// <param name="KRL"></param>
        /// <returns></returns>
        public static PRC_AnalysisData PRC_CreateAnalysisOutput(PRC_PreVisualOut visout, PRC_GUISettings settings, List<PRC_RobotVisual> robvis, PRC_RobotData robot,
            string KRL)
        {
            // Builds the analysis data for a simulated robot program from the precomputed visual
            // output, but only when settings.outputanalysis is set. Each command in visout.allcmds
            // is visited once. Its virtual axis values are converted to real values for the given
            // robot. The results are appended to parallel lists of axis values, collision and
            // out-of-range axis values, IO states, ids, planes, additional data and timestamps,
            // along with a 0/1 out-of-range flag. These lists, the plane positions of every robot
            // visual, the split point and the KRL text are then passed to a new PRC_AnalysisData.
            List<List<double>> ax = default(List<List<double>>), mt = default(List<List<double>>), viomax = default(List<List<double>>);
            List<List<string>> io = default(List<List<string>>);
            List<List<Plane>> pl = default(List<List<Plane>>), splans = default(List<List<Plane>>);
            List<double> id = default(List<double>), ts = default(List<double>); List<string> ad = default(List<string>);
            List<double> outofrange = default(List<double>); int c = default(int);

            //#### --> OUTPUT ANALYSIS CREATION
            List<double> ax_aux = default(List<double>); List<double> ax_in_aux = default(List<double>);
            List<double> ax_vio_aux = default(List<double>); int spl_ax = default(int);

            // Stays null when analysis output is disabled, so callers get null rather than an
            // empty analysis object.
            PRC_AnalysisData output = null;
            if (settings.outputanalysis)
            {
                //##### INITIALIZE LISTS
                ax = new List<List<double>>();
                mt = new List<List<double>>();
                viomax = new List<List<double>>();
                io = new List<List<string>>();
                pl = new List<List<Plane>>();
                splans = new List<List<Plane>>();
                id = new List<double>();
                ts = new List<double>();
                ad = new List<string>();
                outofrange = new List<double>();

                //## Creates the direct analysis output that includes time stamps, cmdtype ids and axes ang IO values (bool)
                #region ACTUAL NC TRAJECTORY PARAMETERS

                c = visout.allcmds.Count;

                for (int cmd = 0; cmd < c; cmd++)
                {
                    //##### OUT OF RANGE FLAG
                    if (visout.allcmds[cmd].isoutofrange.index_val == 2)
                    {
                        // An index_val of 2 is stored as 1, and every other value is stored as 0.
                        // This keeps exactly one 0/1 flag per command, aligned with allcmds.
                        outofrange.Add(visout.allcmds[cmd].isoutofrange.index_val - 1);
                    }
                    else
                    {
                        outofrange.Add(0);
                    }

                    //##### AXIS CMDs
                    if (visout.allcmds[cmd].cmdtype == PRC_CommandType.AXIS)
                    {
                        // Axis values are first mapped from virtual to real joint values for this
                        // robot, then flattened into a list of doubles.
                        ax.Add(visout.allcmds[cmd].PTPAxisMove.axisvals.PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                        io.Add(visout.allcmds[cmd].PTPAxisMove.iostate.PRC_IOValsToList());
                    }
                    //##### PTP / LIN CMDs
                    else if (visout.allcmds[cmd].cmdtype == PRC_CommandType.LIN |
                        visout.allcmds[cmd].cmdtype == PRC_CommandType.PTP)
                    {
                        // LIN and PTP commands share the LINPTPMove container, so both are read
                        // the same way.
                        ax.Add(visout.allcmds[cmd].LINPTPMove.axisvals.PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                        io.Add(visout.allcmds[cmd].LINPTPMove.iostate.PRC_IOValsToList());
                    }
                    //##### CIR / SPL CMDs
                    else if (visout.allcmds[cmd].cmdtype == PRC_CommandType.SPL | visout.allcmds[cmd].cmdtype == PRC_CommandType.CIR)
                    {
                        // New lists are created for each SPL/CIR command so that each command's
                        // entry in ax, mt and viomax is a separate list.
                        ax_aux = new List<double>();
                        ax_in_aux = new List<double>();
                        ax_vio_aux = new List<double>();

                        // Each sub-point of a spline or circle is appended to one flat list. The
                        // collision and out-of-range values come from the command itself, so they
                        // are repeated once per sub-point. For example, k sub-points that each
                        // convert to n values give each of the three lists k·n values.
                        for (spl_ax = 0; spl_ax < visout.allcmds[cmd].SPLCIRmove.axisvals.Count; spl_ax++)
                        {
                            ax_aux.AddRange(visout.allcmds[cmd].SPLCIRmove.axisvals[spl_ax].PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                            ax_in_aux.AddRange(visout.allcmds[cmd].iscollision.PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                            ax_vio_aux.AddRange(visout.allcmds[cmd].isoutofrange.PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                        }

                        // Adding one list per command keeps ax, mt and viomax index-aligned with
                        // id and ts.
                        ax.Add(ax_aux);
                        mt.Add(ax_in_aux);
                        viomax.Add(ax_vio_aux);

                        // SPL/CIR commands add their id, planes, additional data and timestamp
                        // here, because the shared block below excludes them.
                        io.Add(visout.allcmds[cmd].SPLCIRmove.iostate.PRC_IOValsToList());
                        id.Add(visout.allcmds[cmd].cmdid);
                        pl.Add(AuxMethods.PRC_PlntoList(visout.allcmds[cmd]));
                        ad.Add(visout.allcmds[cmd].additionaldata.ToString());
                        ts.Add(visout.allcmds[cmd].timestamp);
                    }

                    //##### SHARED DATA OF ALL OTHER CMDs
                    if (!(visout.allcmds[cmd].cmdtype == PRC_CommandType.SPL | visout.allcmds[cmd].cmdtype == PRC_CommandType.CIR))
                    {
                        // This uses the negated SPL/CIR condition, so each command adds id, mt,
                        // viomax, pl, ad and ts exactly once. Commands of types other than AXIS,
                        // LIN, PTP, SPL and CIR reach only this block and add nothing to ax or io.
                        id.Add(visout.allcmds[cmd].cmdid);
                        mt.Add(visout.allcmds[cmd].iscollision.PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                        viomax.Add(visout.allcmds[cmd].isoutofrange.PRC_AxvalVirtualtoReal(robot).PRC_AxValstoList());
                        pl.Add(AuxMethods.PRC_PlntoList(visout.allcmds[cmd]));
                        ad.Add(visout.allcmds[cmd].additionaldata.ToString());
                        ts.Add(visout.allcmds[cmd].timestamp);
                    }
                }

                #endregion ACTUAL NC TRAJECTORY PARAMETERS

                // Adds one plane list per robot visual to splans, independent of the number of
                // commands.
                foreach (var robv in robvis)
                {
                    splans.Add(robv.robotplnpos);
                }

                //###### Create output Path
                output = new PRC_AnalysisData(ax, mt, viomax, io, id, ts, pl, splans, ad, visout.splitpt, KRL, outofrange);
            }

            // Returns the assembled analysis, or null when analysis output was not requested.
            return output;
        }
    }
}
