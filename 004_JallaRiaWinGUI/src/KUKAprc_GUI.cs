using System;
using System.Windows;

namespace JallaRia.Win.GUI {
    
    
    /// <summary>
    /// KUKAprc_GUI
    /// </summary>
    public partial class KUKAprc_GUI : System.Windows.Window, System.Windows.Markup.IComponentConnector {
        
        MainWindowModel viewModel;
        /// <summary>
        /// This holds the result of the last full LoadData call. SoftComponentUpdated reuses it
        /// because that method never reloads data.
        /// </summary>
        int toolpatheval;
        System.EventHandler<LorvaLin.PRC_Classes.PRC_UpdatedEventArgs> prcUpdatedHandler;
        /// <summary>
        /// This holds the last simulation position received from the view model.
        /// </summary>
        double simoutval;
        
        /// <summary>
        /// The output directory starts at the current user's desktop.
        /// </summary>
        string outputdir = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        string configdat = "";
        System.DateTime lastdragged = DateTime.Now;
        System.Windows.Threading.DispatcherTimer _timer = new System.Windows.Threading.DispatcherTimer();
        private bool _contentLoaded;
        internal KUKAprc_GUI MainWindow;
        internal System.Windows.Controls.Grid MAIN;
        internal System.Windows.Controls.Grid PRC_TopBar;
        internal System.Windows.Controls.Canvas illustrator_import_main;
        internal System.Windows.Shapes.Rectangle prc_dragrec;
        internal System.Windows.Controls.Button BTN_SETTINGS;
        internal System.Windows.Controls.Button BTN_ADVANCED;
        internal System.Windows.Controls.Button BTN_ANALYSIS;
        internal System.Windows.Controls.Button BTN_EXIT;
        internal System.Windows.Controls.Button BTN_APPLY;
        internal System.Windows.Controls.Grid PRC_MAIN;
        internal System.Windows.Controls.Button ADV_GEN;
        internal System.Windows.Controls.Button ADV_SIM;
        internal System.Windows.Controls.Button ADV_EXT;
        internal System.Windows.Controls.Button ADV_CODE;
        internal System.Windows.Controls.TabControl PRC_TABS;
        internal System.Windows.Controls.TabItem TAB_SETTINGS;
        internal System.Windows.Controls.Grid PRC_LOGOOVERLAY5;
        internal System.Windows.Controls.Label status_prc_1;
        internal System.Windows.Controls.Grid OUTPUT;
        internal System.Windows.Controls.TextBox projectname;
        internal System.Windows.Shapes.Rectangle output_bar;
        internal System.Windows.Controls.Button browse_btn;
        internal System.Windows.Controls.Button hlp_output;
        internal System.Windows.Controls.Label folderpath;
        internal System.Windows.Controls.Grid hlp_out;
        internal System.Windows.Controls.Grid SPEED;
        internal System.Windows.Controls.TextBox ptpspeed;
        internal System.Windows.Shapes.Rectangle speed_bar;
        internal System.Windows.Controls.TextBox linspeed;
        internal System.Windows.Controls.Button hlp_speed;
        internal System.Windows.Controls.Grid hlp_vel;
        internal System.Windows.Controls.Grid SIMULATION;
        internal System.Windows.Shapes.Rectangle sim_bar;
        internal System.Windows.Controls.CheckBox smoothsim;
        internal System.Windows.Controls.CheckBox collcheck;
        internal System.Windows.Controls.Button hlp_sim;
        internal System.Windows.Controls.CheckBox justsim;
        internal System.Windows.Controls.Slider speedval;
        internal System.Windows.Controls.Label speevallable;
        internal System.Windows.Controls.Grid hlp_simulation;
        internal System.Windows.Controls.Grid INPUT;
        internal System.Windows.Shapes.Rectangle input_bar;
        internal System.Windows.Controls.Button hlp_input;
        internal System.Windows.Controls.Label input_cmds;
        internal System.Windows.Controls.Label input_tool;
        internal System.Windows.Controls.Label input_expdate;
        internal System.Windows.Controls.Label input_prcversion;
        internal System.Windows.Controls.Label input_licto;
        internal System.Windows.Controls.Grid hlp_in;
        internal System.Windows.Controls.Grid BASE;
        internal System.Windows.Shapes.Rectangle base_bar;
        internal System.Windows.Controls.Button hlp_base;
        internal System.Windows.Controls.TextBox base_xval;
        internal System.Windows.Controls.Label label20;
        internal System.Windows.Controls.TextBox base_yval;
        internal System.Windows.Controls.Label label21;
        internal System.Windows.Controls.TextBox base_zval;
        internal System.Windows.Controls.Label label22;
        internal System.Windows.Controls.TextBox base_aval;
        internal System.Windows.Controls.Label label23;
        internal System.Windows.Controls.TextBox base_bval;
        internal System.Windows.Controls.Label label24;
        internal System.Windows.Controls.TextBox base_cval;
        internal System.Windows.Controls.Label label25;
        internal System.Windows.Controls.ComboBox basenrint;
        internal System.Windows.Controls.Label label36;
        internal System.Windows.Controls.Image baseimg1;
        internal System.Windows.Controls.Button loadbase;
        internal System.Windows.Controls.Grid hlp_baseval;
        internal System.Windows.Controls.TabItem TAB_ADV_GEN;
        internal System.Windows.Controls.Grid PRC_ADVANCED_Menu;
        internal System.Windows.Controls.Button ADV_GEN1;
        internal System.Windows.Controls.Button ADV_EXT1;
        internal System.Windows.Controls.Button ADV_CODE1;
        internal System.Windows.Controls.Button ADV_LICENSE1;
        internal System.Windows.Controls.Grid PRC_LOGOOVERLAY7;
        internal System.Windows.Controls.Label status_prc_2;
        internal System.Windows.Controls.Grid SIMULATION1;
        internal System.Windows.Shapes.Rectangle output_bar1;
        internal System.Windows.Controls.Button hlp_sim2;
        internal System.Windows.Controls.CheckBox showendeff;
        internal System.Windows.Controls.CheckBox renderallrobot;
        internal System.Windows.Controls.CheckBox interpolatelin;
        internal System.Windows.Controls.TextBox interpolatelinres;
        internal System.Windows.Controls.CheckBox outputanalysis;
        internal System.Windows.Controls.CheckBox showtoolpath;
        internal System.Windows.Controls.CheckBox uselowresrob;
        internal System.Windows.Controls.CheckBox useZtoolaxis;
        internal System.Windows.Controls.Grid hlp_simset;
        internal System.Windows.Controls.Grid ACCELERATION;
        internal System.Windows.Shapes.Rectangle speed_bar1;
        internal System.Windows.Controls.TextBox cpacc;
        internal System.Windows.Controls.Button hlp_accbtn;
        internal System.Windows.Controls.TextBox ptpacc;
        internal System.Windows.Controls.Grid hlp_acc;
        internal System.Windows.Controls.Grid INTERPOLATION;
        internal System.Windows.Shapes.Rectangle input_bar1;
        internal System.Windows.Controls.Button hlp_int;
        internal System.Windows.Controls.TextBox cptp;
        internal System.Windows.Controls.TextBox cdis;
        internal System.Windows.Controls.TextBox cvel;
        internal System.Windows.Controls.TextBox cori;
        internal System.Windows.Controls.TextBox advance;
        internal System.Windows.Controls.Grid hlp_inter;
        internal System.Windows.Controls.Grid STARTEND;
        internal System.Windows.Shapes.Rectangle base_bar1;
        internal System.Windows.Controls.Button hlp_startend;
        internal System.Windows.Controls.Label label1;
        internal System.Windows.Controls.Label label2;
        internal System.Windows.Controls.Label label3;
        internal System.Windows.Controls.Label label4;
        internal System.Windows.Controls.Label label5;
        internal System.Windows.Controls.Label label6;
        internal System.Windows.Controls.TextBox endax_a01;
        internal System.Windows.Controls.TextBox endax_a02;
        internal System.Windows.Controls.TextBox endax_a03;
        internal System.Windows.Controls.TextBox endax_a04;
        internal System.Windows.Controls.TextBox endax_a05;
        internal System.Windows.Controls.TextBox endax_a06;
        internal System.Windows.Controls.TextBox endax_e01;
        internal System.Windows.Controls.TextBox endax_e02;
        internal System.Windows.Controls.TextBox endax_e03;
        internal System.Windows.Controls.TextBox endax_e04;
        internal System.Windows.Controls.Label label6_Copy;
        internal System.Windows.Controls.Label label6_Copy1;
        internal System.Windows.Controls.CheckBox haltatend;
        internal System.Windows.Controls.Label label6_Copy2;
        internal System.Windows.Controls.TextBox startax_a01;
        internal System.Windows.Controls.TextBox startax_a02;
        internal System.Windows.Controls.TextBox startax_a03;
        internal System.Windows.Controls.TextBox startax_a04;
        internal System.Windows.Controls.TextBox startax_a05;
        internal System.Windows.Controls.TextBox startax_a06;
        internal System.Windows.Controls.TextBox startax_e01;
        internal System.Windows.Controls.TextBox startax_e02;
        internal System.Windows.Controls.TextBox startax_e03;
        internal System.Windows.Controls.TextBox startax_e04;
        internal System.Windows.Controls.Label label6_Copy3;
        internal System.Windows.Controls.ComboBox initstatus;
        internal System.Windows.Controls.Button copyaxis;
        internal System.Windows.Controls.Button getactpos_start;
        internal System.Windows.Controls.Button getactpos_end;
        internal System.Windows.Controls.Grid hlp_startendtxt;
        internal System.Windows.Controls.TabItem TAB_ADV_EXT;
        internal System.Windows.Controls.Grid PRC_ADVANCED_Menu2;
        internal System.Windows.Controls.Button ADV_GEN3;
        internal System.Windows.Controls.Button ADV_EXT3;
        internal System.Windows.Controls.Button ADV_CODE3;
        internal System.Windows.Controls.Button ADV_LICENSE3;
        internal System.Windows.Controls.Grid PRC_LOGOOVERLAY7_Copy2;
        internal System.Windows.Controls.Label status_prc_3;
        internal System.Windows.Controls.Grid LINEAR;
        internal System.Windows.Shapes.Rectangle output_bar2;
        internal System.Windows.Controls.Button hlp_linax;
        internal System.Windows.Controls.RadioButton lin_fixed;
        internal System.Windows.Controls.RadioButton lin_dynamic;
        internal System.Windows.Controls.TextBox lin_fixed_val;
        internal System.Windows.Controls.RadioButton lin_asprev;
        internal System.Windows.Controls.TextBox lin_dynamic_min;
        internal System.Windows.Controls.TextBox lin_dynamic_ideal;
        internal System.Windows.Controls.TextBox lin_dynamic_max;
        internal System.Windows.Controls.Grid hlp_linaxtxt;
        internal System.Windows.Controls.Grid ROTARY;
        internal System.Windows.Shapes.Rectangle output_bar3;
        internal System.Windows.Controls.Button hlp_rotax;
        internal System.Windows.Controls.RadioButton rot_fixed;
        internal System.Windows.Controls.RadioButton rot_dynamic;
        internal System.Windows.Controls.TextBox rot_fixed_val;
        internal System.Windows.Controls.TextBox rot_dynamic_x;
        internal System.Windows.Controls.TextBox rot_dynamic_y;
        internal System.Windows.Controls.TextBox rot_dynamic_z;
        internal System.Windows.Controls.RadioButton rot_asprev;
        internal System.Windows.Controls.Grid hlp_rotaxtxt;
        internal System.Windows.Controls.Grid RoboTeam;
        internal System.Windows.Shapes.Rectangle output_bar4;
        internal System.Windows.Controls.Button hlp_roboteam;
        internal System.Windows.Controls.TextBox rt_thisrob;
        internal System.Windows.Controls.TextBox rt_otherrob;
        internal System.Windows.Controls.CheckBox rt_active;
        internal System.Windows.Controls.TextBox rt_varin;
        internal System.Windows.Controls.TextBox rt_varout;
        internal System.Windows.Controls.Grid hlp_roboteam_txt;
        internal System.Windows.Controls.TabItem TAB_ADV_CODE;
        internal System.Windows.Controls.Grid PRC_ADVANCED_Menu3;
        internal System.Windows.Controls.Button ADV_GEN4;
        internal System.Windows.Controls.Button ADV_EXT4;
        internal System.Windows.Controls.Button ADV_CODE4;
        internal System.Windows.Controls.Button ADV_LICENSE4;
        internal System.Windows.Controls.Grid PRC_LOGOOVERLAY7_Copy;
        internal System.Windows.Controls.Label status_prc_4;
        internal System.Windows.Controls.Grid SAVE_OPTIONS;
        internal System.Windows.Controls.CheckBox writetag;
        internal System.Windows.Controls.CheckBox krlusespl;
        internal System.Windows.Controls.CheckBox krlsavespace;
        internal System.Windows.Controls.CheckBox masscustom;
        internal System.Windows.Controls.CheckBox krloutput;
        internal System.Windows.Shapes.Rectangle base_bar2_Copy;
        internal System.Windows.Controls.Button hlp_save;
        internal System.Windows.Controls.CheckBox krl_resetio;
        internal System.Windows.Controls.RadioButton code_krl;
        internal System.Windows.Controls.RadioButton code_sunrise;
        internal System.Windows.Controls.RadioButton code_camrob;
        internal System.Windows.Controls.RadioButton code_cnc;
        internal System.Windows.Controls.Grid hlp_savetxt;
        internal System.Windows.Controls.Grid SUNRISE;
        internal System.Windows.Shapes.Rectangle base_bar3;
        internal System.Windows.Controls.Button hlp_code1;
        internal System.Windows.Controls.Grid hlp_codetxt1;
        internal System.Windows.Controls.CheckBox xmlplns;
        internal System.Windows.Controls.Button downloadsrlib;
        internal System.Windows.Controls.TextBox srrobname;
        internal System.Windows.Controls.Grid CAMROB;
        internal System.Windows.Shapes.Rectangle base_bar4;
        internal System.Windows.Controls.Button hlp_code2;
        internal System.Windows.Controls.TextBox camrob_pattern;
        internal System.Windows.Controls.Button reset_camrobpattern;
        internal System.Windows.Controls.CheckBox overridecustompatterncamrob;
        internal System.Windows.Controls.Grid hlp_codetxt2;
        internal System.Windows.Controls.Grid KUKACNC;
        internal System.Windows.Shapes.Rectangle base_bar5;
        internal System.Windows.Controls.Button hlp_code3;
        internal System.Windows.Controls.TextBox cnc_pattern;
        internal System.Windows.Controls.Button reset_cncpattern;
        internal System.Windows.Controls.Grid hlp_codetxt3;
        internal System.Windows.Controls.TextBox cncextax1;
        internal System.Windows.Controls.TextBox cncextax2;
        internal System.Windows.Controls.TextBox cncextax3;
        internal System.Windows.Controls.TextBox cncextax4;
        internal System.Windows.Controls.Grid KRL;
        internal System.Windows.Shapes.Rectangle base_bar2;
        internal System.Windows.Controls.Button hlp_code;
        internal System.Windows.Controls.TextBox krl_pattern;
        internal System.Windows.Controls.CheckBox krccompat;
        internal System.Windows.Controls.CheckBox splitkrl;
        internal System.Windows.Controls.TextBox splitlines;
        internal System.Windows.Controls.Button reset_krlpattern;
        internal System.Windows.Controls.CheckBox overridecustompatternkrl;
        internal System.Windows.Controls.CheckBox writefold;
        internal System.Windows.Controls.CheckBox hardcode;
        internal System.Windows.Controls.Grid hlp_codetxt;
        internal System.Windows.Controls.TabItem TAB_ADV_LICENSE;
        internal System.Windows.Controls.Grid PRC_ADVANCED_Menu4;
        internal System.Windows.Controls.Button ADV_GEN5;
        internal System.Windows.Controls.Button ADV_EXT5;
        internal System.Windows.Controls.Button ADV_CODE5;
        internal System.Windows.Controls.Button ADV_LICENSE5;
        internal System.Windows.Controls.Grid LICENSE;
        internal System.Windows.Controls.TextBlock textBlock2_Copy;
        internal System.Windows.Controls.TextBlock textBlock2_Copy1;
        internal System.Windows.Controls.TextBlock textBlock2_Copy2;
        internal System.Windows.Controls.TextBlock textBlock2_Copy3;
        internal System.Windows.Controls.Button loadlicense;
        internal System.Windows.Controls.TextBox licemail;
        internal System.Windows.Controls.TextBlock textBlock2_Copy4;
        internal System.Windows.Controls.Button requestlicense;
        internal System.Windows.Controls.Grid PRC_LOGOOVERLAY7_Copy1;
        internal System.Windows.Controls.TabItem TAB_ANALYSIS;
        internal System.Windows.Controls.Grid PRCPlotGrid;
        internal OxyPlot.Wpf.PlotView PRCPlot;
        internal System.Windows.Controls.Label PrcAxisA1Label;
        internal System.Windows.Controls.Label PrcAxisA2Label;
        internal System.Windows.Controls.Label PrcAxisA3Label;
        internal System.Windows.Controls.Label PrcAxisA4Label;
        internal System.Windows.Controls.Label PrcAxisA5Label;
        internal System.Windows.Controls.Label PrcAxisA6Label;
        internal System.Windows.Controls.Label PrcExternalAxisE1Label;
        internal System.Windows.Controls.Label PrcExternalAxisE2Label;
        internal System.Windows.Controls.Label PrcExternalAxisE3Label;
        internal System.Windows.Controls.Label PrcExternalAxisE4Label;
        internal System.Windows.Controls.Label prcgui_vel;
        internal System.Windows.Controls.Label prcgui_type;
        internal System.Windows.Shapes.Rectangle alarmbar;
        internal System.Windows.Controls.Label taglabel;
        internal System.Windows.Controls.Label prcgui_turn;
        internal System.Windows.Controls.Grid PRC_LOGOOVERLAY4;
        internal System.Windows.Controls.CheckBox toggleZoom;
        internal System.Windows.Controls.CheckBox toggleOverlay;
        internal System.Windows.Controls.CheckBox toggleRelative;
        internal System.Windows.Controls.CheckBox toggleHighlightError;
        internal System.Windows.Controls.Grid extraSim;
        internal System.Windows.Controls.TextBox singularityFactor;
        internal System.Windows.Controls.Grid autoplay;
        internal System.Windows.Controls.Slider autosimspeed;
        internal System.Windows.Controls.CheckBox autosimloop;
        internal System.Windows.Controls.Slider autosimOV;
        internal System.Windows.Controls.Primitives.ToggleButton playbutton;
        internal System.Windows.Controls.Label fpslabel;
        internal System.Windows.Controls.Label ovlabel;
        internal System.Windows.Controls.Grid hlp_simanalysis;
        internal System.Windows.Controls.Grid DragOverlay;
        internal System.Windows.Controls.Button help_sim;

