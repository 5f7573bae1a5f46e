using System;
using System.Net;
using System.Net.Sockets;
using ProjectMap;
using ProjectMap.Properties;
using Xunit;

// The tests share MyGlobals, as the window and its methods do, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ProjectMap.Tests
{
    // The TIMS replacement, started once on a free loopback port, with the settings pointed at it
    internal static class Tims
    {
        private static readonly Lazy<string> services = new Lazy<string>(() =>
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            TimsServer.TimsServer.Start("http://127.0.0.1:" + port + "/");
            return "http://127.0.0.1:" + port + "/arcgis/rest/services/";
        });

        // Loads a PID's locations as txtPID_LostFocus does: the lists cleared, then GetLocations(null)
        public static void LoadPID(string pid)
        {
            Settings.Default.TIMSMapServiceURL = services.Value + "TIMS/MapServer";
            Settings.Default.BasemapServiceURL = services.Value + "World_Street_Map/MapServer";
            MyGlobals.curPIDValue = pid;
            MyGlobals.PointAttList.Clear();
            MyGlobals.PointLocPointsList.Clear();
            MyGlobals.LinearAttList.Clear();
            MyGlobals.LinearLocPointsList.Clear();
            MyGlobals.selPointList.Clear();
            ProjLocations.Instance.GetLocations(null);
        }
    }
}
