using System.Windows;
using LorvaLin.PRC_Classes;

namespace JallaRia.Win.GUI
{
    /// <summary>The kinds of licence that can be requested.</summary>
    public enum PRC_LicenseType { Admin, NativeCode, PTP, RoboFacing, UserFriendly, Eval }

    /// <summary>Shows who requests which licence; Continue confirms the request.</summary>
    public partial class PRC_Account_Window : Window
    {
        public PRC_Account_Window(PRC_LicenseType type, PRC_LicenseData data)
        {
            InitializeComponent();
            summary.Text = $"{type} licence for {data.name} ({data.institution}, {data.email}), machine {data.id}, until {data.date}.";
        }

        void ok_Click(object sender, RoutedEventArgs e) => DialogResult = true;
    }
}
