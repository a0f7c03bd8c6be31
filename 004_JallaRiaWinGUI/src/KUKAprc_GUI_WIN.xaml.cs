/*
 * This partial window class loads a settings object into its controls and handles a few small
 * editing actions. ApplySettingstoGUI copies the settings in one direction only: it writes each
 * setting into a control, or into the fields configdat and outputdir, and reads nothing back.
 * Other handlers restore the KRL and CNC template boxes to built-in text and let the user pick an
 * output folder through a dialog. Pairs of hover handlers show and hide help panels. The
 * project-name box is coloured by a set of naming rules, and the code_* Checked handlers make one
 * of four output-format panels visible and hide the other three.
 */
using LorvaLin;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Policy;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using static System.Collections.Specialized.BitVector32;

#pragma warning disable CS8625

namespace JallaRia.Win.GUI
{
    /// <summary>
    /// Interaction logic for KUKAprc_GUI_WIN.xaml
    /// </summary>
    public partial class KUKAprc_GUI : Window
    {
        /// <summary>
        /// Each setting lands in one control by name, so the order of assignments does not matter
        /// except for the format toggles below. Text boxes receive numbers through ToString with
        /// the current culture, so decimal separators follow the machine's settings.
        /// </summary>
        private void ApplySettingstoGUI(PRC_GUISettings PRC_GUIdata)
        {
            // The status string is mapped to a combo box index by a fixed table that does not
            // follow the string's binary order: "000" selects 5 and "010" selects 1. Any string
            // not in the table, null included, leaves the current selection as it was.
            switch (PRC_GUIdata.initialstatus)
            {
                case "000":
                    initstatus.SelectedIndex = 5;
                    break;
                case "001":
                    initstatus.SelectedIndex = 7;
                    break;
                case "010":
                    initstatus.SelectedIndex = 1;
                    break;
                case "011":
                    initstatus.SelectedIndex = 3;
                    break;
                case "100":
                    initstatus.SelectedIndex = 6;
                    break;
                case "101":
                    initstatus.SelectedIndex = 8;
                    break;
                case "110":
                    initstatus.SelectedIndex = 2;
                    break;
                case "111":
                    initstatus.SelectedIndex = 4;
                    break;
                case "ASAXIS":
                    initstatus.SelectedIndex = 0;
                    break;
            }

            // A value of -1 acts as "not set" and shows an empty box: an int_advance of -1 gives
            // "" and 3 gives "3". Only these four fields use this rule; the fields further down
            // always print their number.
            advance.Text = PRC_GUIdata.int_advance != -1 ? PRC_GUIdata.int_advance.ToString() : "";
            ptpacc.Text = PRC_GUIdata.acc_ptp != -1 ? PRC_GUIdata.acc_ptp.ToString() : "";
            cptp.Text = PRC_GUIdata.int_cptp != -1 ? PRC_GUIdata.int_cptp.ToString() : "";
            cvel.Text = PRC_GUIdata.int_cvel != -1 ? PRC_GUIdata.int_cvel.ToString() : "";
            hardcode.IsChecked = PRC_GUIdata.hardcode;
            writefold.IsChecked = PRC_GUIdata.writefold;
            cnc_pattern.Text = PRC_GUIdata.cncformatting;

            krloutput.IsChecked = PRC_GUIdata.streamkrl;
            lin_asprev.IsChecked = PRC_GUIdata.linax_asprev;
            lin_fixed.IsChecked = PRC_GUIdata.linax_fixed;
            xmlplns.IsChecked = PRC_GUIdata.workbenchframes;
            camrob_pattern.Text = PRC_GUIdata.camrobformatting;

            // Only the first true flag, tested in the order krl, sunrise, camrob, cnc, is applied.
            // If krlon and cncon are both true, only code_krl is checked. If none is true, no
            // format toggle is touched and the previous choice stays.
            if (PRC_GUIdata.krlon == true)
            {
                code_krl.IsChecked = true;
            }
            else if (PRC_GUIdata.sunriseon == true)
            {
                code_sunrise.IsChecked = true;
            }
            else if (PRC_GUIdata.camrobon == true)
            {
                code_camrob.IsChecked = true;
            }
            else if (PRC_GUIdata.cncon == true)
            {
                code_cnc.IsChecked = true;
            }

            // Boolean settings are assigned straight to IsChecked, so each box follows its setting
            // in both directions, unlike the format toggles above, which are only ever switched
            // on.
            krlusespl.IsChecked = PRC_GUIdata.krlusespl;
            krlsavespace.IsChecked = PRC_GUIdata.krlsavespace;
            writetag.IsChecked = PRC_GUIdata.writetag;
            krl_resetio.IsChecked = PRC_GUIdata.krlresetio;
            toggleRelative.IsChecked = PRC_GUIdata.relativegraph;
            masscustom.IsChecked = PRC_GUIdata.masscustom;
            interpolatelin.IsChecked = PRC_GUIdata.lininterpolation;
            interpolatelinres.Text = PRC_GUIdata.lininterpolationres.ToString();
            toggleHighlightError.IsChecked = PRC_GUIdata.highlighterror;

            rt_active.IsChecked = PRC_GUIdata.rt_active;
            rt_thisrob.Text = PRC_GUIdata.rt_thisrob.ToString();
            rt_otherrob.Text = PRC_GUIdata.rt_otherrob.ToString();
            rt_varin.Text = PRC_GUIdata.rt_fakeinvar;
            rt_varout.Text = PRC_GUIdata.rt_fakeoutvar;
            // configdat and outputdir are kept in fields rather than shown in a control.
            // browse_btn_Click later reads outputdir as the starting folder of the dialog.
            configdat = PRC_GUIdata.configdat;
            // One setting drives both override boxes, so they always start in the same state even
            // though each can be changed on its own afterwards.
            overridecustompatterncamrob.IsChecked = PRC_GUIdata.overridecustompattern;
            overridecustompatternkrl.IsChecked = PRC_GUIdata.overridecustompattern;

            lin_dynamic.IsChecked = PRC_GUIdata.linax_dynamic;
            lin_fixed_val.Text = PRC_GUIdata.linax_fixed_val.ToString();
            rot_asprev.IsChecked = PRC_GUIdata.rotax_asprev;
            rot_dynamic.IsChecked = PRC_GUIdata.rotax_dynamic;
            rot_fixed.IsChecked = PRC_GUIdata.rotax_fixed;
            rot_fixed_val.Text = PRC_GUIdata.rotax_fixed_val.ToString();
            rot_dynamic_x.Text = PRC_GUIdata.rotax_dynamic_x.ToString();
            rot_dynamic_y.Text = PRC_GUIdata.rotax_dynamic_y.ToString();
            rot_dynamic_z.Text = PRC_GUIdata.rotax_dynamic_z.ToString();

            projectname.Text = PRC_GUIdata.projectname;

            smoothsim.IsChecked = PRC_GUIdata.smoothsim;
            collcheck.IsChecked = PRC_GUIdata.checkallcolls;
            // The box shows the opposite of dosave: a dosave of false checks justsim.
            justsim.IsChecked = !PRC_GUIdata.dosave;
            krl_pattern.Text = PRC_GUIdata.krlformatting;

            outputdir = PRC_GUIdata.savedir;
            lin_dynamic_ideal.Text = PRC_GUIdata.linvalideal.ToString();
            lin_dynamic_max.Text = PRC_GUIdata.linvalmax.ToString();
            lin_dynamic_min.Text = PRC_GUIdata.linvalmin.ToString();
            renderallrobot.IsChecked = PRC_GUIdata.showallpos;
            showendeff.IsChecked = PRC_GUIdata.showendefficon;
            showtoolpath.IsChecked = PRC_GUIdata.showtoolpath;
            outputanalysis.IsChecked = PRC_GUIdata.outputanalysis;
            speedval.Value = PRC_GUIdata.speedslider;
            uselowresrob.IsChecked = PRC_GUIdata.uselowresrobot;
            krccompat.IsChecked = PRC_GUIdata.krlcompat;
            useZtoolaxis.IsChecked = PRC_GUIdata.useZtoolaxis;

            splitkrl.IsChecked = PRC_GUIdata.splitfile;

            splitlines.Text = PRC_GUIdata.splitlines.ToString();


            ptpspeed.Text = PRC_GUIdata.PTPstartspeed.ToString();
            linspeed.Text = PRC_GUIdata.LINstartspeed.ToString();
            // These three values go through AuxMethods.ConvertToWPFDisplay instead of a plain
            // ToString, unlike the speed fields just above them.
            cdis.Text = AuxMethods.ConvertToWPFDisplay(PRC_GUIdata.int_cdis);
            cori.Text = AuxMethods.ConvertToWPFDisplay(PRC_GUIdata.int_cori);
            cpacc.Text = AuxMethods.ConvertToWPFDisplay(PRC_GUIdata.acc_cp);
            endax_a06.Text = PRC_GUIdata.robot_endax.a06_val.ToString();
            endax_e01.Text = PRC_GUIdata.robot_endax.e01_val.ToString();
            endax_e02.Text = PRC_GUIdata.robot_endax.e02_val.ToString();
            endax_e03.Text = PRC_GUIdata.robot_endax.e03_val.ToString();
            endax_e04.Text = PRC_GUIdata.robot_endax.e04_val.ToString();

            startax_a01.Text = PRC_GUIdata.robot_startax.a01_val.ToString();
            startax_a02.Text = PRC_GUIdata.robot_startax.a02_val.ToString();
            startax_a03.Text = PRC_GUIdata.robot_startax.a03_val.ToString();
            startax_a04.Text = PRC_GUIdata.robot_startax.a04_val.ToString();
            startax_a05.Text = PRC_GUIdata.robot_startax.a05_val.ToString();
            startax_a06.Text = PRC_GUIdata.robot_startax.a06_val.ToString();
            startax_e01.Text = PRC_GUIdata.robot_startax.e01_val.ToString();
            startax_e02.Text = PRC_GUIdata.robot_startax.e02_val.ToString();
            startax_e03.Text = PRC_GUIdata.robot_startax.e03_val.ToString();
            startax_e04.Text = PRC_GUIdata.robot_startax.e04_val.ToString();
            endax_a01.Text = PRC_GUIdata.robot_endax.a01_val.ToString();
            endax_a02.Text = PRC_GUIdata.robot_endax.a02_val.ToString();
            endax_a03.Text = PRC_GUIdata.robot_endax.a03_val.ToString();
            endax_a04.Text = PRC_GUIdata.robot_endax.a04_val.ToString();
            endax_a05.Text = PRC_GUIdata.robot_endax.a05_val.ToString();

            haltatend.IsChecked = PRC_GUIdata.haltatend;

            base_cval.Text = PRC_GUIdata.base_cart.c_val.ToString();
            // The base number is shown as the combo box index_val, so the index must match the
            // order of the items defined for basenrint.
            basenrint.SelectedIndex = PRC_GUIdata.base_cart.index_val;
            base_xval.Text = PRC_GUIdata.base_cart.x_val.ToString();
            base_yval.Text = PRC_GUIdata.base_cart.y_val.ToString();
            base_zval.Text = PRC_GUIdata.base_cart.z_val.ToString();
            base_aval.Text = PRC_GUIdata.base_cart.a_val.ToString();
            base_bval.Text = PRC_GUIdata.base_cart.b_val.ToString();

            // A null string skips this block and leaves the four boxes unchanged.
            if (PRC_GUIdata.cncexternalaxes != null)
            {
                // Split does not trim, so "A, B,C,D" puts " B" with its leading space into the
                // second box.
                string[] extax = PRC_GUIdata.cncexternalaxes.Split(',');

                // Only exactly four parts fill the boxes. "A,B,C" gives three parts and
                // "A,B,C,D,E" gives five, and both leave the boxes as they were. An empty string
                // splits into one part and is also ignored.
                if (extax.Length == 4)
                {
                    cncextax1.Text = extax[0];
                    cncextax2.Text = extax[1];
                    cncextax3.Text = extax[2];
                    cncextax4.Text = extax[3];
                }
            }

            singularityFactor.Text = PRC_GUIdata.singularityCheckFactor.ToString();
        }

