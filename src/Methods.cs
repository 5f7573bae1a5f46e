/*
 * Checks number-box text, grows the selected points into a buffered bounding box, downloads the
 * basemap and the project overlay as PNG exports into MyGlobals' streams, keeps the KMZ attribute
 * marks in an XML file beside the executable, and builds the KMZ. All state is shared through
 * MyGlobals. selPointList must hold points before getBoundary, and selGISIDs must be set before
 * getProjectMap. getKMZ needs the lists GetLocations fills, both gotTIMS lists and both colours.
 */
namespace ProjectMap
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Windows;
    using System.Xml.Linq;
    using ProjectMap.Properties;

    /// <summary>
    /// The work behind the window: input rules, the map images, the KMZ and its attribute list.
    /// </summary>
    public class Methods
    {
        private static readonly string AttributesFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TIMSAttributes.xml");
        private static readonly XNamespace kml = "http://www.opengis.net/kml/2.2";

        // Digits only; an empty box is allowed so that a value can be cleared and typed again
        public bool IsTextAllowed(string text)
        {
            // Compares each character with the ASCII range, so '-', spaces and other scripts'
            // digits fail; All on an empty string is true, which is how an empty box passes.
            return text.All(c => c >= '0' && c <= '9');
        }

        // The extent of the selected points grown by buffer miles on every side, as "xmin,ymin,xmax,ymax"
        public string getBoundary(string buffer)
        {
            // Min and Max throw on an empty selPointList. A degree of latitude is taken as 69
            // miles, and a degree of longitude shrinks with the cosine of the middle latitude: a
            // buffer of 3 near 35.88° gives dLat about 0.0435 and dLon about 0.0537.
            double ymin = MyGlobals.selPointList.Min(p => p.Y), ymax = MyGlobals.selPointList.Max(p => p.Y);
            double dLat = Convert.ToDouble(buffer, CultureInfo.InvariantCulture) / 69;
            double dLon = dLat / Math.Cos((ymin + ymax) / 2 * Math.PI / 180);
            double[] box = { MyGlobals.selPointList.Min(p => p.X) - dLon, ymin - dLat, MyGlobals.selPointList.Max(p => p.X) + dLon, ymax + dLat };
            // Invariant culture keeps a decimal point, since commas already separate the four
            // numbers.
            return string.Join(",", box.Select(v => v.ToString(CultureInfo.InvariantCulture)));
        }

        public void getBasemap(string bbox, string dpi, string width, string height)
        {
            MyGlobals.basemapMS = Export(Settings.Default.BasemapServiceURL, bbox, dpi, width, height, "");
        }

        // The project's points and lines over a transparent background, limited to the PID's selected locations
        public void getProjectMap(string pid, string dpi, string bbox, string width, string height)
        {
            // Encoded where clause used for both layers: PID_NBR=pid AND (selGISIDs).
            string definition = "PID_NBR%3D" + pid + "+AND+%28" + MyGlobals.selGISIDs + "%29";
            MyGlobals.projectmapMS = Export(Settings.Default.TIMSMapServiceURL, bbox, dpi, width, height,
                "&transparent=true&layers=show:0,1&layerDefs=0:" + definition + ";1:" + definition);
        }

        private static MemoryStream Export(string service, string bbox, string dpi, string width, string height, string options)
        {
            // The pieces are joined unencoded, so callers must pass URL-ready text; bboxSR 4326
            // reads the box as longitude/latitude.
            string url = service + "/export?bbox=" + bbox + "&bboxSR=4326&size=" + width + "," + height + "&dpi=" + dpi + "&format=png" + options + "&f=image";
            // Blocks until the download ends; a failed request throws from Result as an
            // AggregateException.
            return new MemoryStream(MyGlobals.client.GetByteArrayAsync(url).Result);
        }

        public List<TIMSAttribute> getTIMSPointsAttributes()
        {
            return ReadAttributes("Point");
        }

        public List<TIMSAttribute> getTIMSLinearAttributes()
        {
            return ReadAttributes("Linear");
        }

        private static List<TIMSAttribute> ReadAttributes(string layer)
        {
            // Reads the file afresh on each call, so each caller gets its own list; a missing
            // layer element or a missing KMZ attribute throws.
            return XDocument.Load(AttributesFile).Root.Element(layer).Elements("Attribute")
                .Select(a => new TIMSAttribute { propName = (string)a.Attribute("Name"), propInKMZ = (bool)a.Attribute("KMZ") }).ToList();
        }

        // Writes back which attributes the KMZ carries
        public void setTIMSAttributes(List<TIMSAttribute> pointAttr, List<TIMSAttribute> linearAttr)
        {
            XDocument doc = XDocument.Load(AttributesFile);
            // Each entry is matched by Name within its own layer; First throws if the file lacks
            // that name.
            foreach (var layer in new[] { Tuple.Create("Point", pointAttr), Tuple.Create("Linear", linearAttr) })
                foreach (TIMSAttribute attr in layer.Item2)
                    doc.Root.Element(layer.Item1).Elements().First(a => (string)a.Attribute("Name") == attr.propName).SetAttributeValue("KMZ", attr.propInKMZ);
            doc.Save(AttributesFile);
        }

        // Builds C:\Temp\<pid>.kmz from the features GetLocations loaded, in the chosen colours
        public void getKMZ(string pid)
        {
            string folder = @"C:\Temp\" + pid;
            string kmzFile = @"C:\Temp\" + pid + ".kmz";
            Directory.CreateDirectory(folder);

            XElement document = new XElement(kml + "Document", new XElement(kml + "name", pid),
                new XElement(kml + "Style", new XAttribute("id", "point"),
                    new XElement(kml + "IconStyle", new XElement(kml + "color", KmlColor(MyGlobals.KMZPointColor)))),
                new XElement(kml + "Style", new XAttribute("id", "linear"),
                    new XElement(kml + "LineStyle", new XElement(kml + "color", KmlColor(MyGlobals.KMZLinearColor)), new XElement(kml + "width", 3))));
            // Attributes and geometry are paired by index, so their lists must match in length and
            // order; points are written before lines.
            for (int i = 0; i < MyGlobals.PointAttList.Count; i++)
                document.Add(Placemark("point", MyGlobals.PointAttList[i], MyGlobals.gotTIMSPointAttr,
                    new XElement(kml + "Point", Coordinates(new[] { MyGlobals.PointLocPointsList[i] }))));
            for (int i = 0; i < MyGlobals.LinearAttList.Count; i++)
                document.Add(Placemark("linear", MyGlobals.LinearAttList[i], MyGlobals.gotTIMSLinearAttr,
                    new XElement(kml + "LineString", Coordinates(MyGlobals.LinearLocPointsList[i]))));
            new XDocument(new XElement(kml + "kml", document)).Save(Path.Combine(folder, "doc.kml"));

            // CreateFromDirectory throws if the target already exists, so an older KMZ of this PID
            // is deleted first.
            File.Delete(kmzFile);
            ZipFile.CreateFromDirectory(folder, kmzFile);
            Directory.Delete(folder, true);
        }

        // Named by its GIS ID; the description lists the attributes marked for the KMZ
        private static XElement Placemark(string style, Dictionary<string, string> attributes, List<TIMSAttribute> marks, XElement geometry)
        {
            // Lines follow the order of the marks list, and marked names the feature lacks are
            // skipped; a feature without GIS_ID throws on the next line.
            var lines = marks.Where(m => m.propInKMZ && attributes.ContainsKey(m.propName)).Select(m => m.propName + ": " + attributes[m.propName]);
            return new XElement(kml + "Placemark", new XElement(kml + "name", attributes["GIS_ID"]),
                new XElement(kml + "description", string.Join("<br>", lines)), new XElement(kml + "styleUrl", "#" + style), geometry);
        }

        private static XElement Coordinates(IEnumerable<Point> points)
        {
            // Invariant culture keeps a point decimal: (-97.4205, 35.8790) becomes
            // "-97.4205,35.879"; vertices are separated by spaces.
            return new XElement(kml + "coordinates", string.Join(" ", points.Select(p =>
                p.X.ToString(CultureInfo.InvariantCulture) + "," + p.Y.ToString(CultureInfo.InvariantCulture))));
        }

        // "#AARRGGBB" in KML's order, "aabbggrr"
        private static string KmlColor(string argb)
        {
            // Picks alpha, blue, green and red by position: "#FF1E90FF" gives "ffff901e".
            return (argb.Substring(1, 2) + argb.Substring(7, 2) + argb.Substring(5, 2) + argb.Substring(3, 2)).ToLowerInvariant();
        }
    }
}
