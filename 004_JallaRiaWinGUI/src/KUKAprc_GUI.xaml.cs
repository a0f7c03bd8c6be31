/*
 * Code-behind for a WPF window that shows a live readout of robot axis state and moves between
 * settings, advanced and analysis tabs. PRC_RefreshHUD takes a PRC_GUIData snapshot and a toolpath
 * status code and writes them straight into labels, colours and a status bar, so it has to run on
 * the window's UI thread. PRC_Updated is an event whose add and remove accessors update the shared
 * prcUpdatedHandler field without locks, and OnPRC_Updated raises it with the window as sender.
 * The other handlers select tabs by name, show help overlays while the mouse hovers over them,
 * drag the window and hide it.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using System.Windows.Threading;

using LorvaLin.PRC_Classes;

namespace JallaRia.Win.GUI
{
    /// <summary>
    /// Logique d'interaction pour KUKAprc_GUI.xaml
    /// </summary>
    public partial class KUKAprc_GUI : Window
    {
		/// <summary>
		/// Overwrites every readout on each call, so a label keeps no value from the previous
		/// snapshot, except the tag, command count and tool labels and the status bar, which are
		/// skipped in the cases checked below.
		/// </summary>
		public void PRC_RefreshHUD(PRC_GUIData data, int toolpatheval)
        {
			{
				// Without additional data the tag label keeps the text it already has instead of
				// being cleared.
				if (data.additionaldata != null)
					taglabel.Content = data.additionaldata.GetTag();
				// The "0.#" format rounds to at most one decimal and drops a trailing zero, so
				// 12.36 shows as "12.4" and 90.0 as "90".
				PrcAxisA1Label.Content = string.Format("{0:0.#}", data.axvals.a01_val);
				// Only a flag value of exactly 1 turns the label red; 0 or any other value resets
				// it to black, so a warning clears once the axis is back in range.
				if (data.outofrange.a01_val == 1)
					PrcAxisA1Label.Foreground = Brushes.Red;
				else
					PrcAxisA1Label.Foreground = Brushes.Black;
				PrcAxisA2Label.Content = string.Format("{0:0.#}", data.axvals.a02_val);
				if (data.outofrange.a02_val == 1)
					PrcAxisA2Label.Foreground = Brushes.Red;
				else
					PrcAxisA2Label.Foreground = Brushes.Black;
				PrcAxisA3Label.Content = string.Format("{0:0.#}", data.axvals.a03_val);
				if (data.outofrange.a03_val == 1)
					PrcAxisA3Label.Foreground = Brushes.Red;
				else
					PrcAxisA3Label.Foreground = Brushes.Black;
				PrcAxisA4Label.Content = string.Format("{0:0.#}", data.axvals.a04_val);
				if (data.outofrange.a04_val == 1)
					PrcAxisA4Label.Foreground = Brushes.Red;
				else
					PrcAxisA4Label.Foreground = Brushes.Black;
				PrcAxisA5Label.Content = string.Format("{0:0.#}", data.axvals.a05_val);
				if (data.outofrange.a05_val == 1)
					PrcAxisA5Label.Foreground = Brushes.Red;
				else
					PrcAxisA5Label.Foreground = Brushes.Black;
				PrcAxisA6Label.Content = string.Format("{0:0.#}", data.axvals.a06_val);
				if (data.outofrange.a06_val == 1)
					PrcAxisA6Label.Foreground = Brushes.Red;
				else
					PrcAxisA6Label.Foreground = Brushes.Black;
				// External axes E1 to E4 follow the same format and out-of-range colouring as A1
				// to A6.
				PrcExternalAxisE1Label.Content = string.Format("{0:0.#}", data.axvals.e01_val);
				if (data.outofrange.e01_val == 1)
					PrcExternalAxisE1Label.Foreground = Brushes.Red;
				else
					PrcExternalAxisE1Label.Foreground = Brushes.Black;
				PrcExternalAxisE2Label.Content = string.Format("{0:0.#}", data.axvals.e02_val);
				if (data.outofrange.e02_val == 1)
					PrcExternalAxisE2Label.Foreground = Brushes.Red;
				else
					PrcExternalAxisE2Label.Foreground = Brushes.Black;
				PrcExternalAxisE3Label.Content = string.Format("{0:0.#}", data.axvals.e03_val);
				if (data.outofrange.e03_val == 1)
					PrcExternalAxisE3Label.Foreground = Brushes.Red;
				else
					PrcExternalAxisE3Label.Foreground = Brushes.Black;
				PrcExternalAxisE4Label.Content = string.Format("{0:0.#}", data.axvals.e04_val);
				if (data.outofrange.e04_val == 1)
					PrcExternalAxisE4Label.Foreground = Brushes.Red;
				else
					PrcExternalAxisE4Label.Foreground = Brushes.Black;
				// Velocity keeps up to two decimals, so 2.456 shows as "2.46".
				prcgui_vel.Content = string.Format("{0:0.##}", data.velocity);
				prcgui_type.Content = data.cmdtype;
				// Builds a six-character sign string running from A6 down to A1, with '1' for a
				// negative angle and '0' for zero or positive; with A1 = -10 and every other axis
				// positive the result is "000001".
				string s = "";
				if (data.axvals.a06_val >= 0)
					s += "0";
				else
					s += "1";
				if (data.axvals.a05_val >= 0)
					s += "0";
				else
					s += "1";
				if (data.axvals.a04_val >= 0)
					s += "0";
				else
					s += "1";
				if (data.axvals.a03_val >= 0)
					s += "0";
				else
					s += "1";
				if (data.axvals.a02_val >= 0)
					s += "0";
				else
					s += "1";
				if (data.axvals.a01_val >= 0)
					s += "0";
				else
					s += "1";
				prcgui_turn.Content = s;

				// An empty command count leaves both the command count and the tool labels as they
				// were, so a snapshot without this information does not blank them.
				if (data.numbercommands != "")
				{
					input_cmds.Content = data.numbercommands;
					input_tool.Content = data.toolinfo;
				}
				// Codes 0, 1 and 2 map to green, yellow and red; any other value leaves the bar's
				// current colour in place.
				if (toolpatheval == 0)
					alarmbar.Fill = new SolidColorBrush(Colors.Green);
				else
					if (toolpatheval == 1)
						alarmbar.Fill = new SolidColorBrush(Colors.Yellow);
					else
						if (toolpatheval == 2)
							alarmbar.Fill = new SolidColorBrush(Colors.Red);
			}
		}

        /// <summary>
        /// The accessors use a compare-and-swap loop: each pass builds a new combined delegate from
        /// the value read, and the loop repeats if another thread changed the field before the
        /// swap.
        /// </summary>
        public event EventHandler<PRC_UpdatedEventArgs> PRC_Updated
        {
            add
            {
                EventHandler<PRC_UpdatedEventArgs> handler = prcUpdatedHandler;
                EventHandler<PRC_UpdatedEventArgs> newHandler;
                EventHandler<PRC_UpdatedEventArgs> previous;
                do
                {
                    previous = handler;
                    newHandler = (EventHandler<PRC_UpdatedEventArgs>)Delegate.Combine(previous, value);
                    // CompareExchange returns the value the field held before the call, so a
                    // result equal to previous means this thread's delegate was stored.
                    handler = Interlocked.CompareExchange(ref prcUpdatedHandler, newHandler, previous);
                } while (handler != previous);
            }
            remove
            {
                EventHandler<PRC_UpdatedEventArgs> handler = prcUpdatedHandler;
                EventHandler<PRC_UpdatedEventArgs> newHandler;
                EventHandler<PRC_UpdatedEventArgs> previous;
                do
                {
                    previous = handler;
                    // Delegate.Remove takes away the last matching subscription and returns the
                    // list unchanged if the handler is not present, so removing a handler that was
                    // never added does nothing.
                    newHandler = (EventHandler<PRC_UpdatedEventArgs>)Delegate.Remove(previous, value);
                    handler = Interlocked.CompareExchange(ref prcUpdatedHandler, newHandler, previous);
                } while (handler != previous);
            }
        }

        /// <summary>
        /// Does nothing when there are no subscribers; otherwise each handler runs on the caller's
        /// thread with this window as sender.
        /// </summary>
        protected virtual void OnPRC_Updated(PRC_UpdatedEventArgs e)
        {
            if (prcUpdatedHandler != null)
                prcUpdatedHandler(this, e);
        }

        private void ProgressBar_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {

        }

        /// <summary>
        /// DragMove blocks until the button is released, so lastdragged records the end of a drag,
        /// and a new drag is accepted only after more than 100 ms have passed since then.
        /// </summary>
        private void prc_dragrec_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (DateTime.Now.Subtract(lastdragged).TotalMilliseconds > 100)
            {
                DragMove();
                lastdragged = DateTime.Now;
            }
        }

        /// <summary>
        /// The three top buttons behave as mutually exclusive tabs: the one for the visible tab is
        /// disabled and the other two are enabled.
        /// </summary>
        private void BTN_SETTINGS_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_SETTINGS");
            BTN_SETTINGS.IsEnabled = false;
            BTN_ADVANCED.IsEnabled = true;
            BTN_ANALYSIS.IsEnabled = true;
        }

        private void BTN_ADVANCED_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ADV_GEN");
            BTN_SETTINGS.IsEnabled = true;
            BTN_ADVANCED.IsEnabled = false;
            BTN_ANALYSIS.IsEnabled = true;
        }

        private void BTN_ANALYSIS_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ANALYSIS");
            BTN_SETTINGS.IsEnabled = true;
            BTN_ADVANCED.IsEnabled = true;
            BTN_ANALYSIS.IsEnabled = false;
        }

        /// <summary>
        /// The advanced sub-buttons switch the page but leave the top buttons' enabled state
        /// unchanged, so ADVANCED stays disabled while any advanced page is shown.
        /// </summary>
        private void ADV_GEN_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ADV_GEN");
        }

        private void ADV_SIM_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ADV_SIM");
        }

        private void ADV_EXT_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ADV_EXT");
        }

        private void ADV_CODE_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ADV_CODE");
        }

        private void ADV_LIC_Click(object sender, RoutedEventArgs e)
        {
            PRC_TABS.SelectedItem = (TabItem)PRC_TABS.FindName("TAB_ADV_LICENSE");
        }

        /// <summary>
        /// Hide keeps the window object and its state, so the same instance can be shown again.
        /// </summary>
        private void BTN_EXIT_Click(object sender, RoutedEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Each help overlay is visible only while the mouse is over its trigger; Hidden rather
        /// than Collapsed keeps the overlay's layout space, so nearby controls do not move when it
        /// appears.
        /// </summary>
        private void hlp_output_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_out.Visibility = System.Windows.Visibility.Visible;
        }

        private void hlp_output_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_out.Visibility = System.Windows.Visibility.Hidden;
        }

        private void hlp_speed_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_vel.Visibility = System.Windows.Visibility.Visible;
        }

        private void hlp_speed_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_vel.Visibility = System.Windows.Visibility.Hidden;
        }

        private void hlp_sim_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_simulation.Visibility = System.Windows.Visibility.Visible;
        }

        private void hlp_sim_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_simulation.Visibility = System.Windows.Visibility.Hidden;
        }

        private void hlp_input_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_in.Visibility = System.Windows.Visibility.Visible;
        }

        private void hlp_input_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_in.Visibility = System.Windows.Visibility.Hidden;
        }

        private void hlp_base_MouseEnter(object sender, MouseEventArgs e)
        {
            hlp_baseval.Visibility = System.Windows.Visibility.Visible;
        }

        private void hlp_base_MouseLeave(object sender, MouseEventArgs e)
        {
            hlp_baseval.Visibility = System.Windows.Visibility.Hidden;
        }
    }
}
