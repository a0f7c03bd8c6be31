/*
 * When Apply is clicked, the window's controls are read into a new PRC_GUISettings object, which
 * is then handed to listeners through OnPRC_Updated inside a PRC_UpdatedEventArgs. All parsing
 * happens in one try block, so a single bad field discards everything read so far and replaces it
 * with an object from the PRC_GUISettings(true) constructor. Two checkbox handlers disable and
 * re-enable the ten end-axis text boxes. The Apply handler reads those boxes whether or not they
 * are enabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Globalization;

using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using LorvaLin.PRC_Classes;
using System.Windows.Controls;

namespace JallaRia.Win.GUI
{
    public partial class KUKAprc_GUI : Window
    {

        /// <summary>
        /// Builds the settings from the controls in a fixed order and raises OnPRC_Updated exactly
        /// once per click, whether or not parsing succeeded.
        /// </summary>
        private void BTN_APPLY_Click(object sender, RoutedEventArgs e)
        {
            // Created outside the try so it is available after the catch, whichever settings
            // object ends up in it.
            PRC_UpdatedEventArgs args = new PRC_UpdatedEventArgs();
            PRC_GUISettings prc_GUISettings = new PRC_GUISettings();


            // Any exception from any Parse or Convert call below jumps to the catch, including a
            // FormatException from an empty or non-numeric box and an OverflowException from a
            // value too large for int.
            try
            {
                //baseframe
                prc_GUISettings.base_cart = new PRC_CartesianVals();
                // Commas are turned into dots before parsing with the invariant culture, so "12,5"
                // becomes 12.5. NumberStyles.Float allows no thousands separator, so "1,234.5"
                // becomes "1.234.5" and throws.
                prc_GUISettings.base_cart.x_val = double.Parse(base_xval.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
                prc_GUISettings.base_cart.y_val = double.Parse(base_yval.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
                prc_GUISettings.base_cart.z_val = double.Parse(base_zval.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
                prc_GUISettings.base_cart.a_val = double.Parse(base_aval.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
                prc_GUISettings.base_cart.b_val = double.Parse(base_bval.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
                prc_GUISettings.base_cart.c_val = double.Parse(base_cval.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture);
                // SelectedIndex is -1 when nothing is selected, and that value is stored
                // unchanged.
                prc_GUISettings.base_cart.index_val = basenrint.SelectedIndex;

                // Checks the original text, not the parsed values. It is reached only after all
                // six parses succeed, and it only warns: the values above are kept and the method
                // carries on.
                if ((base_xval.Text + base_yval.Text + base_zval.Text + base_aval.Text + base_bval.Text + base_cval.Text).Contains(','))
                {
                    MessageBox.Show("Comma detected. Please check the values carefully an only use the dot as a decimal separator!",
                                    "KUKA|prc",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
                }

                //simulation
                prc_GUISettings.int_advance = (!string.IsNullOrEmpty(advance.Text)) ? Convert.ToInt32(advance.Text) : -1;
                // A slider value, so nothing is parsed and nothing can fail here.
                prc_GUISettings.speedslider = speedval.Value;
                prc_GUISettings.acc_cp = AuxMethods.ConvertFromWPFString(cpacc.Text);
                // An empty box gives the sentinel -1. Non-numeric or fractional text such as "2.5"
                // throws and sends control to the catch.
                prc_GUISettings.acc_ptp = (!string.IsNullOrEmpty(ptpacc.Text)) ? Convert.ToInt32(ptpacc.Text) : -1;
                prc_GUISettings.int_cptp = (!string.IsNullOrEmpty(cptp.Text)) ? Convert.ToInt32(cptp.Text) : -1;
                // cdis and cori go through AuxMethods.ConvertFromWPFString, while cvel next to
                // them uses the empty-check-or-Convert pattern.
                prc_GUISettings.int_cdis = AuxMethods.ConvertFromWPFString(cdis.Text);
                prc_GUISettings.int_cvel = (!string.IsNullOrEmpty(cvel.Text)) ? Convert.ToInt32(cvel.Text) : -1;
                prc_GUISettings.int_cori = AuxMethods.ConvertFromWPFString(cori.Text);

                //robstarax
                prc_GUISettings.robot_startax = new PRC_AxVals();
                prc_GUISettings.robot_startax.a01_val = Convert.ToDouble(startax_a01.Text);
                prc_GUISettings.robot_startax.a02_val = Convert.ToDouble(startax_a02.Text);
                prc_GUISettings.robot_startax.a03_val = Convert.ToDouble(startax_a03.Text);
                prc_GUISettings.robot_startax.a04_val = Convert.ToDouble(startax_a04.Text);
                prc_GUISettings.robot_startax.a05_val = Convert.ToDouble(startax_a05.Text);
                prc_GUISettings.robot_startax.a06_val = Convert.ToDouble(startax_a06.Text);
                prc_GUISettings.robot_startax.e01_val = Convert.ToDouble(startax_e01.Text);
                prc_GUISettings.robot_startax.e02_val = Convert.ToDouble(startax_e02.Text);
                prc_GUISettings.robot_startax.e03_val = Convert.ToDouble(startax_e03.Text);
                prc_GUISettings.robot_startax.e04_val = Convert.ToDouble(startax_e04.Text);

                //robendax
                prc_GUISettings.robot_endax = new PRC_AxVals();
                // Read even while these boxes are disabled by the halt-at-end checkbox, so their
                // text must stay parseable or the whole settings object falls back to the
                // replacement in the catch.
                prc_GUISettings.robot_endax.a01_val = Convert.ToDouble(endax_a01.Text);
                prc_GUISettings.robot_endax.a02_val = Convert.ToDouble(endax_a02.Text);
                prc_GUISettings.robot_endax.a03_val = Convert.ToDouble(endax_a03.Text);
                prc_GUISettings.robot_endax.a04_val = Convert.ToDouble(endax_a04.Text);
                prc_GUISettings.robot_endax.a05_val = Convert.ToDouble(endax_a05.Text);
                prc_GUISettings.robot_endax.a06_val = Convert.ToDouble(endax_a06.Text);
                prc_GUISettings.robot_endax.e01_val = Convert.ToDouble(endax_e01.Text);
                prc_GUISettings.robot_endax.e02_val = Convert.ToDouble(endax_e02.Text);
                prc_GUISettings.robot_endax.e03_val = Convert.ToDouble(endax_e03.Text);
                prc_GUISettings.robot_endax.e04_val = Convert.ToDouble(endax_e04.Text);

                // IsChecked is a nullable bool. Convert.ToBoolean maps null (indeterminate) to
                // false, the same as unchecked.
                prc_GUISettings.haltatend = Convert.ToBoolean(haltatend.IsChecked);

                //init state
                switch (initstatus.SelectedIndex)
                {
                    // There is no default branch. An index of -1 or above 8 leaves initialstatus
                    // as the PRC_GUISettings constructor set it.
                    case 0:
                        prc_GUISettings.initialstatus = "ASAXIS";
                        break;
                    case 1:
                        prc_GUISettings.initialstatus = "010";
                        break;
                    case 2:
                        prc_GUISettings.initialstatus = "110";
                        break;
                    case 3:
                        prc_GUISettings.initialstatus = "011";
                        break;
                    case 4:
                        prc_GUISettings.initialstatus = "111";
                        break;
                    case 5:
                        prc_GUISettings.initialstatus = "000";
                        break;
                    case 6:
                        prc_GUISettings.initialstatus = "100";
                        break;
                    case 7:
                        prc_GUISettings.initialstatus = "001";
                        break;
                    case 8:
                        prc_GUISettings.initialstatus = "101";
                        break;
                }

                //initial speed
                prc_GUISettings.PTPstartspeed = Convert.ToInt32(ptpspeed.Text);
                // The PTP speed above goes through ToInt32, so it must be a whole number, while
                // the LIN speed accepts a fraction.
                prc_GUISettings.LINstartspeed = Convert.ToDouble(linspeed.Text);

                //sim
                prc_GUISettings.smoothsim = Convert.ToBoolean(smoothsim.IsChecked);
                prc_GUISettings.checkallcolls = Convert.ToBoolean(collcheck.IsChecked);
                // Inverted: checking justsim turns saving off, so dosave is false.
                prc_GUISettings.dosave = !Convert.ToBoolean(justsim.IsChecked);

                //generate hash
                prc_GUISettings.hash = GenerateHash.Next(32767);

                //additional properties
                prc_GUISettings.projectname = projectname.Text;
                // Taken from a window field, not from a control, so it holds whatever was last
                // assigned to outputdir.
                prc_GUISettings.savedir = outputdir;

                //ori
                prc_GUISettings.linax_asprev = Convert.ToBoolean(lin_asprev.IsChecked);
                // The three flags are read independently, and no check here ensures that exactly
                // one of them is true.
                prc_GUISettings.linax_fixed = Convert.ToBoolean(lin_fixed.IsChecked);
                prc_GUISettings.linax_dynamic = Convert.ToBoolean(lin_dynamic.IsChecked);
                // The fixed and dynamic values are parsed even when their mode is not selected, so
                // an invalid number in an unused box still triggers the fallback.
                prc_GUISettings.linax_fixed_val = Convert.ToDouble(lin_fixed_val.Text);
                prc_GUISettings.linvalmin = Convert.ToDouble(lin_dynamic_min.Text);
                prc_GUISettings.linvalideal = Convert.ToDouble(lin_dynamic_ideal.Text);
                prc_GUISettings.linvalmax = Convert.ToDouble(lin_dynamic_max.Text);

                // Mirrors the linear block above: flags are read independently and all four
                // numeric boxes must parse.
                prc_GUISettings.rotax_asprev = Convert.ToBoolean(rot_asprev.IsChecked);
                prc_GUISettings.rotax_fixed = Convert.ToBoolean(rot_fixed.IsChecked);
                prc_GUISettings.rotax_dynamic = Convert.ToBoolean(rot_dynamic.IsChecked);
                prc_GUISettings.rotax_fixed_val = Convert.ToDouble(rot_fixed_val.Text);
                prc_GUISettings.rotax_dynamic_x = Convert.ToDouble(rot_dynamic_x.Text);
                prc_GUISettings.rotax_dynamic_y = Convert.ToDouble(rot_dynamic_y.Text);
                prc_GUISettings.rotax_dynamic_z = Convert.ToDouble(rot_dynamic_z.Text);

                //krl specific
                prc_GUISettings.krlcompat = Convert.ToBoolean(krccompat.IsChecked);
                prc_GUISettings.splitfile = Convert.ToBoolean(splitkrl.IsChecked);
                prc_GUISettings.krlusespl = Convert.ToBoolean(krlusespl.IsChecked);
                prc_GUISettings.krlsavespace = Convert.ToBoolean(krlsavespace.IsChecked);
                prc_GUISettings.krlresetio = Convert.ToBoolean(krl_resetio.IsChecked);
                prc_GUISettings.streamkrl = Convert.ToBoolean(krloutput.IsChecked);
                // Must be an integer. A decimal or an empty box sends control to the catch.
                prc_GUISettings.splitlines = Convert.ToInt32(splitlines.Text);
                prc_GUISettings.masscustom = Convert.ToBoolean(masscustom.IsChecked);
                prc_GUISettings.lininterpolation = Convert.ToBoolean(interpolatelin.IsChecked);
                prc_GUISettings.lininterpolationres = Convert.ToDouble(interpolatelinres.Text);

                prc_GUISettings.sunriseon = Convert.ToBoolean(code_sunrise.IsChecked);
                prc_GUISettings.krlon = Convert.ToBoolean(code_krl.IsChecked);
                prc_GUISettings.camrobon = Convert.ToBoolean(code_camrob.IsChecked);
                // Stored as raw text with no validation; the same applies to krl_pattern and
                // cnc_pattern below.
                prc_GUISettings.camrobformatting = camrob_pattern.Text;
                prc_GUISettings.workbenchframes = Convert.ToBoolean(xmlplns.IsChecked);

                prc_GUISettings.krlformatting = krl_pattern.Text;

                //tag
                prc_GUISettings.writetag = Convert.ToBoolean(writetag.IsChecked);
                prc_GUISettings.rt_active = Convert.ToBoolean(rt_active.IsChecked);
                prc_GUISettings.rt_thisrob = Convert.ToInt32(rt_thisrob.Text);
                prc_GUISettings.rt_otherrob = Convert.ToInt32(rt_otherrob.Text);
                prc_GUISettings.rt_fakeinvar = rt_varin.Text;
                prc_GUISettings.rt_fakeoutvar = rt_varout.Text;
                // Another window field passed through unchanged.
                prc_GUISettings.configdat = configdat;

                //vis
                prc_GUISettings.showallpos = Convert.ToBoolean(renderallrobot.IsChecked);
                prc_GUISettings.showendefficon = Convert.ToBoolean(showendeff.IsChecked);
                prc_GUISettings.showtoolpath = Convert.ToBoolean(showtoolpath.IsChecked);
                prc_GUISettings.outputanalysis = Convert.ToBoolean(outputanalysis.IsChecked);
                prc_GUISettings.uselowresrobot = Convert.ToBoolean(uselowresrob.IsChecked);
                prc_GUISettings.useZtoolaxis = Convert.ToBoolean(useZtoolaxis.IsChecked);

                //spec
                prc_GUISettings.overridecustompattern = Convert.ToBoolean(overridecustompatternkrl.IsChecked);
                prc_GUISettings.writefold = Convert.ToBoolean(writefold.IsChecked);
                prc_GUISettings.hardcode = Convert.ToBoolean(hardcode.IsChecked);

                //cnc
                prc_GUISettings.cncformatting = cnc_pattern.Text;
                prc_GUISettings.cncon = Convert.ToBoolean(code_cnc.IsChecked);
                // Joins the four boxes with commas, so "10", "", "", "" becomes "10,,,". A comma
                // typed inside a box adds extra entries.
                prc_GUISettings.cncexternalaxes = cncextax1.Text + "," + cncextax2.Text + "," + cncextax3.Text + "," + cncextax4.Text;

                // Relative & Error Highlight Sync
                prc_GUISettings.relativegraph = Convert.ToBoolean(toggleRelative.IsChecked);
                // These two toggles go through the same nullable-to-bool mapping, where
                // indeterminate counts as false.
                prc_GUISettings.highlighterror = Convert.ToBoolean(toggleHighlightError.IsChecked);

                // Singularity threshold
                prc_GUISettings.singularityCheckFactor = Convert.ToDouble(singularityFactor.Text);
            }
            catch
            {
                // Replaces the object wholesale, so no mix of parsed and fallback values is ever
                // passed on. The catch has no filter, so any exception type lands here.
                prc_GUISettings = new PRC_GUISettings(true);
                MessageBox.Show("Invalid KUKA|prc setting value found, default values have been applied to prevent a crash.",
                                    "KUKA|prc",
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
            }

            // Reached on both paths, so listeners always receive a complete object: either the
            // fully parsed one or the fallback.
            args.PRC_GUISettings = prc_GUISettings;

            // Raised even after a parse failure, so listeners cannot tell the fallback apart from
            // settings the user entered.
            OnPRC_Updated(args);
        }

        /// <summary>
        /// Disables the ten end-axis boxes. The Apply handler still parses these boxes, so
        /// disabling them does not exclude them from validation.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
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

        /// <summary>
        /// Re-enables exactly the ten boxes that CheckBox_Checked disables, restoring editing of
        /// the end-axis values.
        /// </summary>
        private void haltatend_Unchecked(object sender, RoutedEventArgs e)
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
}
