/*
 * Builds the form for one usage event and reads it back field by field. It checks each value and
 * that the client id stays the same between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using GA;
using Xunit;

namespace ProjectMap.Tests
{
    public class AnalyticsTests
    {
        [Fact]
        public void AnEventCarriesTheHitTheWindowDescribes()
        {
            // AppVersion starts null in MyGlobals, so the test gives it a value to compare
            // against.
            MyGlobals.AppVersion = "ProjectMap.1.0.0.0";

            HttpContent form = GAMethods.getHTTPvalue(MyGlobals.googleVersion, MyGlobals.googleTrackingID, MyGlobals.googleT, MyGlobals.googleAppStandard, MyGlobals.AppName, MyGlobals.AppVersion, "GenerateMap");

            var fields = Fields(form);
            Assert.Equal("1", fields["v"]);
            Assert.Equal(MyGlobals.googleTrackingID, fields["tid"]);
            Assert.Equal("event", fields["t"]);
            Assert.Equal(MyGlobals.googleAppStandard, fields["ec"]);
            Assert.Equal("GenerateMap", fields["ea"]);
            Assert.Equal("ProjectMap", fields["an"]);
            Assert.Equal("ProjectMap.1.0.0.0", fields["av"]);
            // The same client id at every hit
            Assert.Equal(fields["cid"], Fields(GAMethods.getHTTPvalue("1", "t", "event", "c", "a", "v", "Open"))["cid"]);
        }

        private static Dictionary<string, string> Fields(HttpContent form)
        {
            // Form encoding writes spaces as '+', so they are restored before unescaping; doing it
            // in this order keeps an encoded %2B a '+'. "CADD Standards Applications" therefore
            // comes back as written.
            return form.ReadAsStringAsync().Result.Split('&').Select(field => field.Split('='))
                .ToDictionary(pair => pair[0], pair => Uri.UnescapeDataString(pair[1].Replace('+', ' ')));
        }
    }
}
