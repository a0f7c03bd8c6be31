using LorvaLin.Geometry;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Static;
using System.Collections.Generic;

namespace LorvaLin.PRC_Methods
{
    public partial class MainMethods
    {

        /// <summary>
        /// The central method to refresh the visualization of the output. It calculates the robot transformations, colors the axes that are out of range or in collision, creates the coordinate frames of the commands, the colored toolpath, the robot skeletons of all positions and the tool frames.
        /// </summary>
        /// <param name="cartlinebuffer">(Input/Output) Coordinate frames of the commands.</param>
        /// <param name="toolpathbuffer">(Input/Output) Toolpath points and their polylines.</param>
        /// <param name="renderinput">(Input) Commands and toolpath to visualize.</param>
        /// <param name="robot">(Input) Data for the robot.</param>
        /// <param name="settings">(Input) Settings from GUI.</param>
        /// <param name="DoRefresh">If the visualization needs a refresh.</param>
        /// <returns>Returns a new PRC_VisualizationData that contains the robot visualization, the robot skeletons, the refresh flag, the coordinate frames of the commands, the toolpath polylines, the tool frames and the robot and tool hash.</returns>
        public static PRC_VisualizationData PRC_CreateVisualizationData(ref PRC_FrameCollector cartlinebuffer, ref PRC_ToolPathBuffer toolpathbuffer, PRC_PreVisualOut renderinput, PRC_RobotData robot, PRC_GUISettings settings, bool DoRefresh)
        {
            //Normal Descartes command vis
            Color cart1frame = Color.FromArgb(255, 150, 150, 150);
            Color cart2frame = Color.FromArgb(255, 60, 60, 60);

            Color colidleminus = Color.Salmon;
            Color colidlepos = Color.Red;
            Color reserveidle = Color.LightYellow;
            Color outofreachidle = Color.LightSalmon;

            Color xcolor = Color.Red;
            Color ycolor = Color.Green;
            Color zcolor = Color.Blue;

            //Data to return
            PRC_VisualizationData visualizationdata = new PRC_VisualizationData();

            //List of Robot visuals
            List<PRC_RobotVisual> robovis = new List<PRC_RobotVisual>();
            //A list that will store the colored toolpath polylines
            List<Polyline> tppolylines = new List<Polyline>();

            //Set the tool hash to default
            int GUIhasharray = robot.hash;

            //Add the external axes and tools and test if refresh is needed
            bool DoRefreshNow = false;

            //Add all the external axes
            if (robot.externalaxes != null)
            {
                if (robot.externalaxes.Count > 0)
                {
                    foreach (var ax in robot.externalaxes)
                    {
                        if (ax.type == 1) DoRefreshNow = true;
                        GUIhasharray += ax.hash;
                    }
                }
            }


            //Add tool and basis hashes
            foreach (var axtool in renderinput.tools)
            {
                GUIhasharray += axtool.tooldata.hash;
            }


            if (robot.robtype == PRC_KinematicType.robot7dof)
            {
                //Get the frames
                robovis = iiwaSunriseMethods.PRC_iiwa_CalculateTransformations(renderinput.visualcmds, robot);
            }
            else
            {
                robovis = KinematicMethods.PRC_CalculateTransformations(renderinput.visualcmds, robot);
            }

            //Add the tool state if it exists
            foreach (PRC_RobotVisual rv in robovis)
            {
                if (rv.additionaldata != null)
                {
                    int ad = rv.additionaldata.GetToolState();
                    // A tool state of -1 means no state and adds nothing to the hash.
                    if (ad != -1) GUIhasharray += ad;
                }
            }

            //Do Refresh
            DoRefreshNow = (DoRefreshNow || DoRefresh) && settings.showendefficon;

            //Coordinate frames of the commands
            if (DoRefreshNow)
            {
                cartlinebuffer = AuxMethods.PRC_MassCreateVisFrames(renderinput.allcmds, 20, robovis[0].rotaxtransform, renderinput.isAXIS);
            }
            else if (!settings.showendefficon)
            {
                // A hidden icon clears the frames, while a shown icon without a refresh keeps the
                // buffered frames.
                cartlinebuffer = new PRC_FrameCollector();
            }

            #region ToolPathVis

            //Toolpath segments before the split point, after the split point and in collision
            List<Polyline> beforelines = new List<Polyline>();
            List<Polyline> afterlines = new List<Polyline>();
            List<Polyline> errorlines = new List<Polyline>();
            // The start state matches none of the three branches, so the first point opens a
            // segment without closing any previous one.
            PRC_CrvVisType crvstate = PRC_CrvVisType.start;

            if (settings.showtoolpath)
            {
                Transform changebasis = Transform.ChangeBasis(robovis[0].rotaxtransform, Plane.WorldXY);
                //This code determines if the toolpath is on an external axis or on world.
                bool isaxis = true;
                // An axis plane equal to WorldXY means the toolpath is on world, not on an
                // external axis.
                if (robovis[0].rotaxtransform.Equals(Plane.WorldXY))
                {
                    isaxis = false;
                }

                List<PRC_ToolpathData> pathtovisualize = new List<PRC_ToolpathData>();

                //Only recreate the toolpath if refreshing, if there is none yet or if it is on an external axis
                if (DoRefresh || toolpathbuffer.toolPath.Count < 1 || isaxis)
                {
                    //Add this toolpath point to buffer
                    for (int jkj = 0; jkj < renderinput.crvvis.Count; jkj++)
                    {
                        PRC_ToolpathData tg = renderinput.crvvis[jkj];
                        pathtovisualize.Add(new PRC_ToolpathData(tg.pt.Transform(changebasis), renderinput.crvvis[jkj].iscollision, renderinput.crvvis[jkj].isAXIS));
                    }
                    toolpathbuffer.toolPath = pathtovisualize;
                }
                else
                {
                    pathtovisualize = toolpathbuffer.toolPath;
                }

                #region TP Breakpoints
                // Segments are rebuilt only on a refresh, for short paths, when no polylines are cached
                // yet, or when the path sits on an external axis. Otherwise all three segment lists stay
                // empty and the cached polylines are returned unchanged.
                if (DoRefresh || pathtovisualize.Count < PRC_GlobalVars.PRC_ToolPathTreshold || toolpathbuffer.toolPathPolyLine.Count == 0 || isaxis)
                {
                    //Long toolpaths are not split
                    if (pathtovisualize.Count > PRC_GlobalVars.PRC_ToolPathTreshold)
                    {
                        renderinput.tpsplitpt = pathtovisualize.Count - 1;
                        renderinput.splitpt = pathtovisualize.Count - 1;
                    }

                    for (int ko = 0; ko < pathtovisualize.Count; ko++)
                    {
                        // A collision point always goes to the error segments, whatever its
                        // position relative to the split point.
                        if (pathtovisualize[ko].iscollision == false)
                        {
                            if (ko < renderinput.tpsplitpt)
                            {
                                if (crvstate == PRC_CrvVisType.crvbefore)
                                {
                                    beforelines[beforelines.Count - 1].Add(pathtovisualize[ko].pt);
                                }
                                else
                                {
                                    // Each state change opens a new polyline. The same point is
                                    // also appended to the segment that just ended, so consecutive
                                    // segments share an end point and the drawn path has no gaps.
                                    Polyline newline = new Polyline();
                                    newline.Add(pathtovisualize[ko].pt);
                                    beforelines.Add(new Polyline(newline));
                                    //Close the gap to the previous segment
                                    if (crvstate == PRC_CrvVisType.crvafter)
                                    {
                                        afterlines[afterlines.Count - 1].Add(pathtovisualize[ko].pt);
                                    }
                                    else if (crvstate == PRC_CrvVisType.crverror)
                                    {
                                        errorlines[errorlines.Count - 1].Add(pathtovisualize[ko].pt);
                                    }
                                    crvstate = PRC_CrvVisType.crvbefore;
                                }
                            }
                            else
                            {
                                if (crvstate == PRC_CrvVisType.crvafter)
                                {
                                    afterlines[afterlines.Count - 1].Add(pathtovisualize[ko].pt);
                                }
                                else
                                {
                                    Polyline newline = new Polyline();
                                    newline.Add(pathtovisualize[ko].pt);
                                    afterlines.Add(new Polyline(newline));
                                    //Close the gap to the previous segment
                                    if (crvstate == PRC_CrvVisType.crvbefore)
                                    {
                                        beforelines[beforelines.Count - 1].Add(pathtovisualize[ko].pt);
                                    }
                                    else if (crvstate == PRC_CrvVisType.crverror)
                                    {
                                        errorlines[errorlines.Count - 1].Add(pathtovisualize[ko].pt);
                                    }
                                    crvstate = PRC_CrvVisType.crvafter;
                                }
                            }
                        }
                        else
                        {
                            if (crvstate == PRC_CrvVisType.crverror)
                            {
                                errorlines[errorlines.Count - 1].Add(pathtovisualize[ko].pt);
                            }
                            else
                            {
                                Polyline newline = new Polyline();
                                newline.Add(pathtovisualize[ko].pt);
                                errorlines.Add(new Polyline(newline));
                                //Close the gap to the previous segment
                                if (crvstate == PRC_CrvVisType.crvafter)
                                {
                                    afterlines[afterlines.Count - 1].Add(pathtovisualize[ko].pt);
                                }
                                else if (crvstate == PRC_CrvVisType.crvbefore)
                                {
                                    beforelines[beforelines.Count - 1].Add(pathtovisualize[ko].pt);
                                }
                                crvstate = PRC_CrvVisType.crverror;
                            }
                        }
                    }
                }
                #endregion

                //Color the segments
                foreach (Polyline line in beforelines)
                {
                    // Segments before the split point use the darker frame colour, segments after
                    // it the lighter one, and collisions use the collision colour.
                    tppolylines.Add(Polyline.SetColor(line, cart2frame));
                }
                foreach (Polyline line in afterlines)
                {
                    tppolylines.Add(Polyline.SetColor(line, cart1frame));
                }
                foreach (Polyline line in errorlines)
                {
                    tppolylines.Add(Polyline.SetColor(line, colidleminus));
                }

                // The buffer is only overwritten when segments were built this call. An empty
                // result keeps the previous polylines, which are still returned below.
                if (tppolylines.Count > 0)
                {
                    toolpathbuffer.toolPathPolyLine = tppolylines;
                }
            }

            #endregion

            //A list that will store the robot skeletons of all positions
            List<Polyline> robskeleton = new List<Polyline>();
            if (settings.showallpos)
            {
                List<PRC_RobotVisual> allvis;
                if (robot.robtype == PRC_KinematicType.robot7dof)
                {
                    allvis = iiwaSunriseMethods.PRC_iiwa_CalculateTransformations(renderinput.allcmds, robot);
                }
                else
                {
                    allvis = KinematicMethods.PRC_CalculateTransformations(renderinput.allcmds, robot);
                }

                // allvis is indexed by command, so the routine is expected to return one visual
                // per entry of allcmds.
                for (int lo = 0; lo < renderinput.allcmds.Count; lo++)
                {
                    // A positive index value marks the whole position as out of range or
                    // colliding. That position's skeleton is drawn in the warning colour instead
                    // of the idle colour.
                    if (renderinput.allcmds[lo].isoutofrange.index_val > 0 || renderinput.allcmds[lo].iscollision.index_val > 0)
                    {
                        robskeleton.AddRange(Polyline.SetColor(allvis[lo].robotskeleton, outofreachidle));
                    }
                    else
                    {
                        robskeleton.AddRange(Polyline.SetColor(allvis[lo].robotskeleton, reserveidle));
                    }
                }
            }

            int extaxcount = robot.externalaxes != null ? robot.externalaxes.Count : 0;

            // robovis and visualcmds are indexed in parallel, so visualcmds needs at least
            // robovis.Count entries.
            for (int j = 0; j < robovis.Count; j++)
            {
                //Add colors for out of ranges and collisions.
                robovis[j].ovcolors = new List<Color>();

                //Axis 1
                if (renderinput.visualcmds[j].isoutofrange.a01_val > 0 || renderinput.visualcmds[j].iscollision.a01_val > 0)
                {
                    // Axis 1, axis 6 and each external axis take two colour entries, while axes 2
                    // to 5 take one each. The list length is therefore 8 plus 2 per external axis,
                    // for example 12 with two external axes.
                    robovis[j].ovcolors.Add(colidlepos);
                    robovis[j].ovcolors.Add(colidlepos);
                }
                else
                {
                    // A null entry leaves that part in its default colour. The list must keep its
                    // fixed layout, so a null is added whenever no colour applies.
                    robovis[j].ovcolors.Add(null);
                    robovis[j].ovcolors.Add(null);
                }

                //Axis 2
                if (renderinput.visualcmds[j].isoutofrange.a02_val > 0 || renderinput.visualcmds[j].iscollision.a02_val > 0)
                {
                    robovis[j].ovcolors.Add(colidlepos);
                }
                else
                {
                    robovis[j].ovcolors.Add(null);
                }

                //Axis 3
                if (renderinput.visualcmds[j].isoutofrange.a03_val > 0 || renderinput.visualcmds[j].iscollision.a03_val > 0)
                {
                    robovis[j].ovcolors.Add(colidlepos);
                }
                else
                {
                    robovis[j].ovcolors.Add(null);
                }

                //Axis 4
                if (renderinput.visualcmds[j].isoutofrange.a04_val > 0 || renderinput.visualcmds[j].iscollision.a04_val > 0)
                {
                    robovis[j].ovcolors.Add(colidlepos);
                }
                else
                {
                    robovis[j].ovcolors.Add(null);
                }

                //Axis 5
                if (renderinput.visualcmds[j].isoutofrange.a05_val > 0 || renderinput.visualcmds[j].iscollision.a05_val > 0)
                {
                    robovis[j].ovcolors.Add(colidlepos);
                }
                else
                {
                    robovis[j].ovcolors.Add(null);
                }

                //Axis 6
                if (renderinput.visualcmds[j].isoutofrange.a06_val > 0 || renderinput.visualcmds[j].iscollision.a06_val > 0)
                {
                    robovis[j].ovcolors.Add(colidlepos);
                    robovis[j].ovcolors.Add(colidlepos);
                }
                else
                {
                    robovis[j].ovcolors.Add(null);
                    robovis[j].ovcolors.Add(null);
                }

                //External axes
                if (extaxcount > 0)
                {
                    if (renderinput.visualcmds[j].isoutofrange.e01_val > 0 || renderinput.visualcmds[j].iscollision.e01_val > 0)
                    {
                        robovis[j].ovcolors.Add(colidlepos);
                        robovis[j].ovcolors.Add(colidlepos);
                    }
                    else
                    {
                        robovis[j].ovcolors.Add(null);
                        robovis[j].ovcolors.Add(null);
                    }
                }

                if (extaxcount > 1)
                {
                    if (renderinput.visualcmds[j].isoutofrange.e02_val > 0 || renderinput.visualcmds[j].iscollision.e02_val > 0)
                    {
                        robovis[j].ovcolors.Add(colidlepos);
                        robovis[j].ovcolors.Add(colidlepos);
                    }
                    else
                    {
                        robovis[j].ovcolors.Add(null);
                        robovis[j].ovcolors.Add(null);
                    }
                }

                if (extaxcount > 2)
                {
                    if (renderinput.visualcmds[j].isoutofrange.e03_val > 0 || renderinput.visualcmds[j].iscollision.e03_val > 0)
                    {
                        robovis[j].ovcolors.Add(colidlepos);
                        robovis[j].ovcolors.Add(colidlepos);
                    }
                    else
                    {
                        robovis[j].ovcolors.Add(null);
                        robovis[j].ovcolors.Add(null);
                    }
                }

                // Only the first four external axes get colour entries, even if more are present.
                if (extaxcount > 3)
                {
                    if (renderinput.visualcmds[j].isoutofrange.e04_val > 0 || renderinput.visualcmds[j].iscollision.e04_val > 0)
                    {
                        robovis[j].ovcolors.Add(colidlepos);
                        robovis[j].ovcolors.Add(colidlepos);
                    }
                    else
                    {
                        robovis[j].ovcolors.Add(null);
                        robovis[j].ovcolors.Add(null);
                    }
                }
            }


            List<Polyline> actpos = new List<Polyline>();

            //Add the tool frame of each robot visual
            foreach (PRC_RobotVisual what in robovis)
            {
                // The displayed tool frame is built from the tool plane's Z axis and Y axis, in
                // that order.
                Plane currentTool = new Plane(what.toolpl.Origin, what.toolpl.ZAxis, what.toolpl.YAxis);
                actpos.AddRange(AuxMethods.PRC_CreateToolFrame(currentTool, 100, Plane.WorldXY));
            }


            //Return the robot data 
            visualizationdata.tools = renderinput.tools;
            visualizationdata.robovis = robovis;
            visualizationdata.robskeleton = robskeleton;
            // The incoming refresh flag is returned, not the combined flag that also depends on
            // the icon setting.
            visualizationdata.dorefresh = DoRefresh;
            visualizationdata.visualcartlines = cartlinebuffer;
            // If the toolpath is hidden, this still returns whatever polylines the buffer held
            // from earlier calls.
            visualizationdata.visualpolylines = toolpathbuffer.toolPathPolyLine;
            visualizationdata.actpos = actpos;
            visualizationdata.robottoolhash = GUIhasharray;
            return visualizationdata;
        }
    }
}
