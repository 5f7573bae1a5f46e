/*
 * Builds the KMZ for PID 24680 with the attribute marks from the attributes file and two fixed
 * colours. It then reads doc.kml back out of the archive and checks placemark order, coordinates,
 * colours and descriptions.
 */
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ProjectMap.Tests
{
    public class KMZTests
    {
        [Fact]
        public void SaveKMZWritesEachFeatureInItsColourWithTheMarkedAttributes()
        {
            var methods = new Methods();
            // The marks come from the attributes file, so its content decides what the description
            // checks expect.
            MyGlobals.gotTIMSPointAttr = methods.getTIMSPointsAttributes();
            MyGlobals.gotTIMSLinearAttr = methods.getTIMSLinearAttributes();
            Tims.LoadPID("24680");
            // As btnKMZ_Click hands on the pickers' colours (DodgerBlue, and red at half alpha)
            MyGlobals.KMZPointColor = "#FF1E90FF";
            MyGlobals.KMZLinearColor = "#80FF0000";
            string kmzFile = @"C:\Temp\24680.kmz";

            methods.getKMZ("24680");

            XDocument kml;
            using (ZipArchive zip = ZipFile.OpenRead(kmzFile))
            using (Stream doc = zip.GetEntry("doc.kml").Open())
                kml = XDocument.Load(doc);
            // Deleted before the asserts, so a failing check leaves no KMZ behind.
            File.Delete(kmzFile);
            XNamespace ns = "http://www.opengis.net/kml/2.2";
            var placemarks = kml.Descendants(ns + "Placemark").ToList();
            // Points come before lines, each in the order the loops read them.
            Assert.Equal(new[] { "1001", "1002", "1101" }, placemarks.Select(p => (string)p.Element(ns + "name")));
            // 35.8790 prints as 35.879.
            Assert.Equal("-97.4205,35.879", (string)placemarks[0].Descendants(ns + "coordinates").Single());
            Assert.Equal(3, ((string)placemarks[2].Element(ns + "LineString").Element(ns + "coordinates")).Split(' ').Length);
            // #FF1E90FF becomes ffff901e and #80FF0000 becomes 800000ff, with the point style
            // first.
            Assert.Equal(new[] { "ffff901e", "800000ff" }, kml.Descendants(ns + "color").Select(c => (string)c));

            // COUNTY is unmarked in both layers, LOCATION in the point layer only
            string point = (string)placemarks[0].Element(ns + "description");
            string line = (string)placemarks[2].Element(ns + "description");
            Assert.Contains("WORK_TYPE: Bridge rehabilitation", point);
            Assert.DoesNotContain("COUNTY", point);
            Assert.DoesNotContain("LOCATION", point);
            Assert.Contains("LOCATION: SH-33 to Coyle Rd", line);
            Assert.DoesNotContain("COUNTY", line);
        }
    }
}