        /// <summary>
        /// Restores the KRL template text. The bracketed tokens such as [PROJECTNAME] and
        /// [COMMANDS] are written into the box as literal text, and \r\n gives Windows line breaks.
        /// </summary>
        private void reset_krlpattern_Click(object sender, RoutedEventArgs e)
        {
            krl_pattern.Text = "&ACCESS RVP\r\n&REL 1\r\n&PARAM TEMPLATE = C:\\KRC\\Roboter\\Template\\vorgabe\r\n&PARAM EDITMASK = *\r\n[PROJECTNAME]\r\n\r\n[SPLITDEFS]\r\n\r\n;FOLD INI\r\n;FOLD BASISTECH INI\r\nGLOBAL INTERRUPT DECL 3 WHEN $STOPMESS==TRUE DO IR_STOPM ( )\r\nINTERRUPT ON 3\r\nBAS (#INITMOV,0 )\r\n;ENDFOLD (BASISTECH INI)\r\n;ENDFOLD (INI)\r\n\r\n[STARTAXPOS]\r\n\r\n[SETPARAMETERS]\r\n\r\n[COMMANDS]\r\n\r\nEND";
        }

        /// <summary>
        /// Restores the CNC template, made of four bracketed tokens separated by blank lines, in
        /// the same way as the KRL reset.
        /// </summary>
        private void reset_cncpattern_Click(object sender, RoutedEventArgs e)
        {
            cnc_pattern.Text = "[PROJECTNAME]\r\n\r\n[HEADER]\r\n\r\n[COMMANDS]\r\n\r\n[FOOTER]";
        }

