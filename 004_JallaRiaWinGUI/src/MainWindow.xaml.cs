using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Media.Media3D;
using JallaRia.Win.Settings;
using JallaRia.Infrastructure.Settings;
using JallaRia.Win.Utilities.ProgressDialog;
using System.Security.Policy;
using JallaRia.Infrastructure.Messages;
using LorvaLin;
using JallaRia.Enums;
using LorvaLin.Abstractions;
using JallaRia.Core.RoboticCellGenerator;
using JallaRia.Core.Helpers;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OxyPlot.Wpf;

namespace JallaRia.Win.GUI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class KUKAprc_GUI : Window
    {
        /// <summary>
        /// Refers to this same window, not to a second one. It is assigned only in
        /// AttachEventHandlers and stays null until that runs.
        /// </summary>
        internal KUKAprc_GUI MainWindow;
        internal Grid MAIN;
        internal Grid PRC_TopBar;
        internal Canvas illustrator_import_main;
        internal Rectangle prc_dragrec;
        internal Button BTN_SETTINGS;
        internal Button BTN_ADVANCED;
        internal Button BTN_ANALYSIS;
        internal Button BTN_EXIT;
        internal Button BTN_APPLY;
        internal Grid PRC_MAIN;
        internal Button ADV_GEN;
        internal Button ADV_SIM;
        internal Button ADV_EXT;
        internal Button ADV_CODE;
        internal TabControl PRC_TABS;
        internal TabItem TAB_SETTINGS;
        internal Grid PRC_LOGOOVERLAY5;
        internal Label status_prc_1;
        internal Grid OUTPUT;
        internal TextBox projectname;
        internal Rectangle output_bar;
        internal Button browse_btn;
        internal Button hlp_output;
        internal Label folderpath;
        internal Grid hlp_out;
        internal Grid SPEED;
        internal TextBox ptpspeed;
        internal Rectangle speed_bar;
        internal TextBox linspeed;
        internal Button hlp_speed;
        internal Grid hlp_vel;
        internal Grid SIMULATION;
        internal Rectangle sim_bar;
        internal CheckBox smoothsim;
        internal CheckBox collcheck;
        internal Button hlp_sim;
        internal CheckBox justsim;
        internal Slider speedval;
        internal Label speevallable;
        internal Grid hlp_simulation;
        internal Grid INPUT;
        internal Rectangle input_bar;
        internal Button hlp_input;
        internal Label input_cmds;
        internal Label input_tool;
        internal Label input_expdate;
        internal Label input_prcversion;
        internal Label input_licto;
        internal Grid hlp_in;
        internal Grid BASE;
        internal Rectangle base_bar;
        internal Button hlp_base;
        internal TextBox base_xval;
        internal Label label20;
        internal TextBox base_yval;
        internal Label label21;
        internal TextBox base_zval;
        internal Label label22;
        internal TextBox base_aval;
        internal Label label23;
        internal TextBox base_bval;
        internal Label label24;
        internal TextBox base_cval;
        internal Label label25;
        internal ComboBox basenrint;
        internal Label label36;
        internal Image baseimg1;
        internal Button loadbase;
        internal Grid hlp_baseval;
        internal TabItem TAB_ADV_GEN;
        internal Grid PRC_ADVANCED_Menu;
        internal Button ADV_GEN1;
        internal Button ADV_EXT1;
        internal Button ADV_CODE1;
        internal Button ADV_LICENSE1;
        internal Grid PRC_LOGOOVERLAY7;
        internal Label status_prc_2;
        internal Grid SIMULATION1;
        internal Rectangle output_bar1;
        internal Button hlp_sim2;
        internal CheckBox showendeff;
        internal CheckBox renderallrobot;
        internal CheckBox interpolatelin;
        internal TextBox interpolatelinres;
        internal CheckBox outputanalysis;
        internal CheckBox showtoolpath;
        internal CheckBox uselowresrob;
        internal CheckBox useZtoolaxis;
        internal Grid hlp_simset;
        internal Grid ACCELERATION;
        internal Rectangle speed_bar1;
        internal TextBox cpacc;
        internal Button hlp_accbtn;
        internal TextBox ptpacc;
        internal Grid hlp_acc;
        internal Grid INTERPOLATION;
        internal Rectangle input_bar1;
        internal Button hlp_int;
        internal TextBox cptp;
        internal TextBox cdis;
        internal TextBox cvel;
        internal TextBox cori;
        internal TextBox advance;
        internal Grid hlp_inter;
        internal Grid STARTEND;
        internal Rectangle base_bar1;
        internal Button hlp_startend;
        internal Label label1;
        internal Label label2;
        internal Label label3;
        internal Label label4;
        internal Label label5;
        internal Label label6;
        internal TextBox endax_a01;
        internal TextBox endax_a02;
        internal TextBox endax_a03;
        internal TextBox endax_a04;
        internal TextBox endax_a05;
        internal TextBox endax_a06;
        internal TextBox endax_e01;
        internal TextBox endax_e02;
        internal TextBox endax_e03;
        internal TextBox endax_e04;
        internal Label label6_Copy;
        internal Label label6_Copy1;
        internal CheckBox haltatend;
        internal Label label6_Copy2;
        internal TextBox startax_a01;
        internal TextBox startax_a02;
        internal TextBox startax_a03;
        internal TextBox startax_a04;
        internal TextBox startax_a05;
        internal TextBox startax_a06;
        internal TextBox startax_e01;
        internal TextBox startax_e02;
        internal TextBox startax_e03;
        internal TextBox startax_e04;
        internal Label label6_Copy3;
        internal ComboBox initstatus;
        internal Button copyaxis;
        internal Button getactpos_start;
        internal Button getactpos_end;
        internal Grid hlp_startendtxt;
        internal TabItem TAB_ADV_EXT;
        internal Grid PRC_ADVANCED_Menu2;
        internal Button ADV_GEN3;
        internal Button ADV_EXT3;
        internal Button ADV_CODE3;
        internal Button ADV_LICENSE3;
        internal Grid PRC_LOGOOVERLAY7_Copy2;
        internal Label status_prc_3;
        internal Grid LINEAR;
        internal Rectangle output_bar2;
        internal Button hlp_linax;
        internal RadioButton lin_fixed;
        internal RadioButton lin_dynamic;
        internal TextBox lin_fixed_val;
        internal RadioButton lin_asprev;
        internal TextBox lin_dynamic_min;
        internal TextBox lin_dynamic_ideal;
        internal TextBox lin_dynamic_max;
        internal Grid hlp_linaxtxt;
        internal Grid ROTARY;
        internal Rectangle output_bar3;
        internal Button hlp_rotax;
        internal RadioButton rot_fixed;
        internal RadioButton rot_dynamic;
        internal TextBox rot_fixed_val;
        internal TextBox rot_dynamic_x;
        internal TextBox rot_dynamic_y;
        internal TextBox rot_dynamic_z;
        internal RadioButton rot_asprev;
        internal Grid hlp_rotaxtxt;
        internal Grid RoboTeam;
        internal Rectangle output_bar4;
        internal Button hlp_roboteam;
        internal TextBox rt_thisrob;
        internal TextBox rt_otherrob;
        internal CheckBox rt_active;
        internal TextBox rt_varin;
        internal TextBox rt_varout;
        internal Grid hlp_roboteam_txt;
        internal TabItem TAB_ADV_CODE;
        internal Grid PRC_ADVANCED_Menu3;
        internal Button ADV_GEN4;
        internal Button ADV_EXT4;
        internal Button ADV_CODE4;
        internal Button ADV_LICENSE4;
        internal Grid PRC_LOGOOVERLAY7_Copy;
        internal Label status_prc_4;
        internal Grid SAVE_OPTIONS;
        internal CheckBox writetag;
        internal CheckBox krlusespl;
        internal CheckBox krlsavespace;
        internal CheckBox masscustom;
        internal CheckBox krloutput;
        internal Rectangle base_bar2_Copy;
        internal Button hlp_save;
        internal CheckBox krl_resetio;
        internal RadioButton code_krl;
        internal RadioButton code_sunrise;
        internal RadioButton code_camrob;
        internal RadioButton code_cnc;
        internal Grid hlp_savetxt;
        internal Grid SUNRISE;
        internal Rectangle base_bar3;
        internal Button hlp_code1;
        internal Grid hlp_codetxt1;
        internal CheckBox xmlplns;
        internal Button downloadsrlib;
        internal TextBox srrobname;
        internal Grid CAMROB;
        internal Rectangle base_bar4;
        internal Button hlp_code2;
        internal TextBox camrob_pattern;
        internal Button reset_camrobpattern;
        internal CheckBox overridecustompatterncamrob;
        internal Grid hlp_codetxt2;
        internal Grid KUKACNC;
        internal Rectangle base_bar5;
        internal Button hlp_code3;
        internal TextBox cnc_pattern;
        internal Button reset_cncpattern;
        internal Grid hlp_codetxt3;
        internal TextBox cncextax1;
        internal TextBox cncextax2;
        internal TextBox cncextax3;
        internal TextBox cncextax4;
        internal Grid KRL;
        internal Rectangle base_bar2;
        internal Button hlp_code;
        internal TextBox krl_pattern;
        internal CheckBox krccompat;
        internal CheckBox splitkrl;
        internal TextBox splitlines;
        internal Button reset_krlpattern;
        internal CheckBox overridecustompatternkrl;
        internal CheckBox writefold;
        internal CheckBox hardcode;
        internal Grid hlp_codetxt;
        internal TabItem TAB_ADV_LICENSE;
        internal Grid PRC_ADVANCED_Menu4;
        internal Button ADV_GEN5;
        internal Button ADV_EXT5;
        internal Button ADV_CODE5;
        internal Button ADV_LICENSE5;
        internal Grid LICENSE;
        internal TextBlock textBlock2_Copy;
        internal TextBlock textBlock2_Copy1;
        internal TextBlock textBlock2_Copy2;
        internal TextBlock textBlock2_Copy3;
        internal Button loadlicense;
        internal TextBox licemail;
        internal TextBlock textBlock2_Copy4;
        internal Button requestlicense;
        internal Grid PRC_LOGOOVERLAY7_Copy1;
        internal TabItem TAB_ANALYSIS;
        internal Grid PRCPlotGrid;
        internal PlotView PRCPlot;
        internal Label PrcAxisA1Label;
        internal Label PrcAxisA2Label;
        internal Label PrcAxisA3Label;
        internal Label PrcAxisA4Label;
        internal Label PrcAxisA5Label;
        internal Label PrcAxisA6Label;
        internal Label PrcExternalAxisE1Label;
        internal Label PrcExternalAxisE2Label;
        internal Label PrcExternalAxisE3Label;
        internal Label PrcExternalAxisE4Label;
        internal Label prcgui_vel;
        internal Label prcgui_type;
        internal Rectangle alarmbar;
        internal Label taglabel;
        internal Label prcgui_turn;
        internal Grid PRC_LOGOOVERLAY4;
        internal CheckBox toggleZoom;
        internal CheckBox toggleOverlay;
        internal CheckBox toggleRelative;
        internal CheckBox toggleHighlightError;
        internal Grid extraSim;
        internal TextBox singularityFactor;
        internal Grid autoplay;
        internal Slider autosimspeed;
        internal CheckBox autosimloop;
        internal Slider autosimOV;
        internal ToggleButton playbutton;
        internal Label fpslabel;
        internal Label ovlabel;
        internal Grid hlp_simanalysis;
        internal Grid DragOverlay;
        internal Button help_sim;

        /// <summary>
        /// Subscribes every control event to its handler. It uses +=, so it must run once per
        /// window: a second call adds each handler again, and every click, check or mouse event
        /// then runs it twice. Every field it touches must already hold its control, or the first
        /// null one throws NullReferenceException at its line and the lines after it are never
        /// reached.
        /// </summary>
        private void AttachEventHandlers()
        {
            MainWindow = this;

            prc_dragrec.MouseLeftButtonDown += prc_dragrec_MouseLeftButtonDown;
            BTN_SETTINGS.Click += BTN_SETTINGS_Click;
            BTN_ADVANCED.Click += BTN_ADVANCED_Click;
            BTN_ANALYSIS.Click += BTN_ANALYSIS_Click;
            BTN_EXIT.Click += BTN_EXIT_Click;
            BTN_APPLY.Click += BTN_APPLY_Click;

            // TextChanged fires on every keystroke and on every Text assignment from code, not
            // only after editing ends.
            projectname.TextChanged += projectname_TextChanged;
            browse_btn.Click += browse_btn_Click;
            // Each help button is subscribed to an Enter and Leave pair. If only one of a pair is
            // subscribed, the other mouse transition has no handler.
            hlp_output.MouseEnter += hlp_output_MouseEnter;
            hlp_output.MouseLeave += hlp_output_MouseLeave;
            hlp_speed.MouseEnter += hlp_speed_MouseEnter;
            hlp_speed.MouseLeave += hlp_speed_MouseLeave;
            hlp_sim.MouseEnter += hlp_sim_MouseEnter;
            hlp_sim.MouseLeave += hlp_sim_MouseLeave;
            // Runs on every value change of the slider, including changes made from code.
            speedval.ValueChanged += speedval_ValueChanged;
            hlp_input.MouseEnter += hlp_input_MouseEnter;
            hlp_input.MouseLeave += hlp_input_MouseLeave;
            hlp_base.MouseEnter += hlp_base_MouseEnter;
            hlp_base.MouseLeave += hlp_base_MouseLeave;
            basenrint.SelectionChanged += basenrint_SelectionChanged;
            loadbase.Click += loadbase_Click;

            // One handler per menu entry serves the copies of the side menu on each advanced tab
            // (suffixes 1, 3, 4 and 5). Changing a handler changes the behaviour of every copy.
            ADV_GEN1.Click += ADV_GEN_Click;
            ADV_EXT1.Click += ADV_EXT_Click;
            ADV_CODE1.Click += ADV_CODE_Click;
            ADV_LICENSE1.Click += ADV_LIC_Click;

            hlp_sim2.MouseEnter += hlp_sim2_MouseEnter;
            // Unlike the other help buttons, hlp_sim2 also handles MouseDown. A WPF Button marks
            // left-button presses as handled, so this handler mostly sees presses of the other
            // mouse buttons.
            hlp_sim2.MouseDown += hlp_sim2_MouseDown;
            hlp_sim2.MouseLeave += hlp_sim2_MouseLeave;
            hlp_accbtn.MouseEnter += hlp_accbtn_MouseEnter;
            hlp_accbtn.MouseLeave += hlp_accbtn_MouseLeave;
            hlp_int.MouseEnter += hlp_int_MouseEnter;
            hlp_int.MouseLeave += hlp_int_MouseLeave;
            hlp_startend.MouseEnter += hlp_startend_MouseEnter;
            hlp_startend.MouseLeave += hlp_startend_MouseLeave;
            // Checked and Unchecked go to differently named handlers. Renaming or removing one
            // does not affect the other.
            haltatend.Checked += CheckBox_Checked;
            haltatend.Unchecked += haltatend_Unchecked;
            copyaxis.Click += copyaxis_Click;
            getactpos_start.Click += getactpos_start_Click;
            getactpos_end.Click += getactpos_end_Click;

            ADV_GEN3.Click += ADV_GEN_Click;
            ADV_CODE3.Click += ADV_CODE_Click;
            ADV_LICENSE3.Click += ADV_LIC_Click;

            hlp_linax.MouseEnter += hlp_linax_MouseEnter;
            hlp_linax.MouseLeave += hlp_linax_MouseLeave;
            hlp_rotax.MouseEnter += hlp_rotax_MouseEnter;
            hlp_rotax.MouseLeave += hlp_rotax_MouseLeave;
            hlp_roboteam.MouseEnter += hlp_roboteam_MouseEnter;
            hlp_roboteam.MouseLeave += hlp_roboteam_MouseLeave;

            ADV_GEN4.Click += ADV_GEN_Click;
            ADV_EXT4.Click += ADV_EXT_Click;
            ADV_LICENSE4.Click += ADV_LIC_Click;

            krloutput.Checked += Krloutput_Checked;
            hlp_save.MouseEnter += hlp_save_MouseEnter;
            hlp_save.MouseLeave += hlp_save_MouseLeave;
            // Each format option handles only Checked. A format's handler runs when that option
            // becomes selected, and nothing runs for the option being deselected.
            code_krl.Checked += code_krl_Checked;
            code_sunrise.Checked += code_sunrise_Checked;
            code_camrob.Checked += code_camrob_Checked;
            code_cnc.Checked += code_cnc_Checked;
            // All four code help buttons share one MouseEnter and MouseLeave pair.
            hlp_code1.MouseEnter += hlp_code_MouseEnter;
            hlp_code1.MouseLeave += hlp_code_MouseLeave;
            downloadsrlib.Click += downloadsrlib_Click;
            hlp_code2.MouseEnter += hlp_code_MouseEnter;
            hlp_code2.MouseLeave += hlp_code_MouseLeave;
            reset_camrobpattern.Click += reset_camrobpattern_Click;
            // The CAMROB override checkbox reuses the KRL override handlers. Those handlers
            // therefore run for both checkboxes, and anything they do has to suit either sender.
            overridecustompatterncamrob.Unchecked += overridecustompatternkrl_Unchecked;
            overridecustompatterncamrob.Checked += overridecustompatternkrl_Checked;
            hlp_code3.MouseEnter += hlp_code_MouseEnter;
            hlp_code3.MouseLeave += hlp_code_MouseLeave;
            reset_cncpattern.Click += reset_cncpattern_Click;
            hlp_code.MouseEnter += hlp_code_MouseEnter;
            hlp_code.MouseLeave += hlp_code_MouseLeave;
            reset_krlpattern.Click += reset_krlpattern_Click;
            overridecustompatternkrl.Checked += overridecustompatternkrl_Checked;
            overridecustompatternkrl.Unchecked += overridecustompatternkrl_Unchecked;

            ADV_GEN5.Click += ADV_GEN_Click;
            ADV_EXT5.Click += ADV_EXT_Click;
            ADV_CODE5.Click += ADV_CODE_Click;
            ADV_LICENSE5.Click += ADV_LIC_Click;

            loadlicense.Click += loadlicense_Click;
            requestlicense.Click += requestlicense_Click;

            toggleZoom.Unchecked += toggleZoom_Unchecked;
            toggleZoom.Checked += toggleZoom_Checked;
            toggleOverlay.Checked += toggleOverlay_Checked;
            toggleOverlay.Unchecked += toggleOverlay_Unchecked;
            // ValueChanged fires at each step while a slider is dragged, so these handlers can run
            // many times per gesture. It is not raised for the value a slider already holds at
            // subscription time.
            autosimspeed.ValueChanged += autosimspeed_ValueChanged;
            autosimOV.ValueChanged += autosimOV_ValueChanged;
            // Setting IsChecked from code raises Checked and Unchecked just as a click does, so
            // these handlers also run on programmatic changes.
            playbutton.Checked += playbutton_Checked;
            playbutton.Unchecked += playbutton_Unchecked;
            DragOverlay.MouseLeftButtonDown += DragOverlay_MouseLeftButtonDown;
            help_sim.MouseLeave += help_sim_MouseLeave;
            help_sim.MouseEnter += help_sim_MouseEnter;
        }

        /// <summary>
        /// Routes a button's Click to the shared Button_Click. Each call adds one more
        /// subscription, so calling it twice for the same button runs Button_Click twice per click.
        /// A null button throws NullReferenceException.
        /// </summary>
        private void AttachSaveOptionsButtonHandler(Button button)
        {
            button.Click += Button_Click;
        }
    }
}
