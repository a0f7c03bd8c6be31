/*
 * Handles the main window's two licensing buttons. One sends the entered e-mail address to the
 * licensing library to request a license and shows any returned text. The other reads a chosen
 * .reg file, has the library convert it, writes the result to the library's license data path and
 * resets the shared last-check time.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Win32;
using LorvaLin;
using System.Linq;
using System.IO;

namespace JallaRia.Win.GUI
{
    public partial class KUKAprc_GUI : Window
    {
        private async void PRC_RequestLicenseBTN_Click(object sender, RoutedEventArgs e)
        {
            // An empty address only triggers a warning, and no request is sent.
            if (licemail.Text.Length > 0)
            {
                var result = await LorvaLin.PRC_Methods.LicensingMethods.PRC_RequestLicense(licemail.Text);
                // A null result shows no message.
                if (result != null)
                    MessageBox.Show(result);
            }
            else
                MessageBox.Show("Please enter an eMail address.", "KUKA|prc Licensing Warning", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private async void PRC_LoadLicenseBTN_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog openFileDialog1 = new OpenFileDialog()
            {
                InitialDirectory = @"c:\",
                Filter = "reg files (*.reg)|*.reg",
                RestoreDirectory = true
            };

            if (openFileDialog1.ShowDialog() == true)
            {
                try
                {
                    var result = await LorvaLin.PRC_Methods.LicensingMethods.PRC_ConvertLicense(File.ReadAllText(openFileDialog1.FileName));
                    // Overwrites any license data already at that path.
                    File.WriteAllText(LorvaLin.PRC_Static.PRC_LicenseCheck.licensedatapath, result);
                    // Sets the shared last-checked time to a fixed past value instead of the
                    // current time.
                    LorvaLin.PRC_Static.PRC_LastChecked.time = new DateTime(1986, 1, 23, 15, 0, 0);
                    MessageBox.Show("The license file has been copied. You may need to restart your base software for it to take effect.");
                }
                catch (Exception Ex)
                {
                    // If the read or the conversion throws, nothing is written.
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + Ex.Message);
                }
            }
        }
    }
}
