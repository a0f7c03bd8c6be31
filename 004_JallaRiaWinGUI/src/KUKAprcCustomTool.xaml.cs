/*
 * Lets the user enter or load the six Cartesian values (X, Y, Z, A, B, C) of a numbered tool and
 * passes them to a listener through tool_Updated. The constructor fills the text boxes. Choosing a
 * tool number, or pressing the load button, fills them from configdat. configdat is the "/"-joined
 * string that PRC_LoadToolBaseVals builds from a chosen $config.dat file, and PRC_StringtoCartVals
 * turns it back into a list. OK parses the boxes into the public fields, raises the event with
 * them, configdat and the external flag, then hides the window so it can be reused.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using LorvaLin.PRC_Classes;


namespace JallaRia.Win.GUI
{
    /// <summary>
    /// Interaktionslogik für KUKAprcCustomTool.xaml
    /// </summary>
    public partial class KUKAprc_CustomToolGUI : Window
    {
        #region Variables
        /// <summary>
        /// Holds the string from the last load: one "/x,y,z,a,b,c" entry per TOOL_DATA line, in
        /// invariant culture. It is null until a load and "" after a cancelled or failed one. Tool
        /// selection reads values only when it is neither.
        /// </summary>
        public string configdat;
        /// <summary>
        /// These are the dialog's results. Only confirm_Click writes them, and tool_Updated hands
        /// them on.
        /// </summary>
        public double toolx = 0.0;
        public double tooly = 0.0;
        public double toolz = 0.0;
        public double toola = 0.0;
        public double toolb = 0.0;
        public double toolc = 0.0;
        /// <summary>
        /// Copied from toolnrint.SelectedIndex on OK. Index 0 is the entry that the selection
        /// handler treats as no tool.
        /// </summary>
        public int toolid = 0;
        public bool isExternal = false;
        /// <summary>Raised by OK with the values the dialog collected.</summary>
        public event EventHandler<PRC_ToolUpdatedEventArgs> tool_Updated;
        #endregion

        /// <summary>
        /// The six values, the list index and the external flag become the dialog's starting state.
        /// The public result fields stay 0 until OK.
        /// </summary>
        public KUKAprc_CustomToolGUI(double x, double y, double z, double a, double b, double c, int toolid, bool external)
        {
            InitializeComponent();
            // Values are shown in the current culture, which is the culture confirm_Click parses
            // them with.
            tool_xval.Text = x.ToString();
            tool_yval.Text = y.ToString();
            tool_zval.Text = z.ToString();
            tool_aval.Text = a.ToString();
            tool_bval.Text = b.ToString();
            tool_cval.Text = c.ToString();
            // If this changes the selection and raises SelectionChanged, index 0 overwrites the
            // six texts just set with "0.0". A higher index leaves them alone, because configdat
            // is still null here.
            toolnrint.SelectedIndex = toolid;
            tool_isExternal.IsChecked = external;
        }

        #region Window Functions
        private void dragbutton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }


        /// <summary>
        /// Reads the boxes into the public fields, raises tool_Updated and hides the window. A
        /// comma in any box stops before the event.
        /// </summary>
        private void confirm_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each parse uses the current culture. The first text that fails jumps to catch,
                // so later fields are never parsed.
                toolx = Convert.ToDouble(tool_xval.Text.ToString());
                tooly = Convert.ToDouble(tool_yval.Text.ToString());
                toolz = Convert.ToDouble(tool_zval.Text.ToString());
                toola = Convert.ToDouble(tool_aval.Text.ToString());
                toolb = Convert.ToDouble(tool_bval.Text.ToString());
                toolc = Convert.ToDouble(tool_cval.Text.ToString());
                isExternal = tool_isExternal.IsChecked.Value;

                // Runs after parsing, because a text with a comma can parse without error under
                // some cultures. By then the fields already hold the parsed values, but the event
                // is not raised.
                if ((tool_xval.Text.ToString() + tool_yval.Text.ToString() + tool_zval.Text.ToString() + tool_aval.Text.ToString() + tool_bval.Text.ToString() + tool_cval.Text.ToString()).Contains(","))
                {
                    System.Windows.Forms.MessageBox.Show("Comma detected. Please check the values carefully an only use the dot as a decimal separator!", "KUKA|prc", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception f)
            {
                tool_xval.Text = "0.0";
                tool_yval.Text = "0.0";
                tool_zval.Text = "0.0";
                tool_aval.Text = "0.0";
                tool_bval.Text = "0.0";
                tool_cval.Text = "0.0";
                toolx = 0;
                tooly = 0;
                toolz = 0;
                toola = 0;
                toolb = 0;
                toolc = 0;
                System.Windows.Forms.MessageBox.Show("Invalid input found, resetting values to 0.", "Invalid Input", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            // This runs even after the reset in catch, so OK hands the values on and hides the
            // window after invalid input too. After a comma the window stays open for a check.
            toolid = toolnrint.SelectedIndex;
            // configdat is sent as it stands: the loaded file data, "" after a failed load, or
            // null if nothing was loaded.
            tool_Updated?.Invoke(this, new PRC_ToolUpdatedEventArgs { toolVals = new PRC_CartesianVals(toolx, tooly, toolz, toola, toolb, toolc, toolid), configdat = configdat, isExternal = isExternal });
            if (this.Visibility == Visibility.Visible)
            {
                // The component shows this window with Show, where DialogResult throws; hidden, it
                // can be shown again.
                this.Hide();
            }

        }


        /// <summary>
        /// Hidden, unlike Collapsed, keeps the help element's layout space, so showing it does not
        /// move other controls.
        /// </summary>
        private void hlp_customtool_MouseEnter(object sender, MouseEventArgs e)
        {
            toolhlp.Visibility = Visibility.Visible;
        }


        private void hlp_customtool_MouseLeave(object sender, MouseEventArgs e)
        {
            toolhlp.Visibility = Visibility.Hidden;
        }


        private void loadtools_Click(object sender, RoutedEventArgs e)
        {
            // Argument 0 selects TOOL_DATA lines. configdat is replaced even on cancel, so a
            // cancelled load drops earlier file data, and later selections then fill nothing.
            configdat = PRC_LoadToolBaseVals(0);
            if (configdat != null)
            {
                if (configdat != "")
                {
                    List<PRC_CartesianVals> vals = PRC_StringtoCartVals(configdat);
                    // Tool n reads entry n-1, in file order, and only when the file gave at least
                    // n entries. For example, tool 3 needs at least 3 entries. Index 0 means no
                    // tool.
                    if (toolnrint.SelectedIndex > 0 && vals.Count >= toolnrint.SelectedIndex)
                    {
                        tool_xval.Text = vals[toolnrint.SelectedIndex - 1].x_val.ToString();
                        tool_yval.Text = vals[toolnrint.SelectedIndex - 1].y_val.ToString();
                        tool_zval.Text = vals[toolnrint.SelectedIndex - 1].z_val.ToString();
                        tool_aval.Text = vals[toolnrint.SelectedIndex - 1].a_val.ToString();
                        tool_bval.Text = vals[toolnrint.SelectedIndex - 1].b_val.ToString();
                        tool_cval.Text = vals[toolnrint.SelectedIndex - 1].c_val.ToString();
                    }
                }
            }
        }


        private void toolnrint_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 stands for no tool, so the boxes are cleared instead of read from the file
            // data.
            if (toolnrint.SelectedIndex == 0)
            {
                tool_xval.Text = "0.0";
                tool_yval.Text = "0.0";
                tool_zval.Text = "0.0";
                tool_aval.Text = "0.0";
                tool_bval.Text = "0.0";
                tool_cval.Text = "0.0";
                return;
            }
            // Before any load, configdat is null and the boxes keep what the user typed.
            if (configdat != "" & configdat != null)
            {
                List<PRC_CartesianVals> vals = PRC_StringtoCartVals(configdat);
                // Uses the same bound as loadtools_Click: tool n needs at least n entries,
                // otherwise the boxes keep their text.
                if (vals.Count >= toolnrint.SelectedIndex)
                {
                    tool_xval.Text = vals[toolnrint.SelectedIndex - 1].x_val.ToString();
                    tool_yval.Text = vals[toolnrint.SelectedIndex - 1].y_val.ToString();
                    tool_zval.Text = vals[toolnrint.SelectedIndex - 1].z_val.ToString();
                    tool_aval.Text = vals[toolnrint.SelectedIndex - 1].a_val.ToString();
                    tool_bval.Text = vals[toolnrint.SelectedIndex - 1].b_val.ToString();
                    tool_cval.Text = vals[toolnrint.SelectedIndex - 1].c_val.ToString();
                }
            }
        }


        private void closewin_Click(object sender, RoutedEventArgs e)
        {
            // Hides without raising tool_Updated, so the listener hears nothing and the public
            // fields keep the values from the last OK.
            if (this.Visibility == Visibility.Visible)
            {
                this.Hide();
            }

        }
        #endregion


        #region Methods
        /// <summary>
        /// Argument 0 collects TOOL_DATA lines and 1 collects BASE_DATA lines, each as
        /// "/x,y,z,a,b,c" in file order. Returns "" on cancel, on a short file name, when nothing
        /// matches, or when any error is thrown.
        /// </summary>
        public string PRC_LoadToolBaseVals(int toolbasetoggle)
        {
            System.Windows.Forms.OpenFileDialog configfileselection = new System.Windows.Forms.OpenFileDialog();
            configfileselection.Filter = "$config.dat robot configuration file|*.dat";
            configfileselection.InitialDirectory = @"C:\";
            configfileselection.Title = "Please select your robot's $config.dat file.";
            // The dialog result is not read. A cancel leaves FileName empty, and the length test
            // below turns that into "".
            configfileselection.ShowDialog();
            try
            {
                if (configfileselection.FileName != null)
                {
                    if (configfileselection.FileName.Length > 5)
                    {
                        StreamReader trackconfigair_reader = new StreamReader(configfileselection.FileName);
                        string tool3basedatafromconfigfile = "";
                        string line;

                        while ((line = trackconfigair_reader.ReadLine()) != null)
                        {
                            // Substring(0, 10) needs at least 10 characters. Shorter lines, and
                            // lines of exactly 10, are skipped.
                            if (line.Length > 10)
                            {
                                string begin = line.Substring(0, 10);
                                if (begin == "BASE_DATA[" & toolbasetoggle == 1)
                                {
                                    // Example: "TOOL_DATA[1]={X 10.5,Y 0,Z 200,A 0,B 90,C 0}"
                                    // splits into "TOOL_DATA", "1", "=", "X 10.5", "Y 0", "Z 200",
                                    // "A 0", "B 90" and "C 0". Only the last six start with an
                                    // axis letter.
                                    string[] separationarray = line.Split(new char[] { ']', '[', '{', '}', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    double x = 0;
                                    double y = 0;
                                    double z = 0;
                                    double a = 0;
                                    double b = 0;
                                    double c = 0;

                                    for (int i = 0; i < separationarray.Length; i++)
                                    {
                                        // Each token has its own try, so a token that starts with
                                        // an axis letter but holds no number (such as "BASE_DATA"
                                        // read as B) is skipped and leaves that axis unchanged.
                                        try
                                        {
                                            string cutstring = separationarray[i];
                                            if (cutstring.Length > 0)
                                            {
                                                // Only the first character picks the axis, in either
                                                // case. The rest is parsed with leading spaces
                                                // allowed, so "X 10.5" gives 10.5. If a letter
                                                // appears twice, the last token that parses wins.
                                                if (cutstring[0] == 'X' | cutstring[0] == 'x')
                                                    x = Convert.ToDouble(cutstring.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstring[0] == 'Y' | cutstring[0] == 'y')
                                                    y = Convert.ToDouble(cutstring.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstring[0] == 'Z' | cutstring[0] == 'z')
                                                    z = Convert.ToDouble(cutstring.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstring[0] == 'A' | cutstring[0] == 'a')
                                                    a = Convert.ToDouble(cutstring.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstring[0] == 'B' | cutstring[0] == 'b')
                                                    b = Convert.ToDouble(cutstring.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstring[0] == 'C' | cutstring[0] == 'c')
                                                    c = Convert.ToDouble(cutstring.Substring(1), CultureInfo.InvariantCulture);
                                            }
                                        }
                                        catch { }

                                    }
                                    // Appends one entry per matching line, so file order sets the
                                    // tool numbers. A line with none of the letters still adds
                                    // "0,0,0,0,0,0". The example above adds "/10.5,0,200,0,90,0".
                                    tool3basedatafromconfigfile = tool3basedatafromconfigfile + "/" + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture) + "," + z.ToString(CultureInfo.InvariantCulture) + "," + a.ToString(CultureInfo.InvariantCulture) + "," + b.ToString(CultureInfo.InvariantCulture) + "," + c.ToString(CultureInfo.InvariantCulture);
                                }
                                // Same parsing as the BASE_DATA branch, run for TOOL_DATA lines
                                // when the argument is 0.
                                if (begin == "TOOL_DATA[" & toolbasetoggle == 0)
                                {
                                    string[] separationarray = line.Split(new char[] { ']', '[', '{', '}', ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    double x1 = 0;
                                    double y1 = 0;
                                    double z1 = 0;
                                    double a1 = 0;
                                    double b1 = 0;
                                    double c1 = 0;
                                    for (int j = 0; j < separationarray.Length; j++)
                                    {
                                        try
                                        {
                                            string cutstrring1 = separationarray[j];
                                            if (cutstrring1.Length > 0)
                                            {
                                                if (cutstrring1[0] == 'X' | cutstrring1[0] == 'x')
                                                    x1 = Convert.ToDouble(cutstrring1.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstrring1[0] == 'Y' | cutstrring1[0] == 'y')
                                                    y1 = Convert.ToDouble(cutstrring1.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstrring1[0] == 'Z' | cutstrring1[0] == 'z')
                                                    z1 = Convert.ToDouble(cutstrring1.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstrring1[0] == 'A' | cutstrring1[0] == 'a')
                                                    a1 = Convert.ToDouble(cutstrring1.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstrring1[0] == 'B' | cutstrring1[0] == 'b')
                                                    b1 = Convert.ToDouble(cutstrring1.Substring(1), CultureInfo.InvariantCulture);
                                                if (cutstrring1[0] == 'C' | cutstrring1[0] == 'c')
                                                    c1 = Convert.ToDouble(cutstrring1.Substring(1), CultureInfo.InvariantCulture);
                                            }
                                        }
                                        catch { }
                                    }
                                    tool3basedatafromconfigfile = tool3basedatafromconfigfile + "/" + x1.ToString(CultureInfo.InvariantCulture) + "," + y1.ToString(CultureInfo.InvariantCulture) + "," + z1.ToString(CultureInfo.InvariantCulture) + "," + a1.ToString(CultureInfo.InvariantCulture) + "," + b1.ToString(CultureInfo.InvariantCulture) + "," + c1.ToString(CultureInfo.InvariantCulture);
                                }
                            }
                        }
                        trackconfigair_reader.Close();
                        return tool3basedatafromconfigfile;
                    }
                }
                return "";
            }
            catch
            {
                // Any error while opening or reading gives "", which callers cannot tell apart
                // from a cancel.
                return "";
            }
        }

        /// <summary>
        /// Turns the string from PRC_LoadToolBaseVals back into one PRC_CartesianVals per "/"
        /// entry, in the same order. An empty string gives an empty list.
        /// </summary>
        public List<PRC_CartesianVals> PRC_StringtoCartVals(string data)
        {
            List<PRC_CartesianVals> vals = new List<PRC_CartesianVals>();
            // RemoveEmptyEntries drops the empty piece before the leading "/", so
            // "/1,2,3,4,5,6/7,8,9,0,0,0" yields two entries.
            string[] separationarray = data.Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
            int iterator = 0;
            while (iterator < separationarray.Length)
            {
                string[] vals1 = separationarray[iterator].Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                // Expects six comma-separated values in invariant culture, as PRC_LoadToolBaseVals
                // writes them. The tool id is always 0 here; callers pick entries by list
                // position.
                PRC_CartesianVals tempvals = new PRC_CartesianVals(Convert.ToDouble(vals1[0], CultureInfo.InvariantCulture), Convert.ToDouble(vals1[1], CultureInfo.InvariantCulture), Convert.ToDouble(vals1[2], CultureInfo.InvariantCulture), Convert.ToDouble(vals1[3], CultureInfo.InvariantCulture), Convert.ToDouble(vals1[4], CultureInfo.InvariantCulture), Convert.ToDouble(vals1[5], CultureInfo.InvariantCulture), 0);
                vals.Add(tempvals);
                iterator++;
            }
            return vals;
        }
        #endregion
    }
}
