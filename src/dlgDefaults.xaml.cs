/*
 * Fills the boxes from the saved settings; on OK it writes them back and saves them, and closing
 * any other way changes nothing.
 */
namespace ProjectMap
{
    using System.Windows;
    using ProjectMap.Properties;

    /// <summary>
    /// Interaction logic for dlgDefaults.xaml: shows the settings and saves them on OK
    /// </summary>
    public partial class dlgDefaults : Window
    {
        public dlgDefaults()
        {
            this.InitializeComponent();
            txtTIMSMapServiceURL.Text = Settings.Default.TIMSMapServiceURL;
            txtBasemapServiceURL.Text = Settings.Default.BasemapServiceURL;
            chkSendAnalytics.IsChecked = Settings.Default.SendAnalytics;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            Settings.Default.TIMSMapServiceURL = txtTIMSMapServiceURL.Text;
            Settings.Default.BasemapServiceURL = txtBasemapServiceURL.Text;
            // An indeterminate checkbox (null) counts as off.
            Settings.Default.SendAnalytics = chkSendAnalytics.IsChecked == true;
            // Without Save, the new values last only until the program exits.
            Settings.Default.Save();
            DialogResult = true;
        }
    }
}
