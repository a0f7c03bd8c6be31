/*
 * Hosts a robot-toolpath window whose view model serves as the data context and drives a plot, a
 * simulation slider and a heads-up display. The constructor wires up the model and controls, shows
 * build and license details, and turns off many options when the license status is not member.
 * ComponentUpdated does a full reload through the view model and caches its result in
 * toolpatheval. SoftComponentUpdated reuses that cached value and only moves the simulation
 * slider. Position changes raised by the view model go out again through OnPRC_Updated.
 */
using System;
using System.Windows;

namespace JallaRia.Win.GUI {
    
    
    /// <summary>
    /// KUKAprc_GUI
    /// </summary>
    public partial class KUKAprc_GUI : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        MainWindowModel viewModel;
        /// <summary>
        /// Result of the last viewModel.LoadData call. SoftComponentUpdated reuses it, so it holds
        /// whatever the most recent full update produced.
        /// </summary>
        int toolpatheval;
        System.EventHandler<LorvaLin.PRC_Classes.PRC_UpdatedEventArgs> prcUpdatedHandler;
        /// <summary>
        /// Last simulation position received from the view model.
        /// </summary>
        double simoutval;
        
        /// <summary>
        /// Output folder, which starts as the current user's desktop.
        /// </summary>
        string outputdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        string configdat = "";
        System.DateTime lastdragged = DateTime.Now;
        System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();

