/*
 * Builds and maintains an OxyPlot chart of robot joint values over simulation time, and turns
 * clicks on it into a normalized simulation position. The constructor creates the plot. SetUpModel
 * then adds, in this order, a time axis, a visible joint axis keyed "reg" and a hidden axis keyed
 * "ext" for the external axes, and the constructor hooks the mouse handler that raises
 * SimPosUpdated. LoadData rebuilds every series and annotation from a list of PRC_GUIData records,
 * sets the time axis to run from 0 to the last record's time, and returns a code for collisions,
 * out-of-range steps or singularities. The click handler depends on that time range, and both
 * UpdateSimSlider and LoadData move the one dotted line object that marks the current step.
 */
using System.Collections.Generic;
using System.ComponentModel;
using OxyPlot.Axes;
using System;
using OxyPlot;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Classes;
using OxyPlot.Series;
using OxyPlot.Legends;
using OxyPlot.Annotations;

namespace JallaRia.Win.GUI
{   
    //The Library´s DataModel
    //Implements the INotifyPropertyChanged Interface to allow communication with the mainwindow-diagram
    //Has also some public variables to set the diagrams and more variables used later

    public class MainWindowModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for PlotModel. The code below reaches axes by position (Axes[0], Axes[1],
        /// Axes[2]), so the order in which SetUpModel adds them must stay as it is.
        /// </summary>
        private PlotModel plotModel;
        /// <summary>
        /// Replacing the model raises PropertyChanged with "PlotModel" so a bound view can pick up
        /// the new instance. Changes made inside the existing model do not raise it.
        /// </summary>
        public PlotModel PlotModel { get { return plotModel; } set { plotModel = value; OnPropertyChanged("PlotModel"); } }

        //Variable to store current Simulationposition
        private LineAnnotation PRC_CurrentSimLine = new LineAnnotation { Type = LineAnnotationType.Vertical, X = -1, LineStyle = LineStyle.Dot, Color = OxyColor.FromArgb(255, 255, 255, 255), StrokeThickness = 2 };

        //declaring events for Library-Control
        public event System.EventHandler<PRC_SimPosUpdatedEventArgs> SimPosUpdated;

        /// <summary>
        /// Raised only from the PlotModel setter, through OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        //declaring methods to call events for Library-Control
        protected virtual void OnPRCSimPos_Updated(PRC_SimPosUpdatedEventArgs e)
        {
            // Both chart clicks and ViewModelSetSimPos reach subscribers through this one call.
            // The null-conditional call does nothing when no one has subscribed.
            SimPosUpdated?.Invoke(this, e);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local before the null check means a subscriber removed by
            // another thread between the check and the call cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }


        //declaring xy-diagrams to be User interface elements
        LinearAxis basex = new LinearAxis() { Position = AxisPosition.Bottom, Title = "Simulation Position", TickStyle = TickStyle.Outside, Unit = "sec", IsPanEnabled = true, IsZoomEnabled = true };
        /// <summary>
        /// The joint series bind to this axis through YAxisKey "reg", and the click handler pairs
        /// it with basex when converting screen points.
        /// </summary>
        LinearAxis basey = new LinearAxis() { Position = AxisPosition.Left, Title = "Degree", Key = "reg", TitleClippingLength = 0, TitleColor = OxyColors.Transparent, MajorGridlineStyle = LineStyle.Solid, MinorGridlineStyle = LineStyle.Dot, IsPanEnabled = true, IsZoomEnabled = true };

        /// <summary>
        /// Cleared after the first non-empty LoadData, so only that call zooms all three axes to
        /// their full ranges. Later loads set the limits but do not call Zoom.
        /// </summary>
        private bool firstrun = true; //used for first run of grafical generation

        public double linepos;

        /// <summary>
        /// Holds the same list reference last passed to LoadData. It is replaced even when that
        /// list is empty.
        /// </summary>
        public List<PRC_GUIData> currentGUIData;

        /// <summary>
        /// The PlotModel must exist before SetUpModel adds axes to it, and the mouse handler is
        /// attached afterwards to that same model instance.
        /// </summary>
        public MainWindowModel()
        {

            PlotModel = new PlotModel();

            SetUpModel();


            //Methode to get events from GUI and to calculate/send current sim-position
            PlotModel.MouseDown += (s, e) =>
            {
                // Only left clicks move the simulation position. Other buttons are ignored by this
                // handler.
                if (e.ChangedButton == OxyMouseButton.Left)
                {
                    // Converts the screen position into data coordinates. Only point.X, the time,
                    // is used afterwards.
                    var point = Axis.InverseTransform(e.Position, basex, basey);
                    PRC_SimPosUpdatedEventArgs args = new PRC_SimPosUpdatedEventArgs();
                    // Maps the clicked time onto 0..1 over the range LoadData set, which is 0 to
                    // the last record's time. With a last time of 20 s, a click at 5 s gives (5 -
                    // 0) / 20 = 0.25.
                    double simpos = (point.X - basex.AbsoluteMinimum) / (basex.AbsoluteMaximum - basex.AbsoluteMinimum);

                    // Clamps the value into 0..1: a click left of 0 becomes 0, and a click at 25 s
                    // on a 20 s run gives 1.25, stored as 1. A NaN result fails the <= test, so it
                    // also becomes 1.
                    if (simpos <= 1)
                    {
                        if (simpos < 0)
                            simpos = 0;
                    }
                    else
                        simpos = 1;

                    args.simpos = simpos;

                    OnPRCSimPos_Updated(args);
                
                }
            };
        }



        /// <summary>
        /// Lets code set the position directly. Unlike the click path, the value is passed on
        /// without clamping.
        /// </summary>
        public void ViewModelSetSimPos(double simpos)
        {
            PRC_SimPosUpdatedEventArgs args = new PRC_SimPosUpdatedEventArgs();
            args.simpos = simpos;
            OnPRCSimPos_Updated(args);
        }


        //sets up extern Axis for second "y"-Axis
        private void SetUpModel()
        {
            // An alpha of 1 out of 255 leaves this grey background almost fully transparent.
            PlotModel.Background = OxyColor.FromArgb(1, 226, 226, 226);
            // Added first so it becomes Axes[0], the time axis that LoadData scales and the click
            // handler reads.
            PlotModel.Axes.Add(basex);
            // Becomes Axes[1], the joint axis whose range LoadData sets from the six joint values.
            PlotModel.Axes.Add(basey);
            // Becomes Axes[2], keyed "ext" for the external series E01 to E04. Being hidden, it
            // gives them their own vertical scale without showing a second scale.
            PlotModel.Axes.Add(new LinearAxis()
            {
                Position = AxisPosition.Left,
                IsAxisVisible = false,
                Title = "Degree/mm",
                Key = "ext",
                TitleClippingLength = 0,
                TitleColor = OxyColors.Transparent,
                MajorGridlineStyle = LineStyle.Solid,
                MinorGridlineStyle = LineStyle.Dot,
                IsZoomEnabled = true,
                IsPanEnabled = true
            });

            //Farbschema (DefaultColors) für 6 Achsen anpassen
            PlotModel.DefaultColors = new OxyColor[6];
            // Series marked OxyColors.Automatic take their colors from this six-entry palette in
            // order. The six joint series are added first, so they take these six colors.
            PlotModel.DefaultColors[0] = OxyColor.FromArgb(255, 0xA6, 0xCE, 0xE3);
            PlotModel.DefaultColors[1] = OxyColor.FromArgb(255, 0x1F, 0x78, 0xB4);
            PlotModel.DefaultColors[2] = OxyColor.FromArgb(255, 0xB2, 0xDF, 0x8A);
            PlotModel.DefaultColors[3] = OxyColor.FromArgb(255, 0x33, 0xA0, 0x2C);
            PlotModel.DefaultColors[4] = OxyColor.FromArgb(255, 0xFB, 0x9A, 0x99);
            PlotModel.DefaultColors[5] = OxyColor.FromArgb(255, 0xE3, 0x1A, 0x1C);


            //Diagrammrandbreite anpassen
            PlotModel.PlotAreaBorderThickness = new OxyThickness(0, 0, 0, 0);
            //Legende anzeigen
            PlotModel.IsLegendVisible = true;

            //Legendentitel kürzen/weglassen und Platzierung anpassen
            PlotModel.Legends.Add(new Legend()
            {
                LegendTitle = "",
                LegendPosition = LegendPosition.RightBottom,
                LegendTitleFontSize = 10,
                LegendFontSize = 8,
                LegendFont = "Arial",
                LegendTitleFont = "Arial"
            });

            
        }
        /// <summary>
        /// Moves the shared simulation line to the step named by element 0's todisplay, read as a
        /// 1-based index: todisplay 3 puts the line at element 2's time, and 0 leaves it unchanged.
        /// The list must hold at least one element, and todisplay must not exceed its count. Only X
        /// changes here; the line is drawn only if LoadData added it, and no redraw is requested.
        /// </summary>
        public void UpdateSimSlider(List<PRC_GUIData> PRC_GUIData)
        {
            if (PRC_GUIData[0].todisplay-1 >= 0)
            {
                PRC_CurrentSimLine.X = PRC_GUIData[PRC_GUIData[0].todisplay-1].time;
               
            }
        }

        //Methode to load Data from Control to Model
        public int LoadData(List<PRC_GUIData> PRC_GUIData, PRC_GUISettings PRC_GUISettings, PRC_RobotData PRC_Robot)
        {
            // Result code, starting at 0. The first singularity sets it to 1, and any collision or
            // out-of-range record sets it to 2. A later singularity cannot lower 2 back to 1,
            // because 1 is written only while the code is 0. The return value is therefore 2 if
            // any collision or out-of-range occurred, otherwise 1 if any singularity occurred,
            // otherwise 0.
            int lastSingularAxis = 0;

            currentGUIData = PRC_GUIData;

            // An empty list returns 0 and leaves the chart untouched.
            if (PRC_GUIData.Count > 0)
            {
                //Reset Diagram
                PlotModel.Series.Clear();
                // Clearing also removes the simulation line. It is added back near the end only if
                // its X is non-negative.
                PlotModel.Annotations.Clear();
                // The horizontal zero line has to be re-added after every clear.
                PlotModel.Annotations.Add(new LineAnnotation { Type = LineAnnotationType.Horizontal, Y = 0, LineStyle = LineStyle.Solid, Color = OxyColor.FromArgb(128, 0, 0, 0), StrokeThickness = 1 });

                int K1 = PRC_GUIData.Count;
                // The last record's time is taken as the run length, which assumes the records
                // come in rising time order. The time axis is then bounded to 0..maxtime.
                double maxtime = PRC_GUIData[K1 - 1].time;
                PlotModel.Axes[0].AbsoluteMaximum = maxtime;
                PlotModel.Axes[0].AbsoluteMinimum = 0;

                // Joint series go on the "reg" axis. With CanTrackerInterpolatePoints off, the
                // tracker reports only recorded samples, not values between them.
                LineSeries Axis_01 = new LineSeries { YAxisKey = "reg", StrokeThickness = 2, CanTrackerInterpolatePoints = false, Title = "Axis 01", Color = OxyColors.Automatic };
                LineSeries Axis_02 = new LineSeries { YAxisKey = "reg", StrokeThickness = 2, CanTrackerInterpolatePoints = false, Title = "Axis 02", Color = OxyColors.Automatic };
                LineSeries Axis_03 = new LineSeries { YAxisKey = "reg", StrokeThickness = 2, CanTrackerInterpolatePoints = false, Title = "Axis 03", Color = OxyColors.Automatic };
                LineSeries Axis_04 = new LineSeries { YAxisKey = "reg", StrokeThickness = 2, CanTrackerInterpolatePoints = false, Title = "Axis 04", Color = OxyColors.Automatic };
                LineSeries Axis_05 = new LineSeries { YAxisKey = "reg", StrokeThickness = 2, CanTrackerInterpolatePoints = false, Title = "Axis 05", Color = OxyColors.Automatic };
                LineSeries Axis_06 = new LineSeries { YAxisKey = "reg", StrokeThickness = 2, CanTrackerInterpolatePoints = false, Title = "Axis 06", Color = OxyColors.Automatic };
                bool Axis_PE_01_visible = false;
                bool Axis_PE_02_visible = false;
                bool Axis_PE_03_visible = false;
                bool Axis_PE_04_visible = false;

                //determine visible additional axes
                for (int i = 0; i < 4; i++)
                {
                    // Each external series' visibility comes from the first record's four numextax
                    // slots only. A slot value of 1 to 4 names an external axis; any other value
                    // enables none. Example: {2,0,0,0} makes only E02 visible.
                    if (PRC_GUIData[0].numextax[i] == 1)
                        Axis_PE_01_visible = true;
                    if (PRC_GUIData[0].numextax[i] == 2)
                        Axis_PE_02_visible = true;
                    if (PRC_GUIData[0].numextax[i] == 3)
                        Axis_PE_03_visible = true;
                    if (PRC_GUIData[0].numextax[i] == 4)
                        Axis_PE_04_visible = true;
                }

                // External series are drawn thinner than the joint series and scale against the
                // hidden "ext" axis instead of "reg".
                LineSeries Axis_PE_01 = new LineSeries { IsVisible = Axis_PE_01_visible, YAxisKey = "ext", StrokeThickness = 1, CanTrackerInterpolatePoints = false, Title = "Axis E01", Color = OxyColors.Automatic };
                LineSeries Axis_PE_02 = new LineSeries { IsVisible = Axis_PE_02_visible, YAxisKey = "ext", StrokeThickness = 1, CanTrackerInterpolatePoints = false, Title = "Axis E02", Color = OxyColors.Automatic };
                LineSeries Axis_PE_03 = new LineSeries { IsVisible = Axis_PE_03_visible, YAxisKey = "ext", StrokeThickness = 1, CanTrackerInterpolatePoints = false, Title = "Axis E03", Color = OxyColors.Automatic };
                LineSeries Axis_PE_04 = new LineSeries { IsVisible = Axis_PE_04_visible, YAxisKey = "ext", StrokeThickness = 1, CanTrackerInterpolatePoints = false, Title = "Axis E04", Color = OxyColors.Automatic };

                // Start time and open flag for the current run of collision or out-of-range
                // records, then for the current run of singular records. These let consecutive
                // flagged records merge into one shaded rectangle.
                double outofrangestarttime = 0;
                bool outofrangestartmoving = false;
                double singularstarttime = 0;
                bool singularstartmoving = false;
                // All four extremes start at 0, so each vertical range always includes zero, even
                // when every value is positive.
                double max = 0;
                double min = 0;
                double relax_max = 0;
                double relax_min = 0;

                //Collecting Data from GUIData to Diagramm-Axis
                for (int i = 0; i < K1; i++)
                {
                    //singularities are only marked for linear movements
                    if (i != 0)
                    {
                        // Singularities count only for "LIN" records whose outofrange.index_val is
                        // 2, and the first record is never checked for them.
                        if (PRC_GUIData[i].cmdtype.Equals("LIN") && PRC_GUIData[i].outofrange.index_val == 2)
                        {
                            PRC_GUIData[i].additionaldata.GetSingularityAxis();
                            if (lastSingularAxis == 0)
                                lastSingularAxis = 1;

                            //start new annotation if not yet moving
                            if (!singularstartmoving)
                            {
                                // A singular run opens at the time of its first flagged record.
                                // Later flagged records extend it without moving the start.
                                singularstarttime = PRC_GUIData[i].time;
                                singularstartmoving = true;
                            }
                        }
                        else if (singularstartmoving)
                        {
                            //If last iteration was a singularity and there is none now, the diagram needs a marker
                            singularstartmoving = false;
                            // The yellow rectangle spans from the run's first flagged time to the
                            // time of the first unflagged record after it. A run that lasts to the
                            // final record never reaches this branch, so it gets no rectangle.
                            RectangleAnnotation singular = new RectangleAnnotation();
                            singular.MinimumX = singularstarttime;
                            singular.MaximumX = PRC_GUIData[i].time;
                            singular.Fill = OxyColor.FromArgb(99, 255, 255, 0);

                            //short areas get an additional line to stay visible
                            if ((PRC_GUIData[i].time - singularstarttime) * 25 < PRC_GUIData[PRC_GUIData.Count - 1].time)
                                PlotModel.Annotations.Add(new LineAnnotation { Type = LineAnnotationType.Vertical, X = singularstarttime + (PRC_GUIData[i].time - singularstarttime) / 2, LineStyle = LineStyle.Solid, Color = OxyColor.FromArgb(99, 255, 255, 0), StrokeThickness = 5 });

                            PlotModel.Annotations.Add(singular);
                        }
                    }

                    //out of range and collisions
                    if (PRC_GUIData[i].collisions.index_val == 1 || PRC_GUIData[i].outofrange.index_val == 1)
                    {
                        lastSingularAxis = 2;

                        //start moving if not yet moving
                        if (!outofrangestartmoving)
                        {
                            outofrangestarttime = PRC_GUIData[i].time;
                            outofrangestartmoving = true;
                        }
                    }
                    else if (outofrangestartmoving)
                    {
                        // Closes the red run the same way as a singular run: it ends at the time
                        // of the first clear record after it.
                        outofrangestartmoving = false;
                        RectangleAnnotation outofrange = new RectangleAnnotation();
                        outofrange.MinimumX = outofrangestarttime;
                        outofrange.MaximumX = PRC_GUIData[i].time;
                        outofrange.Fill = OxyColor.FromArgb(99, 255, 0, 0);
                        PlotModel.Annotations.Add(outofrange);
                    }

                    //if current element is the step to be simulated, move the simulation line there
                    if (i == PRC_GUIData[i].todisplay - 1)
                        PRC_CurrentSimLine.X = PRC_GUIData[i].time;

                    // Absolute mode plots the raw values. Relative mode plots each value passed
                    // through PRC_NormalizeAxisValue with the robot's min and max limit for that
                    // axis, and only that mode reads PRC_Robot.
                    if (!PRC_GUISettings.relativegraph)
                    {
                        //add axisx-values
                        Axis_01.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.a01_val));
                        Axis_02.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.a02_val));
                        Axis_03.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.a03_val));
                        Axis_04.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.a04_val));
                        Axis_05.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.a05_val));
                        Axis_06.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.a06_val));

                        // One max and min are shared across all six joints, because they use a
                        // single scale on the "reg" axis.
                        if (PRC_GUIData[i].axvals.a01_val > max)
                            max = PRC_GUIData[i].axvals.a01_val;
                        if (PRC_GUIData[i].axvals.a01_val < min)
                            min = PRC_GUIData[i].axvals.a01_val;
                        if (PRC_GUIData[i].axvals.a02_val > max)
                            max = PRC_GUIData[i].axvals.a02_val;
                        if (PRC_GUIData[i].axvals.a02_val < min)
                            min = PRC_GUIData[i].axvals.a02_val;
                        if (PRC_GUIData[i].axvals.a03_val > max)
                            max = PRC_GUIData[i].axvals.a03_val;
                        if (PRC_GUIData[i].axvals.a03_val < min)
                            min = PRC_GUIData[i].axvals.a03_val;
                        if (PRC_GUIData[i].axvals.a04_val > max)
                            max = PRC_GUIData[i].axvals.a04_val;
                        if (PRC_GUIData[i].axvals.a04_val < min)
                            min = PRC_GUIData[i].axvals.a04_val;
                        if (PRC_GUIData[i].axvals.a05_val > max)
                            max = PRC_GUIData[i].axvals.a05_val;
                        if (PRC_GUIData[i].axvals.a05_val < min)
                            min = PRC_GUIData[i].axvals.a05_val;
                        if (PRC_GUIData[i].axvals.a06_val > max)
                            max = PRC_GUIData[i].axvals.a06_val;
                        if (PRC_GUIData[i].axvals.a06_val < min)
                            min = PRC_GUIData[i].axvals.a06_val;

                        //add additional axis values
                        for (int j = 0; j < 4; j++)
                        {
                            // Each of the four slots chooses which external value to plot. If two
                            // slots hold the same number, that series gets two points at the same
                            // time. External values update relax_max and relax_min, which are kept
                            // apart from the joint extremes.
                            if (PRC_GUIData[i].numextax[j] == 1)
                            {
                                Axis_PE_01.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.e01_val));
                                if (PRC_GUIData[i].axvals.e01_val > relax_max)
                                    relax_max = PRC_GUIData[i].axvals.e01_val;
                                if (PRC_GUIData[i].axvals.e01_val < relax_min)
                                    relax_min = PRC_GUIData[i].axvals.e01_val;
                            }
                            else if (PRC_GUIData[i].numextax[j] == 2)
                            {
                                Axis_PE_02.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.e02_val));
                                if (PRC_GUIData[i].axvals.e02_val > relax_max)
                                    relax_max = PRC_GUIData[i].axvals.e02_val;
                                if (PRC_GUIData[i].axvals.e02_val < relax_min)
                                    relax_min = PRC_GUIData[i].axvals.e02_val;
                            }
                            else if (PRC_GUIData[i].numextax[j] == 3)
                            {
                                Axis_PE_03.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.e03_val));
                                if (PRC_GUIData[i].axvals.e03_val > relax_max)
                                    relax_max = PRC_GUIData[i].axvals.e03_val;
                                if (PRC_GUIData[i].axvals.e03_val < relax_min)
                                    relax_min = PRC_GUIData[i].axvals.e03_val;
                            }
                            else if (PRC_GUIData[i].numextax[j] == 4)
                            {
                                Axis_PE_04.Points.Add(new DataPoint(PRC_GUIData[i].time, PRC_GUIData[i].axvals.e04_val));
                                if (PRC_GUIData[i].axvals.e04_val > relax_max)
                                    relax_max = PRC_GUIData[i].axvals.e04_val;
                                if (PRC_GUIData[i].axvals.e04_val < relax_min)
                                    relax_min = PRC_GUIData[i].axvals.e04_val;
                            }
                        }
                    }
                    else
                    {
                        //add axis values relative to their limits
                        double norm_01 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.a01_val, PRC_Robot.robotgeo.min_axlimit.a01_val, PRC_Robot.robotgeo.max_axlimit.a01_val);
                        double norm_02 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.a02_val, PRC_Robot.robotgeo.min_axlimit.a02_val, PRC_Robot.robotgeo.max_axlimit.a02_val);
                        double norm_03 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.a03_val, PRC_Robot.robotgeo.min_axlimit.a03_val, PRC_Robot.robotgeo.max_axlimit.a03_val);
                        double norm_04 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.a04_val, PRC_Robot.robotgeo.min_axlimit.a04_val, PRC_Robot.robotgeo.max_axlimit.a04_val);
                        double norm_05 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.a05_val, PRC_Robot.robotgeo.min_axlimit.a05_val, PRC_Robot.robotgeo.max_axlimit.a05_val);
                        double norm_06 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.a06_val, PRC_Robot.robotgeo.min_axlimit.a06_val, PRC_Robot.robotgeo.max_axlimit.a06_val);
                        Axis_01.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_01));
                        Axis_02.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_02));
                        Axis_03.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_03));
                        Axis_04.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_04));
                        Axis_05.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_05));
                        Axis_06.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_06));

                        if (norm_01 > max)
                            max = norm_01;
                        if (norm_01 < min)
                            min = norm_01;
                        if (norm_02 > max)
                            max = norm_02;
                        if (norm_02 < min)
                            min = norm_02;
                        if (norm_03 > max)
                            max = norm_03;
                        if (norm_03 < min)
                            min = norm_03;
                        if (norm_04 > max)
                            max = norm_04;
                        if (norm_04 < min)
                            min = norm_04;
                        if (norm_05 > max)
                            max = norm_05;
                        if (norm_05 < min)
                            min = norm_05;
                        if (norm_06 > max)
                            max = norm_06;
                        if (norm_06 < min)
                            min = norm_06;

                        //add additional axis values relative to their limits
                        for (int j = 0; j < 4; j++)
                        {
                            // External values are normalized against their own e01 to e04 limits,
                            // then plotted and tracked exactly as in the absolute branch.
                            if (PRC_GUIData[i].numextax[j] == 1)
                            {
                                double norm_e01 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.e01_val, PRC_Robot.robotgeo.min_axlimit.e01_val, PRC_Robot.robotgeo.max_axlimit.e01_val);
                                Axis_PE_01.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_e01));
                                if (norm_e01 > relax_max)
                                    relax_max = norm_e01;
                                if (norm_e01 < relax_min)
                                    relax_min = norm_e01;
                            }
                            else if (PRC_GUIData[i].numextax[j] == 2)
                            {
                                double norm_e02 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.e02_val, PRC_Robot.robotgeo.min_axlimit.e02_val, PRC_Robot.robotgeo.max_axlimit.e02_val);
                                Axis_PE_02.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_e02));
                                if (norm_e02 > relax_max)
                                    relax_max = norm_e02;
                                if (norm_e02 < relax_min)
                                    relax_min = norm_e02;
                            }
                            else if (PRC_GUIData[i].numextax[j] == 3)
                            {
                                double norm_e03 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.e03_val, PRC_Robot.robotgeo.min_axlimit.e03_val, PRC_Robot.robotgeo.max_axlimit.e03_val);
                                Axis_PE_03.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_e03));
                                if (norm_e03 > relax_max)
                                    relax_max = norm_e03;
                                if (norm_e03 < relax_min)
                                    relax_min = norm_e03;
                            }
                            else if (PRC_GUIData[i].numextax[j] == 4)
                            {
                                double norm_e04 = AuxMethods.PRC_NormalizeAxisValue(PRC_GUIData[i].axvals.e04_val, PRC_Robot.robotgeo.min_axlimit.e04_val, PRC_Robot.robotgeo.max_axlimit.e04_val);
                                Axis_PE_04.Points.Add(new DataPoint(PRC_GUIData[i].time, norm_e04));
                                if (norm_e04 > relax_max)
                                    relax_max = norm_e04;
                                if (norm_e04 < relax_min)
                                    relax_min = norm_e04;
                            }
                        }
                    }
                }

                //thin out large data sets
                if (Axis_01.Points.Count > 1000)
                {
                    // Every record adds one point to each joint series, so this threshold means
                    // more than 1000 records. All ten series switch to decimation together.
                    Axis_01.Decimator = Decimator.Decimate;
                    Axis_02.Decimator = Decimator.Decimate;
                    Axis_03.Decimator = Decimator.Decimate;
                    Axis_04.Decimator = Decimator.Decimate;
                    Axis_05.Decimator = Decimator.Decimate;
                    Axis_06.Decimator = Decimator.Decimate;
                    Axis_PE_01.Decimator = Decimator.Decimate;
                    Axis_PE_02.Decimator = Decimator.Decimate;
                    Axis_PE_03.Decimator = Decimator.Decimate;
                    Axis_PE_04.Decimator = Decimator.Decimate;
                }

                // Joint series are always added, before any external series, so they take the
                // first six palette colors.
                PlotModel.Series.Add(Axis_01);
                PlotModel.Series.Add(Axis_02);
                PlotModel.Series.Add(Axis_03);
                PlotModel.Series.Add(Axis_04);
                PlotModel.Series.Add(Axis_05);
                PlotModel.Series.Add(Axis_06);
                // An external series is added only if it received points, whatever IsVisible the
                // first record gave it.
                if (Axis_PE_01.Points.Count > 0)
                    PlotModel.Series.Add(Axis_PE_01);
                if (Axis_PE_02.Points.Count > 0)
                    PlotModel.Series.Add(Axis_PE_02);
                if (Axis_PE_03.Points.Count > 0)
                    PlotModel.Series.Add(Axis_PE_03);
                if (Axis_PE_04.Points.Count > 0)
                    PlotModel.Series.Add(Axis_PE_04);

                //show current simulation position
                if (PRC_CurrentSimLine.X >= 0)
                    PlotModel.Annotations.Add(PRC_CurrentSimLine);

                //set axes accordingly to zoom/scale
                if (PRC_GUISettings.relativegraph)
                {
                    // In relative mode the joint range covers at least -1..1, so the limit bands
                    // fit. The external range is widened to include the joint range, and both get
                    // 0.1 of padding. Example: joints from -0.7 to 0.4 become -1..1, giving an
                    // axis of -1.1..1.1.
                    if (max < 1)
                        max = 1;
                    if (min > -1)
                        min = -1;
                    if (max > relax_max)
                        relax_max = max;
                    if (min < relax_min)
                        relax_min = min;

                    // Setting both the absolute limits and Minimum/Maximum fixes the scale and
                    // bounds pan and zoom to it.
                    PlotModel.Axes[1].AbsoluteMaximum = max + 0.1;
                    PlotModel.Axes[1].AbsoluteMinimum = min - 0.1;
                    PlotModel.Axes[2].AbsoluteMaximum = relax_max + 0.1;
                    PlotModel.Axes[2].AbsoluteMinimum = relax_min - 0.1;
                    PlotModel.Axes[1].Maximum = max + 0.1;
                    PlotModel.Axes[1].Minimum = min - 0.1;
                    PlotModel.Axes[2].Maximum = relax_max + 0.1;
                    PlotModel.Axes[2].Minimum = relax_min - 0.1;

                    //mark the axis limits
                    RectangleAnnotation upperlimit = new RectangleAnnotation();
                    // Red bands from 1 to 1.1 and from -1.1 to -1 run across the whole run, at the
                    // edges that the forced -1..1 range and its padding make room for.
                    upperlimit.MinimumX = 0;
                    upperlimit.MaximumX = PRC_GUIData[PRC_GUIData.Count - 1].time;
                    upperlimit.MinimumY = 1;
                    upperlimit.MaximumY = 1.1;
                    upperlimit.Fill = OxyColor.FromArgb(99, 255, 0, 0);
                    PlotModel.Annotations.Add(upperlimit);

                    RectangleAnnotation lowerlimit = new RectangleAnnotation();
                    lowerlimit.MinimumX = 0;
                    lowerlimit.MaximumX = PRC_GUIData[PRC_GUIData.Count - 1].time;
                    lowerlimit.MinimumY = -1.1;
                    lowerlimit.MaximumY = -1;
                    lowerlimit.Fill = OxyColor.FromArgb(99, 255, 0, 0);
                    PlotModel.Annotations.Add(lowerlimit);
                }
                else
                {
                    // Absolute mode pads each side by 20 units. Joints from -45 to 170 give a
                    // joint axis of -65..190. With no external points, the hidden axis spans
                    // -20..20.
                    PlotModel.Axes[1].AbsoluteMaximum = max + 20;
                    PlotModel.Axes[1].AbsoluteMinimum = min - 20;
                    PlotModel.Axes[2].AbsoluteMaximum = relax_max + 20;
                    PlotModel.Axes[2].AbsoluteMinimum = relax_min - 20;
                    PlotModel.Axes[1].Maximum = max + 20;
                    PlotModel.Axes[1].Minimum = min - 20;
                    PlotModel.Axes[2].Maximum = relax_max + 20;
                    PlotModel.Axes[2].Minimum = relax_min - 20;
                }

                if (firstrun)
                {
                    // Zooms each axis to its full limits, but only on the first non-empty load.
                    PlotModel.Axes[0].Zoom(PlotModel.Axes[0].AbsoluteMinimum, PlotModel.Axes[0].AbsoluteMaximum);
                    PlotModel.Axes[1].Zoom(PlotModel.Axes[1].AbsoluteMinimum, PlotModel.Axes[1].AbsoluteMaximum);
                    PlotModel.Axes[2].Zoom(PlotModel.Axes[2].AbsoluteMinimum, PlotModel.Axes[2].AbsoluteMaximum);
                    firstrun = false;
                }
            }
            // Returns 0 for an empty list. Otherwise it returns the code built up in the loop.
            return lastSingularAxis;
        }
    }
}
