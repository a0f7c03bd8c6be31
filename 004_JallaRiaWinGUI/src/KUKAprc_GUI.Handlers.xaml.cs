/*
 * Handles the main window's events: template reset, a speed-preset slider, axis copying, saving
 * and loading files, the base-frame fields, view toggles, simulation playback and license files.
 * State is shared through fields of this partial class. configdat holds the loaded configuration
 * text that both base-selection handlers parse. _timer and simoutval drive playback, where
 * simoutval is a 0..1 fraction that each tick advances and passes to viewModel.ViewModelSetSimPos.
 * The license handlers gather data through modal windows, write JSON to
 * PRC_LicenseCheck.licensedatapath, and either copy a chosen file there or hand a base64 copy of
 * the written request to an EmailBuilder.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Effects;
using static System.Net.Mime.MediaTypeNames;
using System.Net.NetworkInformation;
using System.Windows.Threading;

using JallaRia.Win.Properties;
using LorvaLin.PRC_Classes;
using LorvaLin.PRC_Methods;
using LorvaLin.PRC_Static;
using OxyPlot.Wpf;
using OxyPlot;
using OxyPlot.Series;
using OxyPlot.Annotations;
using System.Security.Cryptography;

namespace JallaRia.Win.GUI
{
    /// <summary>
    /// Interaktionslogik für KUKAprcGUI.xaml
    /// </summary>
    public partial class KUKAprc_GUI : Window
    {
        /// <summary>
        /// Replaces whatever is in camrob_pattern with a fixed program template; the bracketed
        /// tokens such as [PROJECTNAME], [STARTAXPOS] and [COMMANDS] are written as literal text.
        /// </summary>
        private void reset_camrobpattern_Click(object sender, RoutedEventArgs e)
        {
            // A verbatim string, so the backslashes in the template path stay literal and the line
            // breaks and blank lines are kept exactly as typed.
            this.camrob_pattern.Text = @"&ACCESS RVP
&REL 1
&PARAM TEMPLATE = C:\KRC\Roboter\Template\vorgabe
&PARAM EDITMASK = *
[PROJECTNAME]

[SPLITDEFS]

;FOLD INI
;FOLD BASISTECH INI
GLOBAL INTERRUPT DECL 3 WHEN $STOPMESS==TRUE DO IR_STOPM ( )
INTERRUPT ON 3
BAS (#INITMOV,0 )
;ENDFOLD (BASISTECH INI)
;ENDFOLD (INI)

[STARTAXPOS]

[SETPARAMETERS]

[COMMANDS]

END";
        }
        /// <summary>
        /// Maps the slider positions 0 to 3 to display presets. Each branch compares the value with
        /// ==, so a value that is not one of these four exact numbers changes nothing. Each branch
        /// runs in a try with an empty catch, so an exception, for example from a control that is
        /// still null, silently skips the rest of that branch's assignments.
        /// </summary>
        private void speedval_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
           if(speedval.Value == 0)
            {
                try
                {
                    // Position 0 sets the label first, so it is updated even if a later assignment
                    // in this block throws.
                    speevallable.Content = "Slower: Analysis Output Enabled";
                    // Analysis output is switched on only for the member license status; the other
                    // three display options below are switched on for every status.
                    if (PRC_LicenseCheck.CheckLicense == PRC_LicenseStatus.member)
                    {
                        this.outputanalysis.IsChecked = true;
                    }
                    this.showendeff.IsChecked = true;
                    this.showtoolpath.IsChecked = true;
                    this.interpolatelin.IsChecked = true;
                }
                catch { }
            }
           else if(speedval.Value == 1)
            {
                try
                {
                    if(this.speevallable != null)
                    {
                        // Position 1 only relabels the slider as custom and leaves all four
                        // checkboxes as the user set them.
                        this.speevallable.Content = "Custom";
                    }
                }
                catch { }
            }
           else if(speedval.Value == 2)
            {
                try
                {
                    // Position 2 turns analysis output and the end-effector display off, but keeps
                    // the toolpath and linear interpolation on.
                    this.outputanalysis.IsChecked = false;
                    this.showendeff.IsChecked = false;
                    this.showtoolpath.IsChecked = true;
                    this.interpolatelin.IsChecked = true;
                    this.speevallable.Content = "Fast: Toolpath Frames Hidden";
                }
                catch { }
            }
           else if(speedval.Value == 3)
            {
                try
                {
                    // Position 3 switches all four options off, the opposite of position 0 apart
                    // from the license condition.
                    this.outputanalysis.IsChecked = false;
                    this.showendeff.IsChecked = false;
                    this.showtoolpath.IsChecked = false;
                    this.interpolatelin.IsChecked = false;
                    this.speevallable.Content = "Faster: Toolpath Hidden, No Interpolation";
                }
                catch { }
            }
        }

        /// <summary>
        /// Copies the ten start-position boxes (six robot axes a01 to a06, four external axes e01
        /// to e04) into the matching end-position boxes as raw text, with no parsing or checking,
        /// so empty or invalid entries are copied too.
        /// </summary>
        private void copyaxis_Click(object sender, RoutedEventArgs e)
        {
            this.endax_a01.Text = this.startax_a01.Text;
            this.endax_a02.Text = this.startax_a02.Text;
            this.endax_a03.Text = this.startax_a03.Text;
            this.endax_a04.Text = this.startax_a04.Text;
            this.endax_a05.Text = this.startax_a05.Text;
            this.endax_a06.Text = this.startax_a06.Text;
            this.endax_e01.Text = this.startax_e01.Text;
            this.endax_e02.Text = this.startax_e02.Text;
            this.endax_e03.Text = this.startax_e03.Text;
            this.endax_e04.Text = this.startax_e04.Text;
        }

        /// <summary>
        /// Shortens outputdir for display in the folderpath label. outputdir is read without a null
        /// check, so it must be set before this runs.
        /// </summary>
        private void setFolderPath()
        {
            string foldpath = this.outputdir;
            
            // Paths of up to 18 characters are shown whole; for example, a 30-character path
            // becomes "..." plus its last 16 characters, 19 characters in all.
            if(foldpath.Length > 18)
            {
                foldpath = this.outputdir;
                // Substring(Length - 16, 16) keeps the tail of the path, which is the part naming
                // the folder itself.
                foldpath = foldpath.Substring(foldpath.Length - 16, 16);
                foldpath = "..." + foldpath;
            }
            folderpath.Content = foldpath;
        }

        /// <summary>
        /// Writes the zip archive embedded in the resources to a file the user chooses.
        /// </summary>
        private void downloadsrlib_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog savefiledialog = new Microsoft.Win32.SaveFileDialog();

            savefiledialog.FileName = "PRC_SunriseLibrary.zip";
            savefiledialog.DefaultExt = ".zip";
            savefiledialog.Title = "Choose a folder for the compressed LANDALIA|prc Sunrise Library";

            // ShowDialog returns a nullable bool; only true means a file was chosen, and false or
            // null leave the method without writing anything.
            Nullable<bool> result = savefiledialog.ShowDialog();

            if (result == true)
            {
                // Save document  
                using (Stream srlibinput = new MemoryStream(Properties.Resources.PRC_SunriseLibrary))
                {
                    // OpenFile on the save dialog creates or overwrites the chosen file. The
                    // nested using blocks close both streams before the confirmation box appears.
                    using (Stream filecopy = savefiledialog.OpenFile())
                    {
                        // The memory stream starts at position 0, so CopyTo writes the entire
                        // resource.
                        srlibinput.CopyTo(filecopy);
                    }
                }

                MessageBox.Show("The library has been saved locally.", "LANDALIA|prc Sunrise", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Loads the configuration file into the configdat field, then fills the six base fields
        /// for the currently selected base number, using the same lookup as
        /// basenrint_SelectionChanged.
        /// </summary>
        private void loadbase_Click(object sender, RoutedEventArgs e)
        {
            List<PRC_CartesianVals> cartlist;

            Microsoft.Win32.OpenFileDialog fileDialog = new Microsoft.Win32.OpenFileDialog();
            fileDialog.Filter = "$config.dat robot configuration file|*.dat";
            fileDialog.InitialDirectory = @"C:\";
            fileDialog.Title = "Please select your robot's $config.dat file.";

            // A cancelled dialog leaves configdat unchanged, so the fields below are still filled
            // from any file loaded earlier.
            Nullable<bool> fileresult = fileDialog.ShowDialog();

            if (fileresult == true)
            {
                // configdat is kept in a field so that later selection changes can reuse it
                // without reopening the file.
                this.configdat = AuxMethods.PRC_LoadToolBaseVals(1, fileDialog.FileName);
            }

            // Index 0 stands for no base; entries 1..n of the list correspond to list positions
            // 0..n-1.
            if (this.basenrint.SelectedIndex != 0)
            {
                if (configdat != null)
                {
                    if (configdat != "")
                    {
                        cartlist = AuxMethods.PRC_StringtoCartVals(configdat);

                        // Requiring Count >= SelectedIndex keeps SelectedIndex - 1 in range; for
                        // example, index 3 needs at least three entries and reads cartlist[2].
                        if (cartlist.Count >= this.basenrint.SelectedIndex)
                        {
                            this.base_xval.Text = cartlist[this.basenrint.SelectedIndex - 1].x_val.ToString();
                            this.base_yval.Text = cartlist[this.basenrint.SelectedIndex - 1].y_val.ToString();
                            this.base_zval.Text = cartlist[this.basenrint.SelectedIndex - 1].z_val.ToString();
                            this.base_aval.Text = cartlist[this.basenrint.SelectedIndex - 1].a_val.ToString();
                            this.base_bval.Text = cartlist[this.basenrint.SelectedIndex - 1].b_val.ToString();
                            this.base_cval.Text = cartlist[this.basenrint.SelectedIndex - 1].c_val.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reparses configdat on every selection change. If configdat is null, empty, or has too
        /// few entries, the fields keep their previous values; choosing index 0 resets them.
        /// </summary>
        private void basenrint_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.basenrint.SelectedIndex != 0)
            {
                List<PRC_CartesianVals> cartlist;

                if (configdat != null)
                {
                    if (configdat != "")
                    {
                        cartlist = AuxMethods.PRC_StringtoCartVals(configdat);

                        if (cartlist.Count >= this.basenrint.SelectedIndex)
                        {
                            this.base_xval.Text = cartlist[this.basenrint.SelectedIndex - 1].x_val.ToString();
                            this.base_yval.Text = cartlist[this.basenrint.SelectedIndex - 1].y_val.ToString();
                            this.base_zval.Text = cartlist[this.basenrint.SelectedIndex - 1].z_val.ToString();
                            this.base_aval.Text = cartlist[this.basenrint.SelectedIndex - 1].a_val.ToString();
                            this.base_bval.Text = cartlist[this.basenrint.SelectedIndex - 1].b_val.ToString();
                            this.base_cval.Text = cartlist[this.basenrint.SelectedIndex - 1].c_val.ToString();
                        }
                    }
                }
            }
            else
            {
                // Index 0 writes "0.0" into all six fields instead of reading the list.
                this.base_xval.Text = "0.0";
                this.base_yval.Text = "0.0";
                this.base_zval.Text = "0.0";
                this.base_aval.Text = "0.0";
                this.base_bval.Text = "0.0";
                this.base_cval.Text = "0.0";
            }
        }

        /// <summary>
        /// Keeps the two override checkboxes in step and disables both pattern editors while
        /// override is on. WPF does not raise Checked again when IsChecked is set to a value it
        /// already has, so checking one box does not loop back. The null checks let this run before
        /// every named control is assigned.
        /// </summary>
        private void overridecustompatternkrl_Checked(object sender, RoutedEventArgs e)
        {
            if (this.overridecustompatternkrl != null)
            {
                this.overridecustompatternkrl.IsChecked = true;
            }
            if (this.overridecustompatterncamrob != null)
            {
                this.overridecustompatterncamrob.IsChecked = true;
            }
            if (this.camrob_pattern != null)
            {
                this.camrob_pattern.IsEnabled = false;
            }
            if (this.krl_pattern != null)
            {
                this.krl_pattern.IsEnabled = false;
            }
        }

        /// <summary>
        /// Mirrors the Checked handler: it clears both override boxes and re-enables both pattern
        /// editors.
        /// </summary>
        private void overridecustompatternkrl_Unchecked(object sender, RoutedEventArgs e)
        {
            if (this.overridecustompatternkrl != null)
            {
                this.overridecustompatternkrl.IsChecked = false;
            }
            if (this.overridecustompatterncamrob != null)
            {
                this.overridecustompatterncamrob.IsChecked = false;
            }
            if (this.camrob_pattern != null)
            {
                this.camrob_pattern.IsEnabled = true;
            }
            if (this.krl_pattern != null)
            {
                this.krl_pattern.IsEnabled = true;
            }
        }

        /// <summary>
        /// Switches to a bare overlay view. It hides the top bar, menus and simulation controls,
        /// removes the shadow, stops the plot grid from taking mouse input, and shows DragOverlay
        /// so the window can still be moved.
        /// </summary>
        private void toggleOverlay_Checked(object sender, RoutedEventArgs e)
        {
            PRC_TopBar.Visibility = Visibility.Hidden;
            // The same grey used by the unchecked state, with alpha 00 in the ARGB hex, which
            // makes the plot background fully transparent.
            PRCPlotGrid.Background = (Brush)new BrushConverter().ConvertFrom("#00E2E2E2");
            MAIN.Effect = new DropShadowEffect
            {
                Opacity = 0,

            };
            // With hit testing off, clicks pass through the plot grid, so DragOverlay receives
            // them and starts the window drag.
            PRCPlotGrid.IsHitTestVisible = false;

            PRC_ADVANCED_Menu.Visibility = Visibility.Hidden;
            PRC_ADVANCED_Menu2.Visibility = Visibility.Hidden;
            PRC_ADVANCED_Menu3.Visibility = Visibility.Hidden;
            PRC_ADVANCED_Menu4.Visibility = Visibility.Hidden;
            PRC_MAIN.Visibility = Visibility.Hidden;
            autoplay.Visibility = Visibility.Hidden;
            help_sim.Visibility = Visibility.Hidden;
            DragOverlay.Visibility = Visibility.Visible;
            toggleZoom.Visibility = Visibility.Hidden;
            toggleRelative.Visibility = Visibility.Hidden;
            extraSim.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Restores every element changed by toggleOverlay_Checked, including the opaque background
        /// (alpha FF) and a shadow at opacity 0.5; a change to one handler needs the same change
        /// here.
        /// </summary>
        private void toggleOverlay_Unchecked(object sender, RoutedEventArgs e)
        {
            PRC_TopBar.Visibility = Visibility.Visible;
            PRCPlotGrid.Background = (Brush)new BrushConverter().ConvertFrom("#FFE2E2E2");
            MAIN.Effect = new DropShadowEffect
            {
                Opacity = 0.5,
            };
            PRCPlotGrid.IsHitTestVisible = true;

            PRC_ADVANCED_Menu.Visibility = Visibility.Visible;
            PRC_ADVANCED_Menu2.Visibility = Visibility.Visible;
            PRC_ADVANCED_Menu3.Visibility = Visibility.Visible;
            PRC_ADVANCED_Menu4.Visibility = Visibility.Visible;
            PRC_MAIN.Visibility = Visibility.Visible;
            autoplay.Visibility = Visibility.Visible;
            help_sim.Visibility = Visibility.Visible;
            DragOverlay.Visibility = Visibility.Hidden;
            toggleZoom.Visibility = Visibility.Visible;
            toggleRelative.Visibility = Visibility.Visible;
            extraSim.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Both states re-run the apply handler. It is passed null for sender and e, so that
        /// handler must cope with null arguments.
        /// </summary>
        private void toggleAbsolute_Unchecked(object sender, RoutedEventArgs e)
        {
            this.BTN_APPLY_Click(null, null);
        }

        private void toggleAbsolute_Checked(object sender, RoutedEventArgs e)
        {
            this.BTN_APPLY_Click(null, null);
        }

        /// <summary>
        /// DragMove only works while the left mouse button is held down, which is guaranteed inside
        /// this MouseLeftButtonDown handler.
        /// </summary>
        private void DragOverlay_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Doubles the content with a 2x scale and doubles the window to fit: 615 x 815 becomes
        /// 1230 x 1630.
        /// </summary>
        private void toggleZoom_Checked(object sender, RoutedEventArgs e)
        {
            MainWindow.Height = 1230;
            MainWindow.Width = 1630;
            var transform = new ScaleTransform(2.0, 2.0);
            MAIN.RenderTransform = transform;
        }

        /// <summary>
        /// Restores scale 1 and the base size of 615 x 815, exactly half of the zoomed size.
        /// </summary>
        private void toggleZoom_Unchecked(object sender, RoutedEventArgs e)
        {
            MainWindow.Height = 615;
            MainWindow.Width = 815;
            var transform = new ScaleTransform(1.0, 1.0);
            MAIN.RenderTransform = transform;
        }

        /// <summary>
        /// Starts the playback timer at the given interval in milliseconds. Removing the handler
        /// before adding it leaves exactly one subscription however often this is called, because
        /// removing a handler that is not attached does nothing.
        /// </summary>
        private void DoWorkTimer(double interval)
        {
            _timer.Interval = TimeSpan.FromMilliseconds(interval);
            _timer.Tick -= _timer_Tick;
            _timer.Tick += _timer_Tick;
            _timer.IsEnabled = true;
        }

        /// <summary>
        /// On each tick, advances simoutval by an amount scaled to the frame rate and the speed
        /// override, clamps it to 1, and passes it to the view model. The timer stops once the play
        /// button is no longer checked.
        /// </summary>
        void _timer_Tick(object sender, EventArgs e)
        {
            if (playbutton.IsChecked == true)
            {
                // Uses the time of the last GUI data entry as the total run length.
                // playbutton_Checked only starts the timer when this list has entries.
                double framestotal = viewModel.currentGUIData[viewModel.currentGUIData.Count - 1].time;

                // A value of exactly 1.0 here means the previous tick reached the end, so playback
                // restarts from 0; when looping is off, the timer is also stopped.
                if (this.simoutval == 1.0)
                {
                    if (this.autosimloop.IsChecked == true)
                    {
                        this.simoutval = 0.0;
                    }
                    else
                    {
                        this.simoutval = 0.0;
                        this._timer.Stop();
                    }
                }

                // Step = (1 / fps) / framestotal * override. For example, at 25 fps, a total of 10
                // and override 1, the step is 0.004, so 250 ticks at 40 ms each take 10 seconds;
                // in general a run lasts framestotal / override seconds at the nominal rate. A
                // framestotal of 0 gives an infinite step, which the clamp below turns into 1.0.
                this.simoutval += (1.0 / this.autosimspeed.Value) / framestotal * this.autosimOV.Value;

                // Clamps the value to the end so the view model never gets a fraction above 1.
                if (this.simoutval > 1.0)
                {
                    this.simoutval = 1.0;

                    if (this.autosimloop.IsChecked == false)
                    {
                        // Unchecking raises playbutton_Unchecked synchronously, which resets
                        // simoutval to 0 before the position is passed on below; on the next tick
                        // the else branch stops the timer.
                        this.playbutton.IsChecked = false;
                    }
                }

                // The view model receives the playback position only as a 0..1 fraction of the
                // total run.
                this.viewModel.ViewModelSetSimPos(this.simoutval);
            }
            else
            {
                this._timer.Stop();
            }
        }

        /// <summary>
        /// The interval is 1000 / fps milliseconds; for example, 25 fps gives 40 ms. The label
        /// shows the fps rounded to a whole number, and its null check covers events raised before
        /// the label exists.
        /// </summary>
        private void autosimspeed_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this._timer.Interval = TimeSpan.FromMilliseconds(1000.0 / this.autosimspeed.Value);
            if(this.fpslabel != null)
            {
                this.fpslabel.Content = Convert.ToInt32(e.NewValue) + " Frames per Second";
            }
        }

        private void autosimOV_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if(this.ovlabel != null)
            {
                // The override is a factor shown as a percentage: 0.5 appears as "50% Simulation
                // Speed".
                this.ovlabel.Content = Convert.ToInt32(e.NewValue * 100) + "% Simulation Speed";
            }
        }

        /// <summary>
        /// Starts the timer only when GUI data exists and is not empty, because each tick reads the
        /// last entry. The button text switches to Stop in every case.
        /// </summary>
        private void playbutton_Checked(object sender, RoutedEventArgs e)
        {
            if (viewModel.currentGUIData != null)
            {
                if (viewModel.currentGUIData.Count > 0)
                {
                    double intinterval = (1000.0 / this.autosimspeed.Value);

                    DoWorkTimer(intinterval);
                }
            }

            playbutton.Content = "Stop";
        }

        /// <summary>
        /// Resets progress to the start. The timer itself stops on the next tick, when _timer_Tick
        /// sees the button unchecked.
        /// </summary>
        private void playbutton_Unchecked(object sender, RoutedEventArgs e)
        {
            this.simoutval = 0.0;
            playbutton.Content = "Play";
        }

        /// <summary>
        /// Copies a chosen JSON license file to the license path and warns if its date has already
        /// passed. Any failure during reading, parsing or writing is caught and shown in an error
        /// box.
        /// </summary>
        private void loadlicense_Click(object sender, RoutedEventArgs e)
        {
                Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
                openFileDialog.InitialDirectory = "c:\\";
                openFileDialog.Filter = "json files (*.json)|*.json";
                openFileDialog.RestoreDirectory = true;
                if (openFileDialog.ShowDialog() == true)
                {
                    try
                    {
                        string certpath = openFileDialog.FileName;
                        var fileContent = File.ReadAllText(certpath);
                        // Deserializing before writing means text that is not valid JSON throws,
                        // and nothing is written. Content that deserializes to null fails later,
                        // when .date is read, and is caught as well.
                        PRC_LicenseData new_data = Newtonsoft.Json.JsonConvert.DeserializeObject<PRC_LicenseData>(fileContent);

                        // The raw file text is written unchanged, not the deserialized object.
                        File.WriteAllText(PRC_LicenseCheck.licensedatapath, fileContent);

                        // This happens before the expiry check, so the last-checked time is reset
                        // even when the copied license turns out to be expired.
                        PRC_LastChecked.time = new DateTime(1986, 1, 23, 15, 0, 0);

                    // The date must be in dd.MM.yyyy format, the same format the request handlers
                    // write. The null provider means the current culture is used, and a date that
                    // does not parse throws into the catch below. An expired file has already been
                    // copied at this point; only the message differs.
                    if(DateTime.ParseExact(new_data.date, "dd.MM.yyyy", null) < DateTime.Now)
                    {
                        MessageBox.Show("An expired license file has been copied. Please double-check if you have got a new license file, or if you can retrieve a new one with your eMail address. You will need to restart your base software for the new license to take effect.", "LANDALIA|prc Licensing Warning", MessageBoxButton.OK, MessageBoxImage.Error);
                            return;
                    }
                    
                        MessageBox.Show("The license file has sucessfully been copied. You will need to restart your base software for the new license to take effect.", "LANDALIA|prc Licensing Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    catch (Exception pr)
                    {
                        MessageBox.Show("Error: Could not read file from disk. Original error: " + pr.Message, "LANDALIA|prc Licensing Warning", MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
        }

        /// <summary>
        /// Runs the license request flow in a loop, so certain errors can reopen the request window
        /// from the start. Every path that does not reach a continue ends at the break after the
        /// outer if, so without an error the loop runs once.
        /// </summary>
        async private void requestlicense_Click(object sender, RoutedEventArgs e)
        {
            while (true)
            {
                PRC_LicenseRequest_Window licreqwin = new PRC_LicenseRequest_Window();

                licreqwin.ShowDialog();

                // Closing the window without a result, or with false, skips everything and reaches
                // the break.
                if (licreqwin.DialogResult.HasValue)
                {
                    if(licreqwin.DialogResult == true)
                    {
                        // Admin is only the starting value. Because IsChecked is a bool?, a null
                        // state matches neither case and leaves Admin in place. Otherwise the
                        // first checked option wins, in this order: native code, PTP, robo-facing,
                        // user-friendly, and Eval if none is checked; for example, with only the
                        // PTP option checked the result is PTP.
                        PRC_LicenseType newtype = PRC_LicenseType.Admin;

                        switch (licreqwin.twincatradio.IsChecked)
                        {
                            case true:
                                newtype = PRC_LicenseType.NativeCode;
                                break;
                            case false:
                                switch (licreqwin.ptpradio.IsChecked)
                                {
                                    case true:
                                        newtype = PRC_LicenseType.PTP;
                                        break;
                                    case false:
                                        switch (licreqwin.robofacingradio.IsChecked)
                                        {
                                            case true:
                                                newtype = PRC_LicenseType.RoboFacing;
                                                break;
                                            case false:
                                                switch (licreqwin.userfriendlyradio.IsChecked)
                                                {
                                                    case true:
                                                        newtype = PRC_LicenseType.UserFriendly;
                                                        break;
                                                    case false:
                                                        newtype = PRC_LicenseType.Eval;
                                                        break;
                                                }
                                                break;
                                        }
                                        break;
                                }
                                break;
                        }

                        DateTime target = new DateTime(1986, 1, 23);

                        // The date is reference + 2 * (now - reference) + 90 days, which always
                        // lies (elapsed time + 90 days) after now. For example, if 100 days have
                        // passed since the reference, the result is reference + 290 days, which is
                        // 190 days from today.
                        DateTime newdate = target + TimeSpan.FromTicks((DateTime.Now - target).Ticks * 2) + new TimeSpan(90, 0, 0, 0);


                        // The date is stored as dd.MM.yyyy, the format loadlicense_Click later
                        // parses.
                        PRC_LicenseData new_licencedata = new PRC_LicenseData()
                        {
                            id = licreqwin.getmachineidbox.Text,
                            name = licreqwin.namebox.Text,
                            institution = licreqwin.insbox.Text,
                            email = licreqwin.mailbox.Text,
                            date = newdate.ToString("dd.MM.yyyy"),
                        };

                        // The account window receives the chosen type and the data; the request is
                        // sent only if it closes with true.
                        PRC_Account_Window pcw = new PRC_Account_Window(newtype, new_licencedata);
                        pcw.ShowDialog();

                        if (pcw.DialogResult.HasValue)
                        {
                            if (pcw.DialogResult == true)
                            {
                                try
                                {

                                    EmailBuilder createremail = new EmailBuilder();

                                    // The ID joins the window object's identity hash as 8 hex
                                    // digits with a random number from 0 to 9998, padded to 4
                                    // digits, giving 12 characters in all.
                                    String retrievalid = RuntimeHelpers.GetHashCode(pcw).ToString("x8") + new Random().Next(0, 9999).ToString("0000");

                                    createremail.AddSubject("LANDALIA prc Software License Request - ID: " + retrievalid);
                                    createremail.AddHeader("The machine ID of the computer that prompted this license is: " + "<strong>" + new_licencedata.id + "</strong>");
                                    createremail.AddParagraph("Please open the attached file and send it to your LANDALIA Sales you have conferred with for your software license. Then, you will receive the LANDALIA|prc software license file.");
                                    createremail.AddParagraph("In case you didn't agree with such action, please disregard this eMail. Please keep in mind that this license request is no guarantee for you obtaining a LANDALIA|prc software license.");

                                    // Unlike convertlicense_Click, this signature call passes two
                                    // more arguments after the address lines.
                                    createremail.AddSignature("LANDALIA|prc License Request " + "(" + DateTime.Now.ToString() + ")", "Sample Automation Ltd", "Sample Street 1", "12345 Sampletown", "Exampleland", "<SIGNATURE_KEY>", "utilities.example");
                                    createremail.FinishMail();

                                    // The request JSON is written to the same path used for the
                                    // license file, so any license stored there is replaced before
                                    // the mail is sent.
                                    File.WriteAllText(PRC_LicenseCheck.licensedatapath, Newtonsoft.Json.JsonConvert.SerializeObject(new_licencedata, Newtonsoft.Json.Formatting.Indented));
                                    string licenseFile = PRC_LicenseCheck.licensedatapath;

                                    // Reads the written file back and base64-encodes it for the
                                    // attachment. The attachment is added after FinishMail and
                                    // before Commit.
                                    var byteom = File.ReadAllBytes(licenseFile);
                                    var file = Convert.ToBase64String(byteom);

                                    createremail.AddAttachment(file, "RequestConversion_" + retrievalid, "json", "Here is your license request. Please send it to your LANDALIA contact to obtain your license.", "application/json",false);
                                    
                                    createremail.Commit("Mail", "mailto");

                                }
                                catch (Exception error)
                                {
                                    string title1 = "LANDALIA|prc License Request Error";
                                    string button1 = "Retry License Request";
                                    string button2 = "Report Error to QUAVORIA";
                                    MessageBoxButton button3 = MessageBoxButton.OK;

                                    MessageBoxImage icon1 = MessageBoxImage.Error;

                                    string failsafe = " Restart your base software and try again. If that still does not work, please delete the 'kukaprcDIR' folder in your user documents.";

                                    // The comparison uses exact types, so subclasses of these
                                    // exception types fall through to the general branch at the
                                    // end.
                                    if(error.GetType() == typeof(System.ComponentModel.Win32Exception))
                                    {
                                        switch (MessageBox.Show("It seems that there is no valid email application on your computer. Please make sure that you have at least one email application, then retry.", title1, button3, icon1))
                                        {
                                            case MessageBoxResult.OK:
                                                // continue restarts the while loop, which opens a
                                                // fresh request window with empty inputs.
                                                continue;
                                        }
                                    }
                                    else if (error.GetType() == typeof(FileNotFoundException))
                                    {
                                        switch (MessageBox.Show("Please make sure to use the embedded mail feature, as this is more stable." + Environment.NewLine + Environment.NewLine + "Message: " + error.Message + failsafe + Environment.NewLine + Environment.NewLine + "Error: " + error.ToString() + Environment.NewLine + Environment.NewLine + "Yes: " + button1 + Environment.NewLine + "No: " + button2,
                                            title1,
                                               MessageBoxButton.YesNo,
                                                icon1))
                                        {
                                            case MessageBoxResult.Yes:
                                                continue;
                                            case MessageBoxResult.No:
                                                // Process.Start with a mailto URI hands the error
                                                // text to the default mail handler. The return then
                                                // ends the handler without retrying.
                                                System.Diagnostics.Process.Start("mailto:support@vendor.example?subject=LANDALIA|prc License Request Error&body=Dear QUAVORIA Support, I was trying to request a license, using the embedded eMail client, but received the following error message:%0d%0a" + error.ToString() + "%0d%0a For now, I have retried the License Request.");
                                                return;
                                        }
                                    }
                                    else
                                    {
                                        switch (MessageBox.Show("Unknown Error: Possibly there is an eMail issue on your side. Please make sure that you generally can send emails from your email application. Message: " + error.Message + failsafe + Environment.NewLine + Environment.NewLine + "Error: " + error.ToString() + Environment.NewLine + Environment.NewLine + "Yes: " + button1 + Environment.NewLine + "No: " + button2,
                                         title1,
                                             MessageBoxButton.YesNo,
                                                icon1))
                                        {
                                            case MessageBoxResult.Yes:
                                                continue;
                                            case MessageBoxResult.No:
                                                System.Diagnostics.Process.Start("mailto:support@vendor.example?subject=LANDALIA|prc License Request Error&body=Dear QUAVORIA Support, I was trying to request a license, using the embedded eMail client, but received the following error message:%0d%0a" + error.ToString() + "%0d%0a For now, I have retried the License Request.");
                                                return;
                                        }
                                    }


                                }
                            }
                        }

                    }
                }

                // Reached whenever no continue was taken, which ends the loop after a single pass.
                break;

            }


        }

        /// <summary>
        /// Follows the same steps as requestlicense_Click, with different mail text and a shorter
        /// signature call, but runs only once. In the error dialogs, Yes only closes the box, and
        /// the Win32Exception case shows an OK message with no retry.
        /// </summary>
        async private void convertlicense_Click(object sender, RoutedEventArgs e)
        {
            PRC_LicenseRequest_Window licreqwin = new PRC_LicenseRequest_Window();

            licreqwin.ShowDialog();

            if (licreqwin.DialogResult.HasValue)
            {

                if (licreqwin.DialogResult == true)
                {
                    PRC_LicenseType newtype = PRC_LicenseType.Admin;

                    // The same priority as in requestlicense_Click: native code, PTP, robo-facing,
                    // user-friendly, then Eval; a null IsChecked leaves Admin.
                    switch (licreqwin.twincatradio.IsChecked)
                    {
                        case true:
                            newtype = PRC_LicenseType.NativeCode;
                            break;
                        case false:
                            switch (licreqwin.ptpradio.IsChecked)
                            {
                                case true:
                                    newtype = PRC_LicenseType.PTP;
                                    break;
                                case false:
                                    switch (licreqwin.robofacingradio.IsChecked)
                                    {
                                        case true:
                                            newtype = PRC_LicenseType.RoboFacing;
                                            break;
                                        case false:
                                            switch (licreqwin.userfriendlyradio.IsChecked)
                                            {
                                                case true:
                                                    newtype = PRC_LicenseType.UserFriendly;
                                                    break;
                                                case false:
                                                    newtype = PRC_LicenseType.Eval;
                                                    break;
                                            }
                                            break;
                                    }
                                    break;
                            }
                            break;
                    }

                    DateTime target = new DateTime(1986, 1, 23);

                    // The same date formula as the request flow: the result lies (elapsed time
                    // since the reference + 90 days) after now.
                    DateTime newdate = target + TimeSpan.FromTicks((DateTime.Now - target).Ticks * 2) + new TimeSpan(90, 0, 0, 0);

                    PRC_LicenseData new_licencedata = new PRC_LicenseData()
                    {
                        id = licreqwin.getmachineidbox.Text,
                        name = licreqwin.namebox.Text,
                        institution = licreqwin.insbox.Text,
                        email = licreqwin.mailbox.Text,
                        date = newdate.ToString("dd.MM.yyyy"),
                    };

                    PRC_Account_Window pcw = new PRC_Account_Window(newtype, new_licencedata);
                    pcw.ShowDialog();

                    if (pcw.DialogResult.HasValue)
                    {
                        if (pcw.DialogResult == true)
                        {
                            try
                            {

                                EmailBuilder createremail = new EmailBuilder();

                                String retrievalid = RuntimeHelpers.GetHashCode(pcw).ToString("x8") + new Random().Next(0, 9999).ToString("0000");

                                createremail.AddSubject("LANDALIA|prc Pseudonymous License Request - ID: " + retrievalid);
                                createremail.AddHeader("The machine ID of the computer that prompted this license is: " + "<strong>" + new_licencedata.id + "</strong>");
                                createremail.AddParagraph("Since you have not selected a LANDALIA account, please manually send this license request to your LANDALIA Sales representative, both for sales concerns and for application support. This method will be deprecated in the future.");
                                createremail.AddParagraph("Note that in case of missing or incorrect information and when contacting your LANDALIA Sales regarding your GitHub Access ('Maintainer') you may not receive your new LANDALIA|prc software license or GitHub Repository acess.");
                                createremail.AddParagraph("In case you didn't agree with such action, please disregard this eMail. Please keep in mind that this license request is no guarantee for you obtaining a LANDALIA|prc software license.");

                                createremail.AddSignature("LANDALIA|prc License Request " + "(" + DateTime.Now.ToString() + ")", "Sample Automation Ltd", "Sample Street 1", "12345 Sampletown", "Exampleland");
                                createremail.FinishMail();

                                // As in the request flow, this overwrites the license path with
                                // the request data before the attachment is built.
                                File.WriteAllText(PRC_LicenseCheck.licensedatapath, Newtonsoft.Json.JsonConvert.SerializeObject(new_licencedata, Newtonsoft.Json.Formatting.Indented));
                                string licenseFile = PRC_LicenseCheck.licensedatapath;

                                var byteom = File.ReadAllBytes(licenseFile);
                                var file = Convert.ToBase64String(byteom);

                                createremail.AddAttachment(file, "RequestConversion_" + retrievalid, "json", "Here is your license request. Please send it to your LANDALIA contact to obtain your license.", "application/json",false);
                                
                                createremail.Commit("Mail", "mailto");

                            }
                            catch (Exception error)
                            {
                                string title1 = "LANDALIA|prc License Request Error";
                                string button1 = "Retry License Request";
                                string button2 = "Report Error to QUAVORIA";
                                MessageBoxButton button3 = MessageBoxButton.OK;

                                MessageBoxImage icon1 = MessageBoxImage.Error;

                                string failsafe = " Restart your base software and try again. If that still does not work, please delete the 'kukaprcDIR' folder in your user documents.";

                                // Exact type checks again, so derived exceptions take the final
                                // branch.
                                if (error.GetType() == typeof(System.ComponentModel.Win32Exception))
                                {
                                    System.Windows.MessageBox.Show("It seems that there is no valid email application on your computer. Please make sure that you have at least one email application, then retry.", title1, button3, icon1);
                                }
                                else if (error.GetType() == typeof(FileNotFoundException))
                                {
                                    switch (MessageBox.Show("Please make sure to use the embedded mail feature, as this is more stable." + Environment.NewLine + Environment.NewLine + "Message: " + error.Message + failsafe + Environment.NewLine + Environment.NewLine + "Error: " + error.ToString() + Environment.NewLine + Environment.NewLine + "Yes: " + button1 + Environment.NewLine + "No: " + button2,
                                        title1,
                                           MessageBoxButton.YesNo,
                                            icon1))
                                    {
                                        case MessageBoxResult.Yes:
                                            // This break only leaves the switch, so choosing Yes
                                            // ends the handler with no new attempt.
                                            break;
                                        case MessageBoxResult.No:
                                            // No reopens a mail draft to support with the error
                                            // text, then the handler ends.
                                            Process.Start("mailto:support@vendor.example?subject=LANDALIA|prc License Request Error&body=Dear QUAVORIA Support, I was trying to request a license, using the embedded eMail client, but received the following error message:%0d%0a" + error.ToString() + "%0d%0a For now, I have retried the License Request.");
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (MessageBox.Show("Please make sure to use the embedded mail feature, as this is more stable." + Environment.NewLine + Environment.NewLine + "Message: " + error.Message + failsafe + Environment.NewLine + Environment.NewLine + "Error: " + error.ToString() + Environment.NewLine + Environment.NewLine + "Yes: " + button1 + Environment.NewLine + "No: " + button2,
                                        title1,
                                           MessageBoxButton.YesNo,
                                            icon1))
                                    {
                                        case MessageBoxResult.Yes:
                                            break;
                                        case MessageBoxResult.No:
                                            Process.Start("mailto:support@vendor.example?subject=LANDALIA|prc License Request Error&body=Dear QUAVORIA Support, I was trying to request a license, using the embedded eMail client, but received the following error message:%0d%0a" + error.ToString() + "%0d%0a For now, I have retried the License Request.");
                                            break;
                                    }
                                }


                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Checking this box forces analysis output on; unchecking it leaves outputanalysis
        /// unchanged.
        /// </summary>
        private void Krloutput_Checked(object sender, RoutedEventArgs e)
        {
            outputanalysis.IsChecked = true;
        }
    }
}
