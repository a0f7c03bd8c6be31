/*
 * Wires the window's controls to their event handlers. AttachEventHandlers first records this
 * window in MainWindow, then subscribes the drag area, top-level buttons, help icons, settings
 * inputs, numbered page buttons, code-format options, license buttons and simulation controls.
 * AttachSaveOptionsButtonHandler hooks one extra button to Button_Click. Subscriptions use +=, so
 * each call adds handlers again, and running either method twice on the same controls makes every
 * handler fire twice per event. Many controls share one handler, so a change to a shared handler
 * affects several controls at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Microsoft.Win32;
using System.Windows.Media.Media3D;
using System.Security.Policy;
using LorvaLin;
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
        /// Dereferences every named control directly, so it has to run after the XAML controls
        /// exist; a control that is still null here throws NullReferenceException.
        /// </summary>
        private void AttachEventHandlers()
        {
            // Assigned before any subscription, so MainWindow already refers to this window by the
            // time any handler below can be raised.
            MainWindow = this;

            // Left-button presses on this rectangle go to prc_dragrec_MouseLeftButtonDown; each
            // following block subscribes one group of controls.
            prc_dragrec.MouseLeftButtonDown += prc_dragrec_MouseLeftButtonDown;
            BTN_SETTINGS.Click += BTN_SETTINGS_Click;
            BTN_ADVANCED.Click += BTN_ADVANCED_Click;
            BTN_ANALYSIS.Click += BTN_ANALYSIS_Click;
            BTN_EXIT.Click += BTN_EXIT_Click;
            BTN_APPLY.Click += BTN_APPLY_Click;

            // Help icons are hooked in MouseEnter/MouseLeave pairs, so keep both halves of a pair
            // together when adding or removing one.
            projectname.TextChanged += projectname_TextChanged;
            browse_btn.Click += browse_btn_Click;
            hlp_output.MouseEnter += hlp_output_MouseEnter;
            hlp_output.MouseLeave += hlp_output_MouseLeave;
            hlp_speed.MouseEnter += hlp_speed_MouseEnter;
            hlp_speed.MouseLeave += hlp_speed_MouseLeave;
            hlp_sim.MouseEnter += hlp_sim_MouseEnter;
            hlp_sim.MouseLeave += hlp_sim_MouseLeave;
            speedval.ValueChanged += speedval_ValueChanged;
            hlp_input.MouseEnter += hlp_input_MouseEnter;
            hlp_input.MouseLeave += hlp_input_MouseLeave;
            hlp_base.MouseEnter += hlp_base_MouseEnter;
            hlp_base.MouseLeave += hlp_base_MouseLeave;
            basenrint.SelectionChanged += basenrint_SelectionChanged;
            loadbase.Click += loadbase_Click;

            // The numbered ADV_ buttons in different groups route to the same four handlers; for
            // example ADV_GEN1, ADV_GEN3, ADV_GEN4 and ADV_GEN5 all call ADV_GEN_Click. Group 3
            // has no EXT button and group 4 has no CODE button.
            ADV_GEN1.Click += ADV_GEN_Click;
            ADV_EXT1.Click += ADV_EXT_Click;
            ADV_CODE1.Click += ADV_CODE_Click;
            ADV_LICENSE1.Click += ADV_LIC_Click;

            hlp_sim2.MouseEnter += hlp_sim2_MouseEnter;
            // hlp_sim2 is the only help icon here that also handles MouseDown, on top of its
            // enter/leave pair.
            hlp_sim2.MouseDown += hlp_sim2_MouseDown;
            hlp_sim2.MouseLeave += hlp_sim2_MouseLeave;
            hlp_accbtn.MouseEnter += hlp_accbtn_MouseEnter;
            hlp_accbtn.MouseLeave += hlp_accbtn_MouseLeave;
            hlp_int.MouseEnter += hlp_int_MouseEnter;
            hlp_int.MouseLeave += hlp_int_MouseLeave;
            hlp_startend.MouseEnter += hlp_startend_MouseEnter;
            hlp_startend.MouseLeave += hlp_startend_MouseLeave;
            // Checked and Unchecked go to differently named handlers, CheckBox_Checked and
            // haltatend_Unchecked, and both are needed to react to either state change.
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
            code_krl.Checked += code_krl_Checked;
            code_sunrise.Checked += code_sunrise_Checked;
            code_camrob.Checked += code_camrob_Checked;
            code_cnc.Checked += code_cnc_Checked;
            // hlp_code, hlp_code1, hlp_code2 and hlp_code3 all share hlp_code_MouseEnter and
            // hlp_code_MouseLeave.
            hlp_code1.MouseEnter += hlp_code_MouseEnter;
            hlp_code1.MouseLeave += hlp_code_MouseLeave;
            downloadsrlib.Click += downloadsrlib_Click;
            hlp_code2.MouseEnter += hlp_code_MouseEnter;
            hlp_code2.MouseLeave += hlp_code_MouseLeave;
            reset_camrobpattern.Click += reset_camrobpattern_Click;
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

            // Toggle buttons subscribe Checked and Unchecked separately because each state change
            // raises only one of the two events. The sliders below report changes through
            // ValueChanged.
            toggleZoom.Unchecked += toggleZoom_Unchecked;
            toggleZoom.Checked += toggleZoom_Checked;
            toggleOverlay.Checked += toggleOverlay_Checked;
            toggleOverlay.Unchecked += toggleOverlay_Unchecked;
            autosimspeed.ValueChanged += autosimspeed_ValueChanged;
            autosimOV.ValueChanged += autosimOV_ValueChanged;
            playbutton.Checked += playbutton_Checked;
            playbutton.Unchecked += playbutton_Unchecked;
            DragOverlay.MouseLeftButtonDown += DragOverlay_MouseLeftButtonDown;
            help_sim.MouseLeave += help_sim_MouseLeave;
            help_sim.MouseEnter += help_sim_MouseEnter;
        }

        /// <summary>
        /// Adds Button_Click to the given button's Click event. Each call adds one more
        /// subscription, so passing the same button twice makes Button_Click run twice per click,
        /// and a null button throws NullReferenceException.
        /// </summary>
        private void AttachSaveOptionsButtonHandler(Button button)
        {
            button.Click += Button_Click;
        }
    }
}
