/*
 * Copies the axis values currently shown in the position labels into the editable start or end
 * axis text boxes, as text. The two click handlers run the same steps and differ only in which set
 * of boxes they fill. The six robot axes A1–A6 are copied as they stand. Each of the four external
 * axes is copied unless its label reads "NaN", in which case the box gets "0".
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace JallaRia.Win.GUI
{
    public partial class KUKAprc_GUI : Window
    {
        /// <summary>
        /// Fills the end axis boxes from the labels at the moment of the click. Later label changes
        /// do not update the boxes.
        /// </summary>
        private void getactpos_end_Click(object sender, RoutedEventArgs e)
        {
            // Label text is copied without parsing, so a non-numeric label value reaches the text
            // box unchanged.
            endax_a01.Text = PrcAxisA1Label.Content.ToString();
            endax_a02.Text = PrcAxisA2Label.Content.ToString();
            endax_a03.Text = PrcAxisA3Label.Content.ToString();
            endax_a04.Text = PrcAxisA4Label.Content.ToString();
            endax_a05.Text = PrcAxisA5Label.Content.ToString();
            endax_a06.Text = PrcAxisA6Label.Content.ToString();

            // Exact, case-sensitive match: a label reading "NaN" yields "0", while "nan" would be
            // copied unchanged.
            if (PrcExternalAxisE1Label.Content.ToString().Equals("NaN"))
            {
                endax_e01.Text = "0";
            }
            else { endax_e01.Text = PrcExternalAxisE1Label.Content.ToString(); }

            if (PrcExternalAxisE2Label.Content.ToString().Equals("NaN"))
            {
                endax_e02.Text = "0";
            }
            else { endax_e02.Text = PrcExternalAxisE2Label.Content.ToString(); }

            if (PrcExternalAxisE3Label.Content.ToString().Equals("NaN"))
            {
                endax_e03.Text = "0";
            }
            else { endax_e03.Text = PrcExternalAxisE3Label.Content.ToString(); }

            if (PrcExternalAxisE4Label.Content.ToString().Equals("NaN"))
            {
                endax_e04.Text = "0";
            }
            else { endax_e04.Text = PrcExternalAxisE4Label.Content.ToString(); }
        }

        /// <summary>
        /// Same steps as the end handler, but it fills the start boxes, so both can hold the same
        /// pose if clicked without moving.
        /// </summary>
        private void getactpos_start_Click(object sender, RoutedEventArgs e)
        {
            startax_a01.Text = PrcAxisA1Label.Content.ToString();
            startax_a02.Text = PrcAxisA2Label.Content.ToString();
            startax_a03.Text = PrcAxisA3Label.Content.ToString();
            startax_a04.Text = PrcAxisA4Label.Content.ToString();
            startax_a05.Text = PrcAxisA5Label.Content.ToString();
            startax_a06.Text = PrcAxisA6Label.Content.ToString();

            // As in the end handler, a "NaN" external axis becomes "0" and any other text is
            // copied unchanged.
            if (PrcExternalAxisE1Label.Content.ToString().Equals("NaN"))
            {
                startax_e01.Text = "0";
            }
            else { startax_e01.Text = PrcExternalAxisE1Label.Content.ToString(); }

            if (PrcExternalAxisE2Label.Content.ToString().Equals("NaN"))
            {
                startax_e02.Text = "0";
            }
            else { startax_e02.Text = PrcExternalAxisE2Label.Content.ToString(); }

            if (PrcExternalAxisE3Label.Content.ToString().Equals("NaN"))
            {
                startax_e03.Text = "0";
            }
            else { startax_e03.Text = PrcExternalAxisE3Label.Content.ToString(); }

            if (PrcExternalAxisE4Label.Content.ToString().Equals("NaN"))
            {
                startax_e04.Text = "0";
            }
            else { startax_e04.Text = PrcExternalAxisE4Label.Content.ToString(); }
        }




    }
}
