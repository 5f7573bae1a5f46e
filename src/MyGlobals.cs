namespace ProjectMap
{
    using System.Collections.Generic;
    using System.IO;
    using System.Net.Http;
    using System.Windows;

    /// <summary>
    /// Values shared by the window, its dialogs and the methods behind them.
    /// </summary>
    public static class MyGlobals
    {
        // Last accepted text of each number box, with its caret and selection
        public static string curPIDValue, curBufferValue, curSizeWValue, curSizeHValue, curDPIValue;
        public static int curPIDPos, curBufferPos, curSizeWPos, curSizeHPos, curDPIPos;
        public static int curPIDSelLength, curBufferSelLength, curSizeWSelLength, curSizeHSelLength, curDPISelLength;
        public static bool skiptriggerPID, skiptriggerBuffer, skiptriggerSizeW, skiptriggerSizeH, skiptriggerDPI;

        public static string prevPIDValue;
        public static string PIDValueGenerated;

        // The project's features as GetLocations read them: each point or line's attributes, and
        // its geometry at the same index (longitude, latitude)
        public static List<Point> PointList = new List<Point>();
        public static List<Dictionary<string, string>> PointAttList = new List<Dictionary<string, string>>();
        public static List<Point> PointLocPointsList = new List<Point>();
        public static List<Dictionary<string, string>> LinearAttList = new List<Dictionary<string, string>>();
        public static List<List<Point>> LinearLocPointsList = new List<List<Point>>();

        // The selected locations' points, and their GIS IDs as a URL-encoded filter
        public static List<Point> selPointList = new List<Point>();
        public static string selGISIDs;

        public static MemoryStream basemapMS;
        public static MemoryStream projectmapMS;
        public static string ImageSavedname;
        public static string KMZSavedname;

        // KMZ colours as "#AARRGGBB"
        public static string KMZPointColor;
        public static string KMZLinearColor;

        public static bool isPWInitialized;
        public static bool isPWLogedIn;

        public static List<TIMSAttribute> gotTIMSPointAttr;
        public static List<TIMSAttribute> gotTIMSLinearAttr;

        public static string AppName = "ProjectMap";
        public static string AppVersion;

        // Measurement Protocol values of each usage event
        public static string googleVersion = "1";
        public static string googleTrackingID = "UA-00000000-1";
        public static string googleT = "event";
        public static string googleAppStandard = "CADD Standards Applications";

        public static readonly HttpClient client = new HttpClient();
    }
}
