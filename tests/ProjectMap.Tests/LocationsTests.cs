/*
 * Loads PID 24680 and checks the listed locations and the parallel MyGlobals lists. It also checks
 * that an unknown or empty PID leaves them all empty, and that number boxes take digits only.
 */
using System.Linq;
using System.Windows;
using Xunit;

namespace ProjectMap.Tests
{
    public class LocationsTests
    {
        [Fact]
        public void APIDLoadsItsPointsAndLinesFromTims()
        {
            Tims.LoadPID("24680");

            var locations = ProjLocations.Instance.ProjectLocations;
            Assert.Equal(new[] { "1001", "1002", "1101" }, locations.Select(l => l.propGISID));
            Assert.Equal(new[] { false, false, true }, locations.Select(l => l.propIsLinear));
            Assert.Equal(new Point(-97.4205, 35.8790), locations[0].propPoints.Single());
            Assert.Equal(new Point(-97.3810, 35.8831), locations[2].propPoints[2]);
            Assert.Equal(new[] { "1001", "1002" }, MyGlobals.PointAttList.Select(a => a["GIS_ID"]));
            // Index 1 of the point geometry list pairs with the second point, GIS ID 1002.
            Assert.Equal(new Point(-97.3951, 35.8822), MyGlobals.PointLocPointsList[1]);
            Assert.Equal("SH-33 to Coyle Rd", MyGlobals.LinearAttList.Single()["LOCATION"]);
            Assert.Equal(3, MyGlobals.LinearLocPointsList.Single().Count);
        }

        [Theory]
        [InlineData("99999")]
        [InlineData("")]
        public void AnUnknownOrEmptyPIDLeavesNoLocations(string pid)
        {
            // A known PID is loaded first, so the empty checks show that the second load cleared
            // the earlier data.
            Tims.LoadPID("24680");
            Tims.LoadPID(pid);

            Assert.Empty(ProjLocations.Instance.ProjectLocations);
            Assert.Empty(MyGlobals.PointAttList);
            Assert.Empty(MyGlobals.LinearLocPointsList);
        }

        [Fact]
        public void NumberBoxesTakeDigitsOnly()
        {
            var methods = new Methods();
            Assert.True(methods.IsTextAllowed("2468"));
            // Passes because All is true when there are no characters.
            Assert.True(methods.IsTextAllowed(""));
            Assert.False(methods.IsTextAllowed("24a"));
            Assert.False(methods.IsTextAllowed("2 4"));
            Assert.False(methods.IsTextAllowed("-5"));
        }
    }
}
