namespace ProjectMap
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using GA;
    using MicroStationDGN;
    using Microsoft.VisualBasic;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow:  Window
    {
        // Connect to user32.dll to get window info
        [DllImport("user32.dll")]
        public static extern int SetWindowLong(HandleRef hWnd, int nIndex, HandleRef dwNewLong);

        public MainWindow()
        {
            this.InitializeComponent();
        }

        private void Window_Initialized(object sender, EventArgs e)
        {
        AssemblyInfo asmInfo = new AssemblyInfo();
        MyGlobals.AppVersion = MyGlobals.AppName + "." + asmInfo.AssemblyVersion;

        // Application Open
        if (GAMethods.sendAnalyticsCheck())
        {
            try
            {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "Open");

                // The open event is posted synchronously through Wait(), so startup waits for the
                // reply. Any failure, including no network, is swallowed by the empty catch so the
                // window still opens.
                MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).Wait();
            }
            catch { }
        }

        // These flags must be false before the defaults below are assigned. Otherwise each
        // TextChanged would return early, and the cur...Value fields would never receive "20",
        // "500" and "200".
        MyGlobals.skiptriggerPID = false;
        MyGlobals.skiptriggerBuffer = false;
        MyGlobals.skiptriggerSizeW = false;
        MyGlobals.skiptriggerSizeH = false;

        // Each assignment fires its TextChanged handler, which validates the text and stores it as
        // the last accepted value. Map generation reads those stored values, not the boxes.
        txtBuffer.Text = "20";
        txtSizeW.Text = "500";
        txtSizeH.Text = "500";
        txtDPI.Text = "200";

        MyGlobals.isPWInitialized = false;
        MyGlobals.isPWLogedIn = false;

        // Everything stays disabled until a PID with at least one location has been loaded on lost
        // focus.
        btnSave.IsEnabled = false;
        btnKMZ.IsEnabled = false;
        btnAttach.IsEnabled = false;
        btnGenerateMap.IsEnabled = false;

        ColorPickerPoint.SelectedColor = System.Windows.Media.Colors.Green;
        ColorPickerLinear.SelectedColor = System.Windows.Media.Colors.Green;


        // Load Attributes XML
        Methods mymethod = new Methods();
        // The point and linear attribute lists are loaded once at startup and kept in MyGlobals
        // for later use.
        MyGlobals.gotTIMSPointAttr = mymethod.getTIMSPointsAttributes();
        MyGlobals.gotTIMSLinearAttr = mymethod.getTIMSLinearAttributes();

    }

        private void Window_Loaded(object sender, RoutedEventArgs e)
    {
    }

        // Command button to view / edit Default values
        private void DialogSettings_Click(object sender, RoutedEventArgs e)
    {
            dlgDefaults dlgD = new dlgDefaults();
            dlgD.ShowDialog();
    }

        // Command button to set attributes for KMZ structure output
        private void KMZSettings_Click(object sender, RoutedEventArgs e)
    {
            KMZSettings kmzS = new KMZSettings();
            kmzS.ShowDialog();
    }

        // Send to User Documentation (ext pdf)
        private void MenuItemPDF_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "HelpDoc");

            // The post is not awaited, so the click continues at once. ConfigureAwait(false) on an
            // unawaited task has no effect on this thread.
            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        // On .NET Framework, Process.Start with a URL hands it to the shell, which opens the
        // default browser.
        System.Diagnostics.Process.Start("https://ftp.roads-agency.example/pub/CADD/Standards/Applications/Docs/ProjectMap.pdf");

    }

        // Send to User Documentation (video)
        private void MenuItemVideo_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "HelpVideo");

            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        System.Diagnostics.Process.Start("https://ftp.roads-agency.example/pub/CADD/Links/ProjectMap.html");
    }

        // Launch About Window (isolated in a dll)
        private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "AboutDlg");

            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        About AboutDlg = new About();
        AboutDlg.ShowDialog();
    }

        // **********************************  Start Main Window TextBox Click Events ************************************//
        // Main Window button Click Events
        private void txtPID_SelectionChanged(object sender, RoutedEventArgs e)
    {
        // update cursor focus each time the cursor moves on the text box
        MyGlobals.curPIDPos = txtPID.SelectionStart;
        MyGlobals.curPIDSelLength = txtPID.SelectionLength;
    }


    // ------>  Buffer <------- //
    private void txtBuffer_SelectionChanged(object sender, RoutedEventArgs e)
    {
        // update cursor focus each time the cursor moves on the text box
        MyGlobals.curBufferPos = txtBuffer.SelectionStart;
        MyGlobals.curBufferSelLength = txtBuffer.SelectionLength;
    }

    // ------>  Width <------- //
    private void txtSizeW_SelectionChanged(object sender, RoutedEventArgs e)
    {
        // update cursor focus each time the cursor moves on the text box
        MyGlobals.curSizeWPos = txtSizeW.SelectionStart;
        MyGlobals.curSizeWSelLength = txtSizeW.SelectionLength;
    }

    // ------>  Height <------- //
    private void txtSizeH_SelectionChanged(object sender, RoutedEventArgs e)
    {
        // update cursor focus each time the cursor moves on the text box
        MyGlobals.curSizeHPos = txtSizeH.SelectionStart;
        MyGlobals.curSizeHSelLength = txtSizeH.SelectionLength;
    }

    // ------>  DPI <------- //
    private void txtDPI_SelectionChanged(object sender, RoutedEventArgs e)
    {
        // update cursor focus each time the cursor moves on the text box
        MyGlobals.curDPIPos = txtDPI.SelectionStart;
        MyGlobals.curDPISelLength = txtDPI.SelectionLength;
    }

    // ************************************Start Main Window TextBox Text Changed Events ************************************//

    // ------> PID <--------- //
    private void txtPID_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        Methods mymethod = new Methods();

        // The flag is set while this handler writes to the box itself. Without it, the restore
        // would re-enter here and overwrite the saved value and caret.
        if (MyGlobals.skiptriggerPID)
        return;


        if (!mymethod.IsTextAllowed(txtPID.Text))
        {
            // Rejected text is replaced by the last accepted value. The caret and selection go
            // back to where they were last recorded.
            MyGlobals.skiptriggerPID = true;
            txtPID.Text = MyGlobals.curPIDValue;
            txtPID.SelectionStart = MyGlobals.curPIDPos;
            txtPID.SelectionLength = MyGlobals.curPIDSelLength;
            MyGlobals.skiptriggerPID = false;
        }

        else
        {
            // Only text that passes IsTextAllowed becomes the remembered value, so the box can
            // always be rolled back to a valid state.
            MyGlobals.curPIDValue = txtPID.Text;
            MyGlobals.curPIDPos = txtPID.SelectionStart;
            MyGlobals.curPIDSelLength = txtPID.SelectionLength;
        }
    }


    // ------>  Buffer <--------- //
    private void txtBuffer_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {

        Methods mymethod = new Methods();

        if (MyGlobals.skiptriggerBuffer)
        return;


        if (!mymethod.IsTextAllowed(txtBuffer.Text))
        {
            MyGlobals.skiptriggerBuffer = true;
            txtBuffer.Text = MyGlobals.curBufferValue;
            txtBuffer.SelectionStart = MyGlobals.curBufferPos;
            txtBuffer.SelectionLength = MyGlobals.curBufferSelLength;
            MyGlobals.skiptriggerBuffer = false;
        }

        else
        {
            MyGlobals.curBufferValue = txtBuffer.Text;
            MyGlobals.curBufferPos = txtBuffer.SelectionStart;
            MyGlobals.curBufferSelLength = txtBuffer.SelectionLength;
        }
    }

    // ------>  Size W <--------- //
    private void txtSizeW_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {

        Methods mymethod = new Methods();

        if (MyGlobals.skiptriggerSizeW)
        return;


        if (!mymethod.IsTextAllowed(txtSizeW.Text))
        {
            MyGlobals.skiptriggerSizeW = true;
            txtSizeW.Text = MyGlobals.curSizeWValue;
            txtSizeW.SelectionStart = MyGlobals.curSizeWPos;
            txtSizeW.SelectionLength = MyGlobals.curSizeWSelLength;
            MyGlobals.skiptriggerSizeW = false;
        }

        else
        {
            MyGlobals.curSizeWValue = txtSizeW.Text;
            MyGlobals.curSizeWPos = txtSizeW.SelectionStart;
            MyGlobals.curSizeWSelLength = txtSizeW.SelectionLength;
        }
    }

    // ------>  Size H <--------- //
    private void txtSizeH_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {
        Methods mymethod = new Methods();

        if (MyGlobals.skiptriggerSizeH)
        return;


        if (!mymethod.IsTextAllowed(txtSizeH.Text))
        {
            MyGlobals.skiptriggerSizeH = true;
            txtSizeH.Text = MyGlobals.curSizeHValue;
            txtSizeH.SelectionStart = MyGlobals.curSizeHPos;
            txtSizeH.SelectionLength = MyGlobals.curSizeHSelLength;
            MyGlobals.skiptriggerSizeH = false;
        }

        else
        {
            MyGlobals.curSizeHValue = txtSizeH.Text;
            MyGlobals.curSizeHPos = txtSizeH.SelectionStart;
            MyGlobals.curSizeHSelLength = txtSizeH.SelectionLength;
        }
    }

    // ------>  DPI <--------- //
    private void txtDPI_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
    {

        Methods mymethod = new Methods();

        if (MyGlobals.skiptriggerDPI)
        return;


        if (!mymethod.IsTextAllowed(txtDPI.Text))
        {
            MyGlobals.skiptriggerDPI = true;
            txtDPI.Text = MyGlobals.curDPIValue;
            txtDPI.SelectionStart = MyGlobals.curDPIPos;
            txtDPI.SelectionLength = MyGlobals.curDPISelLength;
            MyGlobals.skiptriggerDPI = false;
        }

        else
        {
            MyGlobals.curDPIValue = txtDPI.Text;
            MyGlobals.curDPIPos = txtDPI.SelectionStart;
            MyGlobals.curDPISelLength = txtDPI.SelectionLength;
        }
    }

    // Use the DataObject.Pasting Handler
    private void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
    {
        // Only plain string data may be pasted; files, images and other formats are cancelled. A
        // pasted string is checked on its own, before it is merged with the existing text.
        if (e.DataObject.GetDataPresent(typeof(string)))
        {
            Methods mymethod = new Methods();

            string text = (string)e.DataObject.GetData(typeof(string));
            if (!mymethod.IsTextAllowed(text))
            e.CancelCommand();
        }

        else e.CancelCommand();
    }

    // ---->  PID Value <-----
    private void txtPID_LostFocus(object sender, RoutedEventArgs e)
    {
        // Leaving the box without changing the PID does not trigger another location load.
        if (MyGlobals.prevPIDValue == txtPID.Text)
        return;


        MyGlobals.prevPIDValue = txtPID.Text;

        // Wait Cursor while loading
        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;


        // Init and reload
        MyGlobals.PointList.Clear();
        MyGlobals.PointAttList.Clear();
        MyGlobals.PointLocPointsList.Clear();
        MyGlobals.LinearAttList.Clear();
        MyGlobals.LinearLocPointsList.Clear();

        // The selected points belong to the previous PID, so they are dropped before the new
        // locations load.
        MyGlobals.selPointList.Clear();

        // The XAML provider is pointed at the shared ProjLocations instance and made the
        // DataContext. This is how the list box and the total-count label bind to
        // ProjectLocations.
        if (MyObjectDataProvider != null)
        MyObjectDataProvider.ObjectInstance = ProjLocations.Instance;

        this.DataContext = MyObjectDataProvider;
        ProjLocations.Instance.GetLocations(null);


        if (ProjLocations.Instance.ProjectLocations.Count > 0)
        {
            btnGenerateMap.IsEnabled = true;

            // set the intial universal reference value here
            MyGlobals.PIDValueGenerated = MyGlobals.curPIDValue;
            // KMZ export builds from PIDValueGenerated, so it is enabled in the same step that
            // sets that value.
            btnKMZ.IsEnabled = true;
        }
        else
        {
            btnGenerateMap.IsEnabled = false;
            btnKMZ.IsEnabled = false;
        }

        Mouse.OverrideCursor = null;
    }   // txtPID_Lostfocus

    // ********************************** Start Location List ***********************************//
    private System.Windows.Data.ObjectDataProvider MyObjectDataProvider
        { get { return this.TryFindResource("ProjLoc") as System.Windows.Data.ObjectDataProvider; } }
    //   Basically a pointer I used to identify an existing resource dynamically. To put it in code-behind,
    //   it will be something like: System.Windows.Data.ObjectDataProvider myObjectDataProvider =
    //   this.Resources["ProjLoc"] as System.Windows.Data.ObjectDataProvider;
    // ********************************** End Location List ***********************************//


    // **********************************  Start Command Buttons ************************************//

        private void btnGenerateMap_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "GenerateMap");

            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;


        Methods mymethod = new Methods();

        // Clear out previous values
        MyGlobals.selPointList.Clear();
        // Resetting to null lets the loop below start a new string, because null plus a string
        // concatenates as an empty string.
        MyGlobals.selGISIDs = null;

        if (lboxLocations.SelectedItems.Count > 0)
        {
            foreach (var loc in lboxLocations.SelectedItems)
            {
                Location myLoc = (Location)loc;
                foreach (var pt in myLoc.propPoints)
                {
                    MyGlobals.selPointList.Add(pt);
                }

                // Builds a URL-encoded filter: "%3D" is "=" and "+OR+" is " OR ". For example, GIS
                // IDs 12 and 34 give "GIS_ID%3D12+OR+GIS_ID%3D34+OR+" before trimming.
                MyGlobals.selGISIDs = MyGlobals.selGISIDs + "GIS_ID%3D" + myLoc.propGISID + "+OR+";
            }
            // Drops the trailing four characters "+OR+". This runs only when at least one location
            // is selected, so the string is long enough.
            MyGlobals.selGISIDs = MyGlobals.selGISIDs.Substring(0, MyGlobals.selGISIDs.Length - 4);
        }
    else
    {
            // The wait cursor is reset before the message box appears, so it is not left spinning
            // over it.
            Mouse.OverrideCursor = null;
        MessageBox.Show("Please select location(s)!");
        return;
    }

        string bbox = mymethod.getBoundary(MyGlobals.curBufferValue);

        // Both requests use the same box, DPI, width and height. That way the overlay lines up
        // pixel for pixel with the basemap when imgMap2 is stacked over imgMap in the same grid
        // cell.
        mymethod.getBasemap(bbox, MyGlobals.curDPIValue, MyGlobals.curSizeWValue, MyGlobals.curSizeHValue);
        mymethod.getProjectMap(MyGlobals.curPIDValue, MyGlobals.curDPIValue, bbox, MyGlobals.curSizeWValue, MyGlobals.curSizeHValue);

        BitmapImage bitmap = new BitmapImage();
        bitmap.BeginInit();
        bitmap.StreamSource = MyGlobals.basemapMS;
        bitmap.EndInit();
        imgMap.Source = bitmap;

        BitmapImage bitmap2 = new BitmapImage();
        bitmap2.BeginInit();
        bitmap2.StreamSource = MyGlobals.projectmapMS;
        bitmap2.EndInit();
        imgMap2.Source = bitmap2;

        // set the  universal reference value here
        MyGlobals.PIDValueGenerated = MyGlobals.curPIDValue;
        btnSave.IsEnabled = true;

        // Attach works from the saved image name set by Save, not from the freshly generated
        // streams.
        btnAttach.IsEnabled = false;

        Mouse.OverrideCursor = null;

    }

        // Save
        private void btnSave_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "SaveImage");

            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        // gets selected basemap and ProjectMap, combines.

        DirMethods mymethod = new DirMethods();
        // Get Save As name

        Window window = Window.GetWindow(this);
        string fname = mymethod.getSaveLoc(window, "Image files (*.png)|*.png", "ProjectLocationMap.png");

        // A null name from getSaveLoc is treated as a cancel; nothing is drawn or written.
        if (fname == null) return;
        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

        System.Drawing.Image img = System.Drawing.Bitmap.FromStream(MyGlobals.basemapMS);
        System.Drawing.Image img2 = System.Drawing.Bitmap.FromStream(MyGlobals.projectmapMS);
        // Reset pointer for reading back....
        MyGlobals.basemapMS.Seek(0, System.IO.SeekOrigin.Begin);
        MyGlobals.projectmapMS.Seek(0, System.IO.SeekOrigin.Begin);

        // The overlay and the canvas get the same resolution. DrawImage at a point sizes each
        // image by its own DPI, and matching values keep the overlay the same size as the canvas.
        System.Drawing.Bitmap bm2 = new System.Drawing.Bitmap(img2);
        bm2.SetResolution(Convert.ToInt32(MyGlobals.curDPIValue), Convert.ToInt32(MyGlobals.curDPIValue));
        // The canvas takes the basemap's pixel size. With the default 500 by 500 settings, both
        // layers should cover it exactly.
        System.Drawing.Bitmap bmFinMap = new System.Drawing.Bitmap(img.Width, img.Height);
        bmFinMap.SetResolution(Convert.ToInt32(MyGlobals.curDPIValue), Convert.ToInt32(MyGlobals.curDPIValue));

        // Save basemap and Map into a new image file
        using (System.Drawing.Graphics graphicsImage = System.Drawing.Graphics.FromImage(bmFinMap))
        {
            // Drawing order matters: the basemap goes first and the project overlay on top.
            // Swapping them would hide the overlay.
            graphicsImage.DrawImage(img, 0, 0);
            graphicsImage.DrawImage(bm2, 0, 0);
            bmFinMap.Save(fname);
        }
        img.Dispose(); img2.Dispose(); bm2.Dispose(); bmFinMap.Dispose();


        // Set Save name
        MyGlobals.ImageSavedname = fname;
        btnAttach.IsEnabled = true;


        // Finish
        MessageBox.Show("Process Complete");
        Mouse.OverrideCursor = null;
    }

        // Save KMZ
        private void btnKMZ_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "SaveKMZ");

            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        //Setup by getting the selected directory....
        DirMethods mymethod = new DirMethods();
        // Get Save As name

        Window window = Window.GetWindow(this);
        string fname = mymethod.getSaveLoc(window, "Google Earth (*.kmz)|*.kmz", MyGlobals.curPIDValue + "_ProjectLocations.kmz");

        if (fname == null) return;
        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

        // Create a temporary subdirectory to assemble KMZ zip file before saving
        Methods mymethod2 = new Methods();
        MyGlobals.KMZPointColor = ColorPickerPoint.SelectedColor.ToString();
        MyGlobals.KMZLinearColor = ColorPickerLinear.SelectedColor.ToString();
        // getKMZ is given the PID the map was generated from, not whatever is in the box now. Its
        // result is expected at C:\Temp\<PID>.kmz.
        mymethod2.getKMZ(MyGlobals.PIDValueGenerated);


        // File.Move throws if the destination exists, so an existing file picked in the dialog is
        // deleted first.
        if (File.Exists(fname))
        {
            File.Delete(fname);
        }

        File.Move(@"C:\Temp\" + MyGlobals.PIDValueGenerated + ".kmz", fname);


        // Set Save name
        MyGlobals.KMZSavedname = fname;


        // Finish
        MessageBox.Show("Process Complete");
        Mouse.OverrideCursor = null;
    }

        // Attach image to MicroStation
        private void btnAttach_Click(object sender, RoutedEventArgs e)
    {
            if (GAMethods.sendAnalyticsCheck())
        {
            // this gets an HTTPValue so it can disable Analytics if not accessible
            var form = GA.GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "AttachImage");

            MyGlobals.client.PostAsync("https://www.google-analytics.com/collect", form).ConfigureAwait(false);
        }
        //get XY actual as pt 1 and pt 2 using cell range..and 25 x 25 seed

        dynamic MicroStationApp;
        MicroStationDGN.Application MSApp;
        MicroStationDGN.Point3d pt1, pt2;

        // GetObject with only a class name connects to a MicroStation session that is already
        // running. It throws if none is running.
        MicroStationApp = Interaction.GetObject(Class: "MicroStationDGN.ApplicationObjectConnector");

        MSApp = MicroStationApp.Application;

        // These fallback corners give a 10 by 10 square whose top-left is the origin. They are
        // used only when no TITLE cell is found.
        pt1.X = 0;
        pt1.Y = 0;
        pt1.Z = 0;
        pt2.X = 10;
        pt2.Y = -10;
        pt2.Z = 0;


        ElementScanCriteria scn = new ElementScanCriteria();
        scn.ExcludeAllTypes();
        scn.IncludeType(MsdElementType.msdElementTypeCellHeader);
        ModelReference mdl = MSApp.ActiveModelReference;
        ElementEnumerator ee = mdl.Scan(scn);
        // The scan only returns cell headers. The loop stops at the first one whose name contains
        // "TITLE".
        while (ee.MoveNext())
        {
            if (ee.Current.AsCellElement.Name.Contains("TITLE"))
            {
                MicroStationDGN.Point3d org;
                MicroStationDGN.Element cell;
                cell = ee.Current;
                org = cell.AsCellElement.Origin;
                // The image corners are fixed offsets from the title cell origin. Width is 9.4 -
                // 2.6 = 6.8 and height is 20.9 - 14.1 = 6.8, so the image always fills a 6.8
                // square.
                pt1.X = org.X + 2.6;
                pt1.Y = org.Y + 20.9;
                pt2.X = org.X + 9.4;
                pt2.Y = org.Y + 14.1;
                break;
            }
        }

        // Interactive attach waits for two data points. pt1 is the upper-left corner and pt2 the
        // lower-right, and they are sent in that order.
        MSApp.CadInputQueue.SendCommand("raster attach interactive " + MyGlobals.ImageSavedname);
        // Point1
        MSApp.CadInputQueue.SendDataPoint(ref pt1);
        // Point2
        MSApp.CadInputQueue.SendDataPoint(ref pt2);


    }

        private void Window_Closed(object sender, EventArgs e)
    {
        try
        {
            // Closing sits inside try because the streams are only filled after a map has been
            // generated. On a null stream, the exception is swallowed.
            MyGlobals.basemapMS.Close();
            MyGlobals.projectmapMS.Close();
        
        }
        catch (Exception)
        { }
    }





}
}
