using System;
using System.Windows;

namespace JallaRia.Win.GUI
{
    /// <summary>Asks for the licence kind and the requester's name, institution and mail; the machine id is this computer's name.</summary>
    public partial class PRC_LicenseRequest_Window : Window
    {
        public PRC_LicenseRequest_Window()
        {
            InitializeComponent();
            getmachineidbox.Text = Environment.MachineName;
        }

        void ok_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