        /// <summary>
        /// KUKAprc_GUI Constructor
        /// </summary>
        public KUKAprc_GUI() {
            // The model is set as DataContext before InitializeComponent so bindings declared in
            // the markup resolve against it when the window loads.
            viewModel = new MainWindowModel();
            DataContext = viewModel;
            viewModel.SimPosUpdated += PRC_PlotSimPosUpdated;
            InitializeComponent();
            // Runs after InitializeComponent, because the named controls are assigned there.
            AttachEventHandlers();
            Version appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string verstr = string.Format("{0}.{1}.{2}", appVersion.Major, appVersion.Minor, appVersion.Build);
            // The build number counts days from the epoch given here, and the revision counts
            // two-second steps. For example, Build 100 and Revision 1800 give 100 days plus 3600
            // seconds after the epoch.
            DateTime buildDate = new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * appVersion.Build + // days since 1 January 2000
                                       TimeSpan.TicksPerSecond * 2 * appVersion.Revision));
            // The license date is read as three dot-separated numbers in day, month, year order.
            // Index 2 is the year and index 0 is the day.
            string[] licensearr = LorvaLin.PRC_Static.PRC_LicenseCheck.licensedate.Split('.');
            DateTime licensedate = new DateTime(Convert.ToInt32(licensearr[2]), Convert.ToInt32(licensearr[1]), Convert.ToInt32(licensearr[0]));
            TimeSpan timetoEXP = licensedate.Subtract(DateTime.Now);
            // This also holds for a date already past, because Days is then negative. The
            // non-member branch below can still overwrite these labels.
            if (timetoEXP.Days < 30) {
                status_prc_1.Content = "LICENSE EXPIRES SOON";
                status_prc_1.Foreground = System.Windows.Media.Brushes.Orange;
                status_prc_2.Content = "LICENSE EXPIRES SOON";
                status_prc_2.Foreground = System.Windows.Media.Brushes.Orange;
                status_prc_3.Content = "LICENSE EXPIRES SOON";
                status_prc_3.Foreground = System.Windows.Media.Brushes.Orange;
                status_prc_4.Content = "LICENSE EXPIRES SOON";
                status_prc_4.Foreground = System.Windows.Media.Brushes.Orange;
            }
            string buildstr = buildDate.ToString("yyyy-MM-dd");
            input_prcversion.Content = buildstr; 
            input_licto.Content = LorvaLin.PRC_Static.PRC_LicenseCheck.username;
            input_expdate.Content = LorvaLin.PRC_Static.PRC_LicenseCheck.licensedate;
            // Any status other than member counts as limited. If the user name is exactly
            // "Community License", the window shows the orange community notice. Any other name is
            // treated as an expired license and shown in red.
            if (LorvaLin.PRC_Static.PRC_LicenseCheck.CheckLicense != LorvaLin.PRC_Classes.PRC_LicenseStatus.member) {
                string licensestatus = "COMMUNITY VERSION | LIMITATIONS APPLY";
                System.Windows.Media.Brush licensebrush = System.Windows.Media.Brushes.Orange;
                if (!LorvaLin.PRC_Static.PRC_LicenseCheck.username.Equals("Community License")) {
                    licensestatus = "LICENSE EXPIRED";
                    licensebrush = System.Windows.Media.Brushes.Red;
                }
                status_prc_1.Content = licensestatus;
                status_prc_1.Foreground = licensebrush;
                status_prc_2.Content = licensestatus;
                status_prc_2.Foreground = licensebrush;
                status_prc_3.Content = licensestatus;
                status_prc_3.Foreground = licensebrush;
                status_prc_4.Content = licensestatus;
                status_prc_4.Foreground = licensebrush;
                rt_thisrob.IsEnabled = false;
                krl_pattern.IsEnabled = false;
                krl_resetio.IsEnabled = false;
                masscustom.IsEnabled = false;
                lin_asprev.IsEnabled = false;
                lin_dynamic.IsEnabled = false;
                lin_dynamic_ideal.IsEnabled = false;
                lin_dynamic_max.IsEnabled = false;
                lin_dynamic_min.IsEnabled = false;
                lin_fixed.IsEnabled = false;
                lin_fixed_val.IsEnabled = false;
                rot_asprev.IsEnabled = false;
                rot_dynamic.IsEnabled = false;
                rot_dynamic_x.IsEnabled = false;
                rot_dynamic_y.IsEnabled = false;
                rot_dynamic_z.IsEnabled = false;
                rot_fixed.IsEnabled = false;
                rot_fixed_val.IsEnabled = false;
                rt_active.IsEnabled = false;
                rt_otherrob.IsEnabled = false;
                krlsavespace.IsEnabled = false;
                // Where a checkbox is turned off, it is also unchecked so that a stored setting
                // cannot keep the option active.
                krlsavespace.IsChecked = false;
                splitkrl.IsEnabled = false;
                splitlines.IsEnabled = false;
                hardcode.IsEnabled = false;
                writefold.IsEnabled = false;
                code_camrob.IsEnabled = false;
                code_sunrise.IsEnabled = false;
                outputanalysis.IsEnabled = false;
                outputanalysis.IsChecked = false;
                krlusespl.IsEnabled = false;
                krlusespl.IsChecked = false;
                rt_varin.IsEnabled = false;
                rt_varout.IsEnabled = false;
                writetag.IsEnabled = false;
                writetag.IsChecked = false;
                krloutput.IsEnabled = false;
                krloutput.IsChecked = false;
                cnc_pattern.IsEnabled = false;
                code_cnc.IsChecked = false;
                code_cnc.IsEnabled = false;
            }
            // These checks run in order, so if more than one code option is checked, the last one
            // wins. Only the cnc branch sets KUKACNC, and the other branches leave it as it was.
            if (code_krl.IsChecked == true) { KRL.Visibility = Visibility.Visible;SUNRISE.Visibility = Visibility.Hidden;CAMROB.Visibility = Visibility.Hidden; }
            if (code_sunrise.IsChecked == true) { KRL.Visibility = Visibility.Hidden;SUNRISE.Visibility = Visibility.Visible;CAMROB.Visibility = Visibility.Hidden; }
            if (code_camrob.IsChecked == true) { KRL.Visibility = Visibility.Hidden;SUNRISE.Visibility = Visibility.Hidden;CAMROB.Visibility = Visibility.Visible; }
            if (code_cnc.IsChecked == true) { KRL.Visibility = Visibility.Hidden;SUNRISE.Visibility = Visibility.Hidden;CAMROB.Visibility = Visibility.Hidden;KUKACNC.Visibility = Visibility.Visible; }
        }
        void PRC_PlotSimPosUpdated(object sender, LorvaLin.PRC_Classes.PRC_SimPosUpdatedEventArgs e) {
            // A null argument is ignored. Otherwise the position is cached and passed on in a new
            // PRC_UpdatedEventArgs.
            if (e != null) {
                LorvaLin.PRC_Classes.PRC_UpdatedEventArgs prc_updatedeventargs = new LorvaLin.PRC_Classes.PRC_UpdatedEventArgs();
                prc_updatedeventargs.simpos = e.simpos;
                simoutval = e.simpos;
                OnPRC_Updated(prc_updatedeventargs);
            }
        }
        public void ComponentUpdated(System.Collections.Generic.List<LorvaLin.PRC_Classes.PRC_GUIData> PRC_GUIData,LorvaLin.PRC_Classes.PRC_GUISettings PRC_GUISettings,LorvaLin.PRC_Classes.PRC_RobotData PRC_Robot) {
            // Settings and the folder path are applied even when the window is hidden or the list
            // is empty. Only the data reload depends on visibility.
            ApplySettingstoGUI(PRC_GUISettings);
            setFolderPath();
            if (this.IsVisible == true && PRC_GUIData.Count > 0) {
                toolpatheval = viewModel.LoadData(PRC_GUIData,PRC_GUISettings,PRC_Robot);
                PRCPlot.InvalidatePlot();
                if (PRC_GUISettings.smoothsim == false) {
                    // The first element's todisplay picks which entry the HUD shows. With
                    // smoothsim off it is used directly, and with smoothsim on the entry before it
                    // is used. For example, todisplay 5 shows entry 5 or entry 4.
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay],toolpatheval);
                } else {
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay-1],toolpatheval);
                }
            }
        }
        /// <summary>
        /// Lighter counterpart to ComponentUpdated. It moves only the simulation slider, redraws
        /// the plot with false passed to InvalidatePlot, and reuses the toolpatheval from the last
        /// full update without applying settings.
        /// </summary>
        public void SoftComponentUpdated(System.Collections.Generic.List<LorvaLin.PRC_Classes.PRC_GUIData> PRC_GUIData,LorvaLin.PRC_Classes.PRC_GUISettings PRC_GUISettings) {
            if (this.IsVisible == true && PRC_GUIData.Count > 0) {
                viewModel.UpdateSimSlider(PRC_GUIData);
                PRCPlot.InvalidatePlot(false);
                if (PRC_GUISettings.smoothsim == false) {
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay], toolpatheval);
                } else {
                    // Uses the same index rule as ComponentUpdated, so the HUD matches whichever
                    // update ran last.
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay - 1], toolpatheval);
                }
            }
        }
    }
}
