/*
 * Checks how feed items become icons, how timed feeds send conditional requests and replace their
 * icons only when the content changes, how load failures are logged under the feed's name, and
 * that RssFeed.Read parses an RSS 1.0 RDF document. Most tests save one or two feeds, load the
 * host and wait on icon counts or server request counts. The last test calls RssFeed.Read on a web
 * request directly, without the host.
 */
using System;
using System.IO;
using System.Net;
using FenbeRa.WWPlugins.Feeds;
using Rss;
using Xunit;

namespace Feeds.Tests
{
    public class RssTests
    {
        [Fact]
        public void LoadGivesAnIconPerItemWithTitleAndCoordinates()
        {
            // Four items: a full one, one without coordinates, one without a title and one without
            // a link; only the first and the last become icons.
            string body = FeedServer.Rss(
                "<item><title>Quake</title><description><![CDATA[<b>M 5.1</b> near <i>A</i>]]></description>"
                    + "<link>http://example.org/quake</link><geo:lat>10.5</geo:lat><geo:long>-20.25</geo:long></item>",
                "<item><title>No place</title></item>",
                "<item><geo:lat>1</geo:lat><geo:long>2</geo:long></item>",
                FeedServer.Item("No link", "-33.9", "151.2"));
            using (FeedServer server = new FeedServer(body))
            {
                Host.Save(true, Host.Feed("Quakes", server.Url, true, -1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    Host.WaitFor(() => host.Layer(0).ChildObjects.Count > 0);
                    Assert.Equal(2, host.Layer(0).ChildObjects.Count);

                    WorldWind.Renderable.Icon icon = host.Icon(0, 0);
                    Assert.Equal("Quake", icon.Name);
                    Assert.Equal(10.5, icon.Latitude);
                    Assert.Equal(-20.25, icon.Longitude);
                    // HTML tags are stripped, so "<b>M 5.1</b> near <i>A</i>" reads "M 5.1 near
                    // A".
                    Assert.Equal("M 5.1 near A", icon.Description);
                    Assert.Equal("http://example.org/quake", icon.ClickableActionURL);
                    Assert.Equal(Path.Combine(FeedsPlugin.Folder, "feed.png"), icon.TextureFileName);
                    Assert.True(File.Exists(icon.TextureFileName));

                    icon = host.Icon(0, 1);
                    Assert.Equal("No link", icon.Name);
                    // An item without a link gets a null click URL.
                    Assert.Null(icon.ClickableActionURL);
                    host.Unload();
                });
            }
        }

        [Fact]
        public void RefreshAsksConditionallyKeepsItemsOn304AndReplacesThemWhenChanged()
        {
            using (FeedServer timed = new FeedServer(FeedServer.Rss(FeedServer.Item("Old", "1", "1"))))
            using (FeedServer once = new FeedServer(FeedServer.Rss(FeedServer.Item("Once", "1", "1"))))
            {
                // A fresh log file, so its contents only reflect this run.
                string log = Host.NewLog();
                // With the ETag set, Requests[1], the first reload, must carry If-None-Match "v1".
                // After three requests the icons are still "Old" and nothing is logged for Timed,
                // so the conditional reply is not treated as an error.
                timed.ETag = "\"v1\"";
                Host.Save(true, Host.Feed("Timed", timed.Url, true, 1), Host.Feed("Once", once.Url, true, -1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    Host.WaitFor(() => timed.Count >= 3);
                    Assert.Equal("\"v1\"", timed.Requests[1].Headers["If-None-Match"]);
                    Assert.Equal("Old", host.Icon(0, 0).Name);
                    Assert.False(File.Exists(log) && File.ReadAllText(log).Contains("Timed: "));

                    // The new ETag no longer matches, so the next reload fetches the full body and
                    // replaces one icon with two.
                    timed.Body = FeedServer.Rss(FeedServer.Item("New", "1", "1"), FeedServer.Item("Newer", "2", "2"));
                    timed.ETag = "\"v2\"";
                    Host.WaitFor(() => host.Layer(0).ChildObjects.Count == 2);
                    Assert.Equal("New", (host.Icon(0, 0)).Name);
                    // The -1 feed stays at a single request while the other reloads.
                    Assert.Equal(1, once.Count);
                    host.Unload();
                });
            }
        }

        [Fact]
        public void ErrorKeepsTheIconsAndLogsTheFeedName()
        {
            string log = Host.NewLog();
            using (FeedServer server = new FeedServer(FeedServer.Rss(FeedServer.Item("Kept", "1", "1"))))
            {
                Host.Save(true, Host.Feed("Broken", server.Url, true, 1),
                    Host.Feed("Unreachable", "http://127.0.0.1:" + FeedServer.FreePort() + "/", true, -1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    Host.WaitFor(() => host.Layer(0).ChildObjects.Count == 1);
                    // Truncated XML makes every later reload fail to parse.
                    server.Body = "<rss><channel><item>";
                    int count = server.Count;
                    // More than one new request means at least one reload of the broken body has
                    // finished, and the short pump lets its handling settle.
                    Host.WaitFor(() => server.Count > count + 1);
                    Host.Pump(0.3);
                    Assert.Equal("Kept", (host.Icon(0, 0)).Name);
                    host.Unload();
                });
            }
            // The log is read only after the host has unloaded; each failure is written as the
            // feed name followed by ": ".
            string text = File.ReadAllText(log);
            Assert.Contains("Broken: ", text);
            Assert.Contains("Unreachable: ", text);
        }

        [Fact]
        public void ReadTakesTheItemsOfAnRdfChannel()
        {
            // In RDF the items are siblings of the channel, not its children, yet Read files them
            // under the single channel.
            string body = "<?xml version=\"1.0\"?><rdf:RDF xmlns:rdf=\"http://www.w3.org/1999/02/22-rdf-syntax-ns#\""
                + " xmlns=\"http://purl.org/rss/1.0/\" xmlns:geo=\"http://www.w3.org/2003/01/geo/wgs84_pos#\">"
                + "<channel rdf:about=\"x\"><title>Channel</title><link>http://example.org/</link></channel>"
                + "<item rdf:about=\"a\"><title>A</title><link>http://example.org/a</link><geo:lat>-1.5</geo:lat><geo:long>2.5</geo:long></item>"
                + "<item rdf:about=\"b\"><title>B</title></item></rdf:RDF>";
            using (FeedServer server = new FeedServer(body))
            {
                RssFeed feed = RssFeed.Read((HttpWebRequest)WebRequest.Create(server.Url));
                Assert.Single(feed.Channels);
                RssItemCollection items = feed.Channels[0].Items;
                Assert.Equal(2, items.Count);
                Assert.Equal("A", items[0].Title);
                Assert.Equal(-1.5f, items[0].Latitude);
                Assert.Equal(2.5f, items[0].Longitude);
                Assert.Equal(new Uri("http://example.org/a"), items[0].Link);
                // A missing link yields the shared RssDefault.Uri instance and missing coordinates
                // yield RssDefault.Float, not nulls.
                Assert.Same(RssDefault.Uri, items[1].Link);
                Assert.Equal(RssDefault.Float, items[1].Latitude);
            }
        }
    }
}
