namespace ProjectMap
{
    using System.Collections.Generic;
    using System.Windows;

    /// <summary>
    /// Interaction logic for KMZSettings.xaml: which TIMS attributes the KMZ placemarks carry
    /// </summary>
    public partial class KMZSettings : Window
    {
        // Copies of the attribute file's lists, so that closing without OK leaves the program's lists as they were
        private readonly List<TIMSAttribute> pointAttr, linearAttr;

        public KMZSettings()
        {
            this.InitializeComponent();
            Methods mymethod = new Methods();
            lboxPointAttr.ItemsSource = pointAttr = mymethod.getTIMSPointsAttributes();
            lboxLinearAttr.ItemsSource = linearAttr = mymethod.getTIMSLinearAttributes();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            new Methods().setTIMSAttributes(pointAttr, linearAttr);
            MyGlobals.gotTIMSPointAttr = pointAttr;
            MyGlobals.gotTIMSLinearAttr = linearAttr;
            DialogResult = true;
        }
    }
}
