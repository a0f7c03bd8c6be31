/*
 * Lets a WPF window edit a settings object for a robot connection and pass the edited copy to
 * listeners. The constructor copies the given settings, falling back to defaults, shows a warning
 * when the license date is near, and fills the controls through ApplySettingstoGUI.
 * BTN_APPLY_Click does the reverse: it parses every control into a new PRC_mxA_Settings and raises
 * mxA_Updated with it. These two methods must map each field the same way, including -1 for empty
 * text fields and the table between combo-box index and status string. The rest switches tabs,
 * shows help panels, drags the window, toggles a debug-data subscription on the optional main
 * reference and adds a network route.
 */
using LorvaLin;
using LorvaLin.mxA;
using LorvaLin.mxA.mxA_Classes;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using MxA;
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace JallaRia.Win.GUI
{
    public partial class KUKAprc_mxAGUI : Window
    {
        /// <summary>
        /// Optional reference given by the caller, used only by the debug-data toggle to subscribe
        /// to its updates; it stays null when the constructor's second argument is omitted.
        /// </summary>
        LorvaLin.mxA.KUKAprc_mxA mxA_mainref;

        /// <summary>
        /// Working copy of the settings shown in the window; the constructor replaces this default
        /// instance with a copy of the caller's settings.
        /// </summary>
        private PRC_mxA_Settings mxA_settings = new PRC_mxA_Settings();

        public KUKAprc_mxAGUI(PRC_mxA_Settings settings, LorvaLin.mxA.KUKAprc_mxA mainref = null)
        {
            // Must run first, because every control touched below is created by
            // InitializeComponent.
            InitializeComponent();

            this.mxA_mainref = mainref;

            // If copying the caller's settings throws, for example on a null argument or bad inner
            // data, the window starts from a fresh default object instead of failing to open.
            try { mxA_settings = new PRC_mxA_Settings(settings); }
            catch { mxA_settings = new PRC_mxA_Settings(); }

            if(mxA_settings == null) { mxA_settings = new PRC_mxA_Settings(); }

            Version assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string buildVersion = $"{assemblyVersion.Major}.{assemblyVersion.Minor}.{assemblyVersion.Build}";
            DateTime buildDate = new DateTime(2000, 1, 1)
                                        .Add(new TimeSpan(TimeSpan.TicksPerDay * assemblyVersion.Build + // days since 1 January 2000
                                            TimeSpan.TicksPerSecond * 2 * assemblyVersion.Revision)); // seconds since midnight, (multiply by 2 to get original)
            // The license date text is split on dots and read as day, month and year: element 0 is
            // the day, 1 the month and 2 the year.
            string[] splitdate = PRC_LicenseCheck.licensedate.Split('.');
            DateTime datee = new DateTime(Convert.ToInt32(splitdate[2]), Convert.ToInt32(splitdate[1]), Convert.ToInt32(splitdate[0]));
            // Subtracting now from the license date gives the time left; a date already past
            // yields a negative span.
            TimeSpan spanned = datee.Subtract(DateTime.Now);
            // Fewer than 30 whole days left, including any negative count after the date has
            // passed, switches all three status labels to the orange warning.
            if (spanned.Days < 30)
            {
                string text = "LICENSE EXPIRES SOON"; Brush color = Brushes.Orange;
                status_prc_1.Content = text; status_prc_1.Foreground = color;
                status_prc_2.Content = text; status_prc_2.Foreground = color;
                status_prc_3.Content = text; status_prc_3.Foreground = color;
            }
            string displayDate = buildDate.ToString("yyyy-MM-dd");
            // The two version and user labels are filled on every open, whatever the license
            // state.
            input_mxAversion.Content = mxAVersionInfo.mxAVersion;
            input_licto.Content = LorvaLin.PRC_Static.PRC_LicenseCheck.username;

            // Fills every control from the working copy, so the window opens showing the current
            // values.
            ApplySettingstoGUI(mxA_settings);

        }

        /// <summary>
        /// Raised once per Apply click, always carrying a settings object, either parsed from the
        /// controls or a default one after a parse error.
        /// </summary>
        public event EventHandler<mxA_UpdatedEventArgs> mxA_Updated;
        protected virtual void OnmxA_Updated(mxA_UpdatedEventArgs e)
        {
            // The null-conditional call makes raising the event harmless when nothing has
            // subscribed.
            mxA_Updated?.Invoke(this, e);
        }

        /// <summary>
        /// Builds a complete new settings object from the controls; the event is raised after the
        /// try/catch, so listeners get a result even when parsing fails.
        /// </summary>
        private void BTN_APPLY_Click(object sender, RoutedEventArgs e)
        {
            mxA_UpdatedEventArgs g = new mxA_UpdatedEventArgs();

            PRC_mxA_Settings s = new PRC_mxA_Settings();
            // Any conversion error anywhere in this block discards all values parsed so far, not
            // only the bad field, and the catch swaps in defaults.
            try
            {
                PRC_CartesianVals     c = new PRC_CartesianVals();
                c.x_val               = Convert.ToDouble(base_xval.Text);
                c.y_val               = Convert.ToDouble(base_yval.Text);
                c.z_val               = Convert.ToDouble(base_zval.Text);
                c.a_val               = Convert.ToDouble(base_aval.Text);
                c.b_val               = Convert.ToDouble(base_bval.Text);
                c.c_val               = Convert.ToDouble(base_cval.Text);
                // The selected index of the base combo box is stored as the base number;
                // ApplySettingstoGUI sets SelectedIndex from it again.
                c.index_val           = basenrint.SelectedIndex;
                s.base_cart           = c;
                s.ipaddress           = robotip.Text;
                s.robotport           = Convert.ToInt32(robotport.Text);
                s.localport           = Convert.ToInt32(localport.Text);
                s.robname             = Convert.ToInt32(robotid.Text);
                s.defbuffer           = Convert.ToInt32(def_buffer.Text);
                s.adaptbuffer         = Convert.ToInt32(adapt_buffer.Text);
                s.rtbuffer            = Convert.ToInt32(rt_buffer.Text);
                s.rt_ax_deg           = Convert.ToDouble(rt_ax_deg.Text);
                // IsChecked is a nullable bool; Convert.ToBoolean turns an undecided (null) state
                // into false.
                s.adaptov             = Convert.ToBoolean(adaptvel.IsChecked);
                s.doloop              = Convert.ToBoolean(doloop.IsChecked);
                s.readdigital         = Convert.ToBoolean(readdigital.IsChecked);
                s.readpos             = Convert.ToBoolean(readpos.IsChecked);
                // Only the first checked radio button counts; if none is checked, mode keeps
                // whatever value a new settings object starts with.
                if (mode_default.IsChecked == true)    { s.mode = PRC_mxA_Mode.DEFAULT_ITERATIVE; }
                else if (mode_adaptive.IsChecked == true) { s.mode = PRC_mxA_Mode.ADAPTIVE; }
                else if (mode_iterative.IsChecked == true) { s.mode = PRC_mxA_Mode.ITERATIVE; }
                else if (mode_queue.IsChecked == true) { s.mode = PRC_mxA_Mode.QUEUE; }
                else if (mode_jog.IsChecked == true) { s.mode = PRC_mxA_Mode.JOG; }
                PRC_AxVals start_ax = new PRC_AxVals();
                start_ax.a01_val = Convert.ToDouble(startax_a01.Text);
                start_ax.a02_val = Convert.ToDouble(startax_a02.Text);
                start_ax.a03_val = Convert.ToDouble(startax_a03.Text);
                start_ax.a04_val = Convert.ToDouble(startax_a04.Text);
                start_ax.a05_val = Convert.ToDouble(startax_a05.Text);
                start_ax.a06_val = Convert.ToDouble(startax_a06.Text);
                start_ax.e01_val = Convert.ToDouble(startax_e01.Text);
                start_ax.e02_val = Convert.ToDouble(startax_e02.Text);
                start_ax.e03_val = Convert.ToDouble(startax_e03.Text);
                start_ax.e04_val = Convert.ToDouble(startax_e04.Text);
                s.robot_startax = start_ax;
                PRC_AxVals end_ax = new PRC_AxVals();
                end_ax.a01_val = Convert.ToDouble(endax_a01.Text);
                end_ax.a02_val = Convert.ToDouble(endax_a02.Text);
                end_ax.a03_val = Convert.ToDouble(endax_a03.Text);
                end_ax.a04_val = Convert.ToDouble(endax_a04.Text);
                end_ax.a05_val = Convert.ToDouble(endax_a05.Text);
                end_ax.a06_val = Convert.ToDouble(endax_a06.Text);
                end_ax.e01_val = Convert.ToDouble(endax_e01.Text);
                end_ax.e02_val = Convert.ToDouble(endax_e02.Text);
                end_ax.e03_val = Convert.ToDouble(endax_e03.Text);
                end_ax.e04_val = Convert.ToDouble(endax_e04.Text);
                s.robot_endax = end_ax;
                // ConvertFromWPFString is the counterpart of ConvertToWPFDisplay used in
                // ApplySettingstoGUI, so these fields round-trip through the same pair of helpers.
                s.acc_cp = cpacc.Text.ConvertFromWPFString();
                // An empty box is stored as -1 rather than parsed, since Convert.ToInt32 throws on
                // an empty string; ApplySettingstoGUI turns -1 back into an empty box.
                if (ptpacc.Text == "")
                { s.acc_ptp = -1; }
                else
                { s.acc_ptp = Convert.ToInt32(ptpacc.Text); }
                // Same empty-to-minus-one rule as the acceleration field above.
                if (cptp.Text == "")
                { s.int_cptp = -1; }
                else
                { s.int_cptp = Convert.ToInt32(cptp.Text); }
                // Same empty-to-minus-one rule again.
                if (cvel.Text == "")
                { s.int_cvel = -1; }
                else
                { s.int_cvel = Convert.ToInt32(cvel.Text); }
                // Maps the eight combo-box entries to three-character status strings; the reverse
                // switch in ApplySettingstoGUI must hold the same pairs. Index 1, for instance,
                // gives "110", and "110" maps back to index 1. With no entry selected (index -1)
                // no case matches and initialstatus keeps its starting value.
                switch(initstatus.SelectedIndex)
                {
                    case 0:
                        s.initialstatus = "010";
                        break;
                    case 1:
                        s.initialstatus = "110";
                        break;
                    case 2:
                        s.initialstatus = "011";
                        break;
                    case 3:
                        s.initialstatus = "111";
                        break;
                    case 4:
                        s.initialstatus = "000";
                        break;
                    case 5:
                        s.initialstatus = "100";
                        break;
                    case 6:
                        s.initialstatus = "001";
                        break;
                    case 7:
                        s.initialstatus = "101";
                        break;
                }
                //startspeed
                s.axisstart = Convert.ToBoolean(startax.IsChecked);
                // Unlike the acceleration fields, these speed boxes have no empty-text case, so an
                // empty box throws and sends the whole apply into the default-values branch.
                s.PTPstartspeed = Convert.ToInt32(ptpspeed.Text);
                s.LINstartspeed = Convert.ToDouble(linspeed.Text);
                s.axisend = Convert.ToBoolean(endax.IsChecked);
                s.int_cdis = cdis.Text.ConvertFromWPFString();
                s.int_cori = cori.Text.ConvertFromWPFString();
                s.adaptmaxdist = adaptmaxdist.Text.ConvertFromWPFString();
                // The two refresh intervals are whole numbers; a decimal entry fails
                // Convert.ToInt32 and triggers the catch.
                s.refreshdata = Convert.ToInt32(refreshdata.Text);
                s.refresh3d = Convert.ToInt32(refresh3d.Text);
                // Each successful apply stores a fresh value from GenerateHash.Next with 32767
                // passed as its argument, so two applies of identical settings still carry
                // different hash fields.
                s.hash = LorvaLin.PRC_Static.GenerateHash.Next(32767);
            }
            catch
            {
                // Defaults replace the partly filled object, and the message tells the user; the
                // controls themselves are left showing what was typed.
                s = new PRC_mxA_Settings();
                MessageBox.Show("Invalid KUKA|prc setting value found, default values have been applied to prevent a crash.", "KUKA|prc", MessageBoxButton.OK, MessageBoxImage.Hand);
            }

            // Both the parsed and the default path reach this point, so every click raises the
            // event exactly once.
            g.mxA_GUISettings = s;
            this.OnmxA_Updated(g);
        }

        /// <summary>
        /// Writes every field of the given settings into its control; it is the inverse of the
        /// parsing in BTN_APPLY_Click and must follow the same conventions.
        /// </summary>
        private void ApplySettingstoGUI(PRC_mxA_Settings mxA_GUIdata)
        {
            robotip.Text = mxA_GUIdata.ipaddress;
            robotport.Text = mxA_GUIdata.robotport.ToString();
            localport.Text = mxA_GUIdata.localport.ToString();
            robotid.Text = mxA_GUIdata.robname.ToString();
            def_buffer.Text = mxA_GUIdata.defbuffer.ToString();
            adapt_buffer.Text = mxA_GUIdata.adaptbuffer.ToString();
            rt_buffer.Text = mxA_GUIdata.rtbuffer.ToString();
            rt_ax_deg.Text = mxA_GUIdata.rt_ax_deg.ToString();
            refresh3d.Text = mxA_GUIdata.refresh3d.ToString();
            refreshdata.Text = mxA_GUIdata.refreshdata.ToString();
            adaptvel.IsChecked = mxA_GUIdata.adaptov;
            // Checking one radio button unchecks the others in its group; an unknown mode reaches
            // the empty default and leaves the previous selection in place.
            switch (mxA_GUIdata.mode)
            {
                case PRC_mxA_Mode.DEFAULT_ITERATIVE:
                    mode_default.IsChecked = true;
                    break;
                case PRC_mxA_Mode.ADAPTIVE:
                    mode_adaptive.IsChecked = true;
                    break;
                case PRC_mxA_Mode.ITERATIVE:
                    mode_iterative.IsChecked = true;
                    break;
                case PRC_mxA_Mode.QUEUE:
                    mode_queue.IsChecked = true;
                    break;
                case PRC_mxA_Mode.JOG:
                    mode_jog.IsChecked = true;
                    break;
                default:
                    break;
            }
            base_xval.Text = mxA_GUIdata.base_cart.x_val.ToString();
            base_yval.Text = mxA_GUIdata.base_cart.y_val.ToString();
            base_zval.Text = mxA_GUIdata.base_cart.z_val.ToString();
            base_aval.Text = mxA_GUIdata.base_cart.a_val.ToString();
            base_bval.Text = mxA_GUIdata.base_cart.b_val.ToString();
            base_cval.Text = mxA_GUIdata.base_cart.c_val.ToString();
            // Sets the base combo box straight from the stored index, the value BTN_APPLY_Click
            // read from SelectedIndex.
            basenrint.SelectedIndex = mxA_GUIdata.base_cart.index_val;
            startax_a01.Text = mxA_GUIdata.robot_startax.a01_val.ToString();
            startax_a02.Text = mxA_GUIdata.robot_startax.a02_val.ToString();
            startax_a03.Text = mxA_GUIdata.robot_startax.a03_val.ToString();
            startax_a04.Text = mxA_GUIdata.robot_startax.a04_val.ToString();
            startax_a05.Text = mxA_GUIdata.robot_startax.a05_val.ToString();
            startax_a06.Text = mxA_GUIdata.robot_startax.a06_val.ToString();
            startax_e01.Text = mxA_GUIdata.robot_startax.e01_val.ToString();
            startax_e02.Text = mxA_GUIdata.robot_startax.e02_val.ToString();
            startax_e03.Text = mxA_GUIdata.robot_startax.e03_val.ToString();
            startax_e04.Text = mxA_GUIdata.robot_startax.e04_val.ToString();
            endax_a01.Text = mxA_GUIdata.robot_endax.a01_val.ToString();
            endax_a02.Text = mxA_GUIdata.robot_endax.a02_val.ToString();
            endax_a03.Text = mxA_GUIdata.robot_endax.a03_val.ToString();
            endax_a04.Text = mxA_GUIdata.robot_endax.a04_val.ToString();
            endax_a05.Text = mxA_GUIdata.robot_endax.a05_val.ToString();
            endax_a06.Text = mxA_GUIdata.robot_endax.a06_val.ToString();
            endax_e01.Text = mxA_GUIdata.robot_endax.e01_val.ToString();
            endax_e02.Text = mxA_GUIdata.robot_endax.e02_val.ToString();
            endax_e03.Text = mxA_GUIdata.robot_endax.e03_val.ToString();
            endax_e04.Text = mxA_GUIdata.robot_endax.e04_val.ToString();
            cpacc.Text = mxA_GUIdata.acc_cp.ConvertToWPFDisplay();
            // A stored -1 is shown as an empty box, which BTN_APPLY_Click reads back as -1.
            if (mxA_GUIdata.acc_ptp == -1)
            { ptpacc.Text = ""; }
            else
            { ptpacc.Text = mxA_GUIdata.acc_ptp.ToString(); }
            if (mxA_GUIdata.int_cptp == -1)
            { cptp.Text = ""; }
            else
            { cptp.Text = mxA_GUIdata.int_cptp.ToString(); }
            if (mxA_GUIdata.int_cvel == -1)
            { cvel.Text = ""; }
            else
            { cvel.Text = mxA_GUIdata.int_cvel.ToString();  }
            cdis.Text = mxA_GUIdata.int_cdis.ConvertToWPFDisplay();
            cori.Text = mxA_GUIdata.int_cori.ConvertToWPFDisplay();
            adaptmaxdist.Text = mxA_GUIdata.adaptmaxdist.ConvertToWPFDisplay();

            // Inverse of the index-to-string switch in BTN_APPLY_Click; a string not in the table
            // selects nothing new and leaves the combo box as it was.
            switch (mxA_GUIdata.initialstatus)
            {
                case "010":
                    initstatus.SelectedIndex = 0;
                    break;
                case "000":
                    initstatus.SelectedIndex = 4;
                    break;
                case "011":
                    initstatus.SelectedIndex = 2;
                    break;
                case "111":
                    initstatus.SelectedIndex = 3;
                    break;
                case "100":
                    initstatus.SelectedIndex = 5;
                    break;
                case "001":
                    initstatus.SelectedIndex = 6;
                    break;
                case "110":
                    initstatus.SelectedIndex = 1;
                    break;
                case "101":
                    initstatus.SelectedIndex = 7;
                    break;
            }

            startax.IsChecked = mxA_GUIdata.axisstart;
            ptpspeed.Text = mxA_GUIdata.PTPstartspeed.ToString();
            linspeed.Text = mxA_GUIdata.LINstartspeed.ToString();
            endax.IsChecked = mxA_GUIdata.axisend;
            doloop.IsChecked = mxA_GUIdata.doloop;
            readdigital.IsChecked = mxA_GUIdata.readdigital;
            readpos.IsChecked = mxA_GUIdata.readpos;
        }

        /// <summary>
        /// Colours the robot address box as the user types; the result is only visual and does not
        /// stop Apply.
        /// </summary>
        private void projectname_TextChanged(object sender, TextChangedEventArgs e)
        {
            // TextChanged can fire while InitializeComponent is still building the window, before
            // every control exists, so the check waits for initialization to finish.
            if (this.IsInitialized)
            {
                // Text of zero or one character is not judged yet; it also covers the empty
                // string, for which All would return true.
                if(robotip.Text.Length <= 1)
                {
                    if (robotip.Background != Brushes.White)
                    { robotip.Background = Brushes.White; }
                }
                else if(robotip.Text.Length > 15)
                {
                    robotip.Background = Brushes.LightSalmon;
                }
                else if(robotip.Text.Contains(" "))
                {
                    robotip.Background = Brushes.LightSalmon;
                }
                else if (robotip.Text.All(Char.IsLetter))
                {
                    robotip.Background = Brushes.LightSalmon;
                }
                else
                {
                    if (robotip.Background != Brushes.White)
                    { robotip.Background = Brushes.White; }
                }
            }

        }

        /// <summary>
        /// Greys out the end-axis boxes when the end-axis option is turned off; the typed values
        /// stay and are still parsed by Apply.
        /// </summary>
        private void endax_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                endax_a01.IsEnabled = false;
                endax_a02.IsEnabled = false;
                endax_a03.IsEnabled = false;
                endax_a04.IsEnabled = false;
                endax_a05.IsEnabled = false;
                endax_a06.IsEnabled = false;
                endax_e01.IsEnabled = false;
                endax_e02.IsEnabled = false;
                endax_e03.IsEnabled = false;
                endax_e04.IsEnabled = false;
            }
        }

        /// <summary>
        /// Turns the end-axis boxes back on; like the other toggle handlers it waits for
        /// initialization because check events can fire while the XAML loads.
        /// </summary>
        private void endax_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                endax_a01.IsEnabled = true;
                endax_a02.IsEnabled = true;
                endax_a03.IsEnabled = true;
                endax_a04.IsEnabled = true;
                endax_a05.IsEnabled = true;
                endax_a06.IsEnabled = true;
                endax_e01.IsEnabled = true;
                endax_e02.IsEnabled = true;
                endax_e03.IsEnabled = true;
                endax_e04.IsEnabled = true;
            }
        }

        /// <summary>
        /// Enables the start-axis boxes when the start-axis option is turned on.
        /// </summary>
        private void startax_Checked(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                startax_a01.IsEnabled = true;
                startax_a02.IsEnabled = true;
                startax_a03.IsEnabled = true;
                startax_a04.IsEnabled = true;
                startax_a05.IsEnabled = true;
                startax_a06.IsEnabled = true;
                startax_e01.IsEnabled = true;
                startax_e02.IsEnabled = true;
                startax_e03.IsEnabled = true;
                startax_e04.IsEnabled = true;
            }
        }
        /// <summary>
        /// Disables the start-axis boxes; their text is kept and still read by Apply.
        /// </summary>
        private void startax_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.IsInitialized)
            {
                startax_a01.IsEnabled = false;
                startax_a02.IsEnabled = false;
                startax_a03.IsEnabled = false;
                startax_a04.IsEnabled = false;
                startax_a05.IsEnabled = false;
                startax_a06.IsEnabled = false;
                startax_e01.IsEnabled = false;
                startax_e02.IsEnabled = false;
                startax_e03.IsEnabled = false;
                startax_e04.IsEnabled = false;
            }
        }

        /// <summary>
        /// Starts at construction time, so a click in the first 100 ms after the window is created
        /// does not start a drag.
        /// </summary>
        private DateTime lastdragged = DateTime.Now;
        private void Rectangle_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Accepts a new drag only when more than 100 ms have passed since the last one ended.
            if (DateTime.Now.Subtract(lastdragged).TotalMilliseconds > 100)
            {
                // DragMove returns once the mouse button is released, so the timestamp below marks
                // the end of the drag.
                this.DragMove();
                lastdragged = DateTime.Now;
            }
        }

        /// <summary>
        /// The three header buttons act as a tab strip: the button of the shown tab is disabled and
        /// the other two are enabled.
        /// </summary>
        private void BTN_SETTINGS_Click(object sender, RoutedEventArgs e)
        {
            // The tab is looked up by its XAML name, so renaming the TabItem in the markup breaks
            // this lookup.
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_SETTINGS"));
            BTN_SETTINGS.IsEnabled = false;
            BTN_ADVANCED.IsEnabled = true;
            BTN_ANALYSIS.IsEnabled = true;
        }
        private void BTN_ADVANCED_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_ADV_GEN"));
            BTN_SETTINGS.IsEnabled = true;
            BTN_ADVANCED.IsEnabled = false;
            BTN_ANALYSIS.IsEnabled = true;
        }

        private void BTN_ANALYSIS_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_LOG"));
            BTN_SETTINGS.IsEnabled = true;
            BTN_ADVANCED.IsEnabled = true;
            BTN_ANALYSIS.IsEnabled = false;
        }

        /// <summary>
        /// The side buttons only switch tabs and leave the header buttons' enabled states
        /// unchanged.
        /// </summary>
        private void ADV_GEN_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_ADV_GEN"));
        }

        private void ADV_SIM_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_ADV_SIM"));
        }

        private void ADV_EXT_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_ADV_EXT"));
        }

        private void ADV_CODE_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_ADV_CODE"));
        }

        private void ADV_LIC_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = ((TabItem)PRC_TABS.FindName("TAB_ADV_LICENSE"));
        }

        /// <summary>
        /// Hiding keeps the window and its typed values alive, so it can be shown again without
        /// rebuilding it.
        /// </summary>
        private void BTN_EXIT_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Each help panel is shown while the pointer is over its trigger and hidden when it
        /// leaves; Hidden keeps the panel's layout space, so nothing around it moves.
        /// </summary>
        private void hlp_output_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_out.Visibility = Visibility.Visible;
        }

        private void hlp_output_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_out.Visibility = Visibility.Hidden;
        }

        private void hlp_speed_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_vel.Visibility = Visibility.Visible;
        }

        private void hlp_speed_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_vel.Visibility = Visibility.Hidden;
        }

        private void hlp_sim_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_simulation.Visibility = Visibility.Visible;
        }

        private void hlp_sim_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_simulation.Visibility = Visibility.Hidden;
        }

        private void hlp_input_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_in.Visibility = Visibility.Visible;
        }

        private void hlp_input_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_in.Visibility = Visibility.Hidden;
        }

        private void hlp_base_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_baseval.Visibility = Visibility.Visible;
        }

        private void hlp_base_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_baseval.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets the shared MassCustomCounter.GlobalCounter to -1.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            MassCustomCounter.GlobalCounter = -1;
        }

        private void hlp_sim2_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_simset.Visibility = Visibility.Visible;
        }

        private void hlp_sim2_MouseDown(object sender, MouseButtonEventArgs e)
        {

        }

        private void hlp_sim2_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_simset.Visibility = Visibility.Hidden;
        }

        private void hlp_accbtn_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_acc.Visibility = Visibility.Visible;
        }

        private void hlp_accbtn_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_acc.Visibility = Visibility.Hidden;
        }

        private void hlp_int_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_inter.Visibility = Visibility.Visible;
        }

        private void hlp_int_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_inter.Visibility = Visibility.Hidden;
        }

        private void hlp_startend_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_startendtxt.Visibility = Visibility.Visible;
        }

        private void hlp_startend_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_startendtxt.Visibility = Visibility.Hidden;
        }

        private void hlp_rt_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_post.Visibility = Visibility.Visible;
        }

        private void hlp_rt_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_post.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Toggles the subscription to the main reference's updates and relabels the button to
        /// match.
        /// </summary>
        private void getdebug_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag stops a second click from adding the handler twice; with no main
                // reference the click goes to the else branch.
                if (this.mxA_mainref != null && !this.hassubscribed)
                {
                    this.mxA_mainref.mxA_Updated += this.mxA_DataUpdated;
                    this.hassubscribed = true;
                    getdebug.Content = "Stop Debug Data";
                    
                }
                else
                {
                    // With a null main reference this line throws, and the catch shows "No data
                    // found" instead of a crash.
                    this.mxA_mainref.mxA_Updated -= this.mxA_DataUpdated;
                    this.hassubscribed = false;
                    getdebug.Content = "Start Debug Data";
                }
            }
            catch
            {
                debugdata.Text = "No data found";
            }
        }

        /// <summary>
        /// True while mxA_DataUpdated is attached to the main reference's event.
        /// </summary>
        private bool hassubscribed = false;

        /// <summary>
        /// Receives each update from the main reference and shows its debug text followed by its
        /// error codes.
        /// </summary>
        private void mxA_DataUpdated(object sender, PRC_mxA_UpdatedEventArgs e)
        {
            if (e != null)
            {
                // The text is built before the dispatcher call, on the thread that raised the
                // event.
                string debugout = e.returndata.ProcessData.GetDebugData() + Environment.NewLine + e.returndata.ProcessData.GetErrorCodes();
                // Dispatcher.Invoke runs the assignment on the window's UI thread and waits for
                // it, so the handler works whichever thread raises the event.
                this.Dispatcher.Invoke(() =>
                {
                    debugdata.Text = debugout;
                });
            }
        }

        /// <summary>
        /// Adds an operating-system route to the robot address through the given local address.
        /// </summary>
        private void addroute_btn_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                IPAddress robotAddress;
                IPAddress physAddress;
                // Both boxes must parse as IP addresses before a command is built, and only the
                // parsed addresses' own text goes into the command line.
                if (!IPAddress.TryParse(robotip.Text, out robotAddress) || !IPAddress.TryParse(physip.Text, out physAddress))
                {
                    MessageBox.Show("KUKA|prc failed to create the route, the IP addresses are not valid.", "KUKA|prc Network Error",
                        MessageBoxButton.OK, MessageBoxImage.Hand);
                    return;
                }
                Process cmd = new Process();
                ProcessStartInfo info = new ProcessStartInfo();
                info.FileName = "cmd.exe";
                // /C makes the command shell run the route command and then exit.
                info.Arguments = "/C route add " + robotAddress + " " + physAddress;
                // The runas verb asks Windows to elevate, and UseShellExecute must be true for a
                // verb to apply.
                info.Verb = "runas";
                info.UseShellExecute = true;
                info.WindowStyle = ProcessWindowStyle.Normal;
                cmd.StartInfo = info;
                // The command is started without waiting, so its success is not checked here; a
                // refused elevation prompt throws and reaches the catch below.
                cmd.Start();
            }
            catch
            {
                MessageBox.Show("KUKA|prc failed to create the route, you may be missing administrator privileges. Please use a regular elevated command prompt.", "KUKA|prc Network Error",
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Copies the start-axis text into the end-axis boxes as typed, with no parsing; the end
        /// boxes' enabled state is left unchanged.
        /// </summary>
        private void copyaxis_Click(object sender, RoutedEventArgs e)
        {
            endax_a01.Text = startax_a01.Text;
            endax_a02.Text = startax_a02.Text;
            endax_a03.Text = startax_a03.Text;
            endax_a04.Text = startax_a04.Text;
            endax_a05.Text = startax_a05.Text;
            endax_a06.Text = startax_a06.Text;
            endax_e01.Text = startax_e01.Text;
            endax_e02.Text = startax_e02.Text;
            endax_e03.Text = startax_e03.Text;
            endax_e04.Text = startax_e04.Text;
        }
    }
}