        /// <summary>
        /// KUKAprc_GUI Constructor
        /// </summary>
        public KUKAprc_GUI() {
            // The model is created, set as DataContext and subscribed before InitializeComponent.
            // This way the elements loaded by InitializeComponent find the model already in place,
            // and simulation-position events raised from then on reach this window.
            viewModel = new MainWindowModel();
            DataContext = viewModel;
            viewModel.SimPosUpdated += PRC_PlotSimPosUpdated;
            InitializeComponent();
            Version appVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            string verstr = string.Format("{0}.{1}.{2}", appVersion.Major, appVersion.Minor, appVersion.Build);
            // Build is read as whole days after 1 January 2000 and Revision as two-second steps
            // since midnight. For example, Build 7000 and Revision 21600 give 7000 days after that
            // start plus 43200 seconds, which is noon. The multiplications stay in long because
            // the TicksPerDay and TicksPerSecond constants are long.
            DateTime buildDate = new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * appVersion.Build + // days since 1 January 2000
                                       TimeSpan.TicksPerSecond * 2 * appVersion.Revision));
            // The licence date must be three dot-separated numbers in day, month, year order, like
            // "dd.MM.yyyy". Fewer than three parts throws IndexOutOfRangeException, a non-numeric
            // part throws FormatException, and an impossible day or month throws
            // ArgumentOutOfRangeException. Any of these aborts the constructor.
            string[] licensearr = LorvaLin.PRC_Static.PRC_LicenseCheck.licensedate.Split('.');
            DateTime licensedate = new DateTime(Convert.ToInt32(licensearr[2]), Convert.ToInt32(licensearr[1]), Convert.ToInt32(licensearr[0]));
            // TimeSpan.Days truncates toward zero, so 29.9 days left counts as 29. An already
            // passed date gives zero or a negative number, which also meets the test below.
            TimeSpan timetoEXP = licensedate.Subtract(DateTime.Now);
            // This warning is set before the licence-status block further down. When the licence
            // check fails, that block overwrites all four labels, so its text and colour win over
            // this one.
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
            // This block runs after InitializeComponent so that every named control already
            // exists. It also runs before the code-panel switch below, so the format radio buttons
            // it changes are already in their final state when the panels are chosen.
            if (LorvaLin.PRC_Static.PRC_LicenseCheck.CheckLicense != LorvaLin.PRC_Classes.PRC_LicenseStatus.Success) {
                string licensestatus = "COMMUNITY VERSION | LIMITATIONS APPLY";
                System.Windows.Media.Brush licensebrush = System.Windows.Media.Brushes.Orange;
                // username must be non-null here, because Equals is called on it as an instance.
                // Only the exact text "Community License" keeps the orange community message; any
                // other name is shown as expired in red.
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
                // Some options are unchecked as well as disabled. A control that is only disabled
                // keeps whatever checked state it was loaded with, while these are forced off so
                // the locked feature cannot stay in effect.
                krlsavespace.IsChecked = false;
                splitkrl.IsEnabled = false;
                splitlines.IsEnabled = false;
                hardcode.IsEnabled = false;
                writefold.IsEnabled = false;
                // Disabling code_camrob and code_sunrise leaves their IsChecked untouched. If
                // either was already checked, the panel switch below still shows its panel.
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
                // code_cnc is unchecked before the panel switch runs, so without a valid licence
                // the KUKACNC panel is never made visible here.
                code_cnc.IsChecked = false;
                code_cnc.IsEnabled = false;
            }
            // These four tests run in order, and each one that matches overwrites the visibility
            // set by an earlier one. If more than one radio button reads as checked, the last
            // matching line decides. Only the code_cnc line touches KUKACNC; the other three leave
            // its visibility as it was.
            if (code_krl.IsChecked == true) { KRL.Visibility = Visibility.Visible;SUNRISE.Visibility = Visibility.Hidden;CAMROB.Visibility = Visibility.Hidden; }
            if (code_sunrise.IsChecked == true) { KRL.Visibility = Visibility.Hidden;SUNRISE.Visibility = Visibility.Visible;CAMROB.Visibility = Visibility.Hidden; }
            if (code_camrob.IsChecked == true) { KRL.Visibility = Visibility.Hidden;SUNRISE.Visibility = Visibility.Hidden;CAMROB.Visibility = Visibility.Visible; }
            if (code_cnc.IsChecked == true) { KRL.Visibility = Visibility.Hidden;SUNRISE.Visibility = Visibility.Hidden;CAMROB.Visibility = Visibility.Hidden;KUKACNC.Visibility = Visibility.Visible; }
        }
        /// <summary>
        /// A null argument is ignored. Otherwise the position is stored in simoutval and passed on
        /// as a new PRC_UpdatedEventArgs, so the event arguments are not shared between the two
        /// events.
        /// </summary>
        void PRC_PlotSimPosUpdated(object sender, LorvaLin.PRC_Classes.PRC_SimPosUpdatedEventArgs e) {
            if (e != null) {
                LorvaLin.PRC_Classes.PRC_UpdatedEventArgs prc_updatedeventargs = new LorvaLin.PRC_Classes.PRC_UpdatedEventArgs();
                prc_updatedeventargs.simpos = e.simpos;
                simoutval = e.simpos;
                OnPRC_Updated(prc_updatedeventargs);
            }
        }
        /// <summary>
        /// Settings and the folder path are applied on every call, even while the window is hidden
        /// or the list is empty. Only loading the data, redrawing the plot and updating the HUD
        /// depend on the visibility and count test.
        /// </summary>
        public void ComponentUpdated(System.Collections.Generic.List<LorvaLin.PRC_Classes.PRC_GUIData> PRC_GUIData,LorvaLin.PRC_Classes.PRC_GUISettings PRC_GUISettings,LorvaLin.PRC_Classes.PRC_RobotData PRC_Robot) {
            ApplySettingstoGUI(PRC_GUISettings);
            setFolderPath();
            // The visibility test comes first and && stops evaluating once it is false. Because of
            // this, a null list is only tolerated while the window is hidden; when visible, a null
            // list throws on Count.
            if (this.IsVisible == true && PRC_GUIData.Count > 0) {
                // InvalidatePlot() with no argument makes OxyPlot re-read the series data, which
                // is what a full reload needs after LoadData.
                toolpatheval = viewModel.LoadData(PRC_GUIData,PRC_GUISettings,PRC_Robot);
                PRCPlot.InvalidatePlot();
                // The entry to display is chosen by the todisplay index stored on the first list
                // element. With todisplay 5, index 5 is used without smoothing and index 4 with
                // smoothing. So todisplay must be below Count when smoothing is off, and at least
                // 1 when it is on, or the indexer throws ArgumentOutOfRangeException.
                if (PRC_GUISettings.smoothsim == false) {
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay],toolpatheval);
                } else {
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay-1],toolpatheval);
                }
            }
        }
        /// <summary>
        /// This is the light path for moving the simulation slider. It leaves the settings and
        /// folder path alone and keeps toolpatheval from the last full ComponentUpdated call.
        /// </summary>
        public void SoftComponentUpdated(System.Collections.Generic.List<LorvaLin.PRC_Classes.PRC_GUIData> PRC_GUIData,LorvaLin.PRC_Classes.PRC_GUISettings PRC_GUISettings) {
            if (this.IsVisible == true && PRC_GUIData.Count > 0) {
                viewModel.UpdateSimSlider(PRC_GUIData);
                // InvalidatePlot(false) only redraws the plot and does not re-read the series
                // data, so it relies on the data already set by the last full load.
                PRCPlot.InvalidatePlot(false);
                // The index rules are the same as in ComponentUpdated. todisplay is read from the
                // first element, and one is subtracted when smoothsim is true, so todisplay must
                // be in range for the current list length.
                if (PRC_GUISettings.smoothsim == false) {
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay], toolpatheval);
                } else {
                    PRC_RefreshHUD(PRC_GUIData[PRC_GUIData[0].todisplay - 1], toolpatheval);
                }
            }
        }
    }
}
