namespace ProjectMap
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for About.xaml: the program's name and version
    /// </summary>
    public partial class About : Window
    {
        public About()
        {
            this.InitializeComponent();
            txtName.Text = MyGlobals.AppName;
            txtVersion.Text = "Version " + MyGlobals.AppVersion;
        }
    }
}
