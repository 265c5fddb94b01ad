using System;
using System.Collections.Specialized;
using System.Globalization;
using FenbeRa.WWPlugins.Feeds;
using WorldWind;
using Xunit;

namespace Feeds.Tests
{
    public class ViewTests
    {
        private const string Tokens = "?lat={lat}&long={long}&n={north}&s={south}&e={east}&w={west}";

        /// <summary>
        /// Loads a feed whose URL holds every token, with the camera aimed as given, and returns
        /// the query that the served feed receives.
        /// </summary>
        private static NameValueCollection RequestedView(double lat, double lon, double altitude)
        {
            using (FeedServer server = new FeedServer(FeedServer.Rss()))
            {
                Host.Save(true, Host.Feed("View", server.Url + Tokens, true, -1));
                CultureInfo culture = CultureInfo.DefaultThreadCurrentCulture;
                // A comma as the decimal mark on the loading thread, to see that the URL keeps
                // points.
                CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("de-DE");
                try
                {
                    Host.Run(delegate
                    {
                        Host host = Host.Load(lat, lon, altitude);
                        Host.WaitFor(() => server.Count == 1);
                        host.Unload();
                    });
                }
                finally
                {
                    CultureInfo.DefaultThreadCurrentCulture = culture;
                }
                return server.Requests[0].QueryString;
            }
        }

        private static float Value(NameValueCollection query, string name)
        {
            return float.Parse(query[name], CultureInfo.InvariantCulture);
        }

        [Fact]
        public void NearViewSendsTheCameraAndABoxAroundIt()
        {
            // From 500 km with a 45 degree view, the corners lie about 1.9 degrees away.
            NameValueCollection query = RequestedView(-10.5, 20.25, 500000);
            Assert.Equal("-10.5", query["lat"]);
            Assert.Equal("20.25", query["long"]);
            Assert.InRange(Value(query, "n"), -10.5 + 1.8, -10.5 + 2);
            Assert.InRange(Value(query, "s"), -10.5 - 2, -10.5 - 1.8);
            Assert.InRange(Value(query, "e"), 20.25 + 1.8, 20.25 + 2.1);
            Assert.InRange(Value(query, "w"), 20.25 - 2.1, 20.25 - 1.8);
        }

        [Fact]
        public void FarViewFallsBackToAFixedRange()
        {
            // South of the equator: 50 - 70 and -50 + 70 give -20 to 20, and the camera below
            // -20 makes the south bound -90. Longitudes 175 ± 70 wrap to 105 and -115: the box
            // crosses the dateline from west 105 to east -115.
            NameValueCollection query = RequestedView(-50, 175, 30000000);
            Assert.Equal(new[] { "20", "-90", "-115", "105" }, new[] { query["n"], query["s"], query["e"], query["w"] });

            DrawArgs drawArgs = new DrawArgs();
            drawArgs.WorldCamera.SetPosition(60, -175, 30000000);
            Calculations.LatLongBox box = Calculations.GetLatLongBox(drawArgs);
            Assert.Equal(new[] { 90f, -10f, -105f, 115f }, new[] { box.North, box.South, box.East, box.West });
        }

        [Fact]
        public void LatLongBoxSettersRefuseOutOfRangeValues()
        {
            Calculations.LatLongBox box = new Calculations.LatLongBox();
            box.North = 90;
            box.South = -90;
            box.East = 180;
            box.West = -180;
            Assert.Throws<ArgumentOutOfRangeException>(() => box.North = 90.5f);
            Assert.Throws<ArgumentOutOfRangeException>(() => box.South = -90.5f);
            Assert.Throws<ArgumentOutOfRangeException>(() => box.East = 180.5f);
            Assert.Throws<ArgumentOutOfRangeException>(() => box.West = -180.5f);
            Assert.Equal(new[] { 90f, -90f, 180f, -180f }, new[] { box.North, box.South, box.East, box.West });
        }
    }
}
