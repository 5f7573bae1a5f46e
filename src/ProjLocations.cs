/*
 * Queries the map service's point and line layers for one PID and turns each feature into a
 * Location in a shared, bindable collection. Each feature's attributes and geometry are also
 * appended to MyGlobals' lists at matching indexes for getKMZ. All access goes through the single
 * Instance.
 */
namespace ProjectMap
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using Newtonsoft.Json.Linq;
    using ProjectMap.Properties;

    /// <summary>
    /// The locations of the project whose PID was entered, as the TIMS map service has them.
    /// </summary>
    public class ProjLocations
    {
        public static ProjLocations Instance { get; } = new ProjLocations();

        public ObservableCollection<Location> ProjectLocations { get; } = new ObservableCollection<Location>();

        // Loads the points (layer 0) and lines (layer 1) of the PID, or of the PID box when pid is null
        public void GetLocations(string pid)
        {
            // A null pid falls back to the PID box. The collection is cleared even when the PID is
            // empty; in that case no query is sent and nothing stays listed.
            pid = pid ?? MyGlobals.curPIDValue;
            ProjectLocations.Clear();
            if (string.IsNullOrEmpty(pid))
                return;

            foreach (JToken feature in QueryLayer(0, pid))
            {
                Point point = new Point((double)feature["geometry"]["x"], (double)feature["geometry"]["y"]);
                AddLocation(feature, new List<Point> { point }, false);
                MyGlobals.PointAttList.Add(Attributes(feature));
                MyGlobals.PointLocPointsList.Add(point);
            }
            foreach (JToken feature in QueryLayer(1, pid))
            {
                // All paths of a multi-part line are flattened into one vertex list.
                List<Point> points = feature["geometry"]["paths"].SelectMany(path => path)
                    .Select(xy => new Point((double)xy[0], (double)xy[1])).ToList();
                AddLocation(feature, points, true);
                MyGlobals.LinearAttList.Add(Attributes(feature));
                MyGlobals.LinearLocPointsList.Add(points);
            }
        }

        private static IEnumerable<JToken> QueryLayer(int layer, string pid)
        {
            // outSR=4326 returns longitude/latitude; a response without "features" counts as no
            // features.
            string url = Settings.Default.TIMSMapServiceURL + "/" + layer + "/query?where=PID_NBR%3D" + pid + "&outFields=*&outSR=4326&f=json";
            return JObject.Parse(MyGlobals.client.GetStringAsync(url).Result)["features"] ?? new JArray();
        }

        private void AddLocation(JToken feature, List<Point> points, bool isLinear)
        {
            ProjectLocations.Add(new Location { propGISID = (string)feature["attributes"]["GIS_ID"], propPoints = points, propIsLinear = isLinear });
        }

        private static Dictionary<string, string> Attributes(JToken feature)
        {
            // Every attribute value becomes a string, numbers included; JSON nulls stay null.
            return ((JObject)feature["attributes"]).Properties().ToDictionary(p => p.Name, p => (string)p.Value);
        }
    }
}