        /// <summary>
        /// The dialog opens at the current outputdir. Cancelling keeps the old folder, but
        /// setFolderPath runs in both cases.
        /// </summary>
        private void browse_btn_Click(object sender, RoutedEventArgs e)
        {
            // The folder picker comes from Windows Forms, because WPF at this level has no folder
            // dialog of its own.
            var dialog = new System.Windows.Forms.FolderBrowserDialog();

            dialog.Description = "Location for *.SRC file";
            dialog.SelectedPath = outputdir;

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                outputdir = dialog.SelectedPath;
            }

            setFolderPath();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Sets the shared static counter to -1. Because it is static, the change is seen by
            // every user of MassCustomCounter, not just by this window.
            MassCustomCounter.GlobalCounter = -1;
        }

        /// <summary>
        /// Each help panel has an Enter/Leave pair: it appears while the pointer is over its
        /// trigger element. Visibility.Hidden keeps the panel's layout space reserved, so the
        /// surrounding controls do not move.
        /// </summary>
        private void hlp_sim2_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_simset.Visibility = Visibility.Visible;
        }

        private void hlp_sim2_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
        }

        private void hlp_sim2_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_simset.Visibility = Visibility.Hidden;
        }

        private void hlp_accbtn_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_acc.Visibility = Visibility.Visible;
        }

        private void hlp_accbtn_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_acc.Visibility = Visibility.Hidden;
        }

        private void hlp_int_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_inter.Visibility = Visibility.Visible;
        }

        private void hlp_int_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_inter.Visibility = Visibility.Hidden;
        }

        private void hlp_startend_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_startendtxt.Visibility = Visibility.Visible;
        }

        private void hlp_startend_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_startendtxt.Visibility = Visibility.Hidden;
        }

        private void hlp_linax_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_linaxtxt.Visibility = Visibility.Visible;
        }

        private void hlp_linax_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_linaxtxt.Visibility = Visibility.Hidden;
        }

        private void hlp_rotax_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_rotaxtxt.Visibility = Visibility.Visible;
        }

        private void hlp_rotax_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_rotaxtxt.Visibility = Visibility.Hidden;
        }

        private void hlp_code_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_codetxt.Visibility = Visibility.Visible;
        }

        private void hlp_code_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_codetxt.Visibility = Visibility.Hidden;
        }

        private void hlp_save_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_savetxt.Visibility = Visibility.Visible;
        }

        private void hlp_save_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_savetxt.Visibility = Visibility.Hidden;
        }

        private void hlp_roboteam_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_roboteam_txt.Visibility = Visibility.Visible;
        }

        private void hlp_roboteam_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_roboteam_txt.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Same pattern as the other help panels, with the Leave handler declared before the Enter
        /// handler.
        /// </summary>
        private void help_sim_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_simanalysis.Visibility = Visibility.Hidden;
        }

        private void help_sim_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            hlp_simanalysis.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Only the background colour changes; the text is never altered or rejected. The checks
        /// run in order and the first one that matches decides the colour.
        /// </summary>
        private void projectname_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Zero or one character is always white, so a single "1" or "." is not flagged yet.
            if (projectname.Text.Length <= 1)
            {
                projectname.Background = Brushes.White;
                return;
            }
            else if (projectname.Text.Contains(" ") || projectname.Text.Contains(".") || projectname.Text.Contains("-"))
            {
                projectname.Background = Brushes.LightSalmon;
                return;
            }
            else if (projectname.Text.Length > 24)
            {
                projectname.Background = Brushes.LightSalmon;
                return;
            }
            else
            {
                // The first character must be a letter, so "1abc" is flagged. Char.IsLetter
                // accepts any Unicode letter, so "é" passes, and underscores or digits after the
                // first character are allowed.
                if (!Char.IsLetter(projectname.Text[0]))
                {
                    projectname.Background = Brushes.LightSalmon;
                    return;
                }
                else
                {
                    projectname.Background = Brushes.White;
                    return;
                }
            }
        }

        /// <summary>
        /// Each of the four handlers shows its own panel and hides the other three. This one checks
        /// SUNRISE for null to skip the change while the named panels are not yet assigned, which
        /// happens if a toggle's Checked event fires during InitializeComponent. It tests only
        /// SUNRISE and assumes the other three panels exist whenever SUNRISE does.
        /// </summary>
        private void code_krl_Checked(object sender, RoutedEventArgs e)
        {
            if (SUNRISE != null)
            {
                SUNRISE.Visibility = Visibility.Hidden;
                KRL.Visibility = Visibility.Visible;
                CAMROB.Visibility = Visibility.Hidden;
                KUKACNC.Visibility = Visibility.Hidden;
            }
        }

        private void code_sunrise_Checked(object sender, RoutedEventArgs e)
        {
            // The other handlers use an empty catch instead of a null check. Any exception, such
            // as a NullReferenceException before the panels exist, is swallowed. If one of the
            // later assignments is what fails, the panels set before it keep their new visibility.
            try
            {
                SUNRISE.Visibility = Visibility.Visible;
                KRL.Visibility = Visibility.Hidden;
                CAMROB.Visibility = Visibility.Hidden;
                KUKACNC.Visibility = Visibility.Hidden;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same swallowing pattern as the Sunrise handler, here with the CAMROB panel made visible.
        /// </summary>
        private void code_camrob_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SUNRISE.Visibility = Visibility.Hidden;
                KRL.Visibility = Visibility.Hidden;
                CAMROB.Visibility = Visibility.Visible;
                KUKACNC.Visibility = Visibility.Hidden;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same swallowing pattern again, with the KUKACNC panel made visible.
        /// </summary>
        private void code_cnc_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                SUNRISE.Visibility = Visibility.Hidden;
                KRL.Visibility = Visibility.Hidden;
                CAMROB.Visibility = Visibility.Hidden;
                KUKACNC.Visibility = Visibility.Visible;
            }
            catch
            {
            }
        }
    }
}
