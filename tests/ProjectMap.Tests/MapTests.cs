/*
 * Selects locations 1001 and 1101 of PID 24680 and checks the buffered box against the same
 * formula worked by hand. It then fetches both images with that box and checks that each is 500 by
 * 400, read from the stream's start.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ProjectMap.Tests
{
    public class MapTests
    {
        [Fact]
        public void GenerateMapBoxesTheSelectedLocationsAndFetchesBothImages()
        {
            Tims.LoadPID("24680");
            // As btnGenerateMap_Click selects locations 1001 and 1101
            foreach (Location loc in ProjLocations.Instance.ProjectLocations.Where(l => l.propGISID != "1002"))
                MyGlobals.selPointList.AddRange(loc.propPoints);
            MyGlobals.selGISIDs = "GIS_ID%3D1001+OR+GIS_ID%3D1101";
            var methods = new Methods();

            double[] box = methods.getBoundary("3").Split(',').Select(double.Parse).ToArray();

            // The selected latitudes run from 35.8761 to 35.8831, and the longitudes from -97.4380
            // to -97.3810.
            double dLat = 3.0 / 69, dLon = dLat / Math.Cos((35.8761 + 35.8831) / 2 * Math.PI / 180);
            Assert.Equal(new[] { -97.4380 - dLon, 35.8761 - dLat, -97.3810 + dLon, 35.8831 + dLat }, box, new Near());

            methods.getBasemap(string.Join(",", box), "200", "500", "400");
            methods.getProjectMap("24680", "200", string.Join(",", box), "500", "400");
            foreach (var stream in new[] { MyGlobals.basemapMS, MyGlobals.projectmapMS })
            {
                // Position 0 lets Image.FromStream read from the first byte.
                Assert.Equal(0, stream.Position);
                using (Image image = Image.FromStream(stream))
                    Assert.Equal(new Size(500, 400), image.Size);
            }
        }

        private class Near : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-9;
            /// <summary>
            /// A constant hash keeps near values from being split apart by hashing.
            /// </summary>
            public int GetHashCode(double value) => 0;
        }
    }
}
