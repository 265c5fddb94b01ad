/*
 * Drives the feeds plugin end to end through the Host helper: Host.Save writes the settings,
 * Host.Load starts the plugin inside Host.Run, and the tests then act on its layers, keys and
 * context menu. Host.Saved reads back what Unload stored, and a second Load checks that the stored
 * state survives a restart. Each FeedServer serves the same one-item RSS body and counts its
 * requests, so a feed counts as running when its server's count keeps growing. Every test unloads
 * the host before its Run delegate ends.
 */
using System.Linq;
using System.Windows.Forms;
using FenbeRa.WWPlugins.Feeds;
using Xunit;

namespace Feeds.Tests
{
    public class PluginTests
    {
        /// <summary>
        /// One item with coordinates, so a loaded feed shows exactly one icon, which the tests wait
        /// for as ChildObjects.Count == 1.
        /// </summary>
        private static readonly string Body = FeedServer.Rss(FeedServer.Item("A", "1", "2"));

        [Fact]
        public void LoadShowsTheSavedLayersAndStartsOnlyTheFeedsThatAreOn()
        {
            using (FeedServer on = new FeedServer(Body))
            using (FeedServer off = new FeedServer(Body))
            {
                // The leading true switches the outer Feeds layer on. A last argument of -1 gives
                // a feed that loads once, while 1 makes it reload again and again, as the request
                // counts in these tests show.
                Host.Save(true, Host.Feed("On", on.Url, true, -1), Host.Feed("Off", off.Url, false, -1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    Assert.Equal("Feeds", host.FeedsLayer.Name);
                    Assert.True(host.FeedsLayer.IsOn);
                    Assert.Equal(new[] { "On", "Off" }, host.FeedsLayer.ChildObjects.Cast<FeedLayer>().Select(l => l.Name));
                    Assert.True(host.Layer(0).IsOn);
                    Assert.False(host.Layer(1).IsOn);
                    Host.WaitFor(() => host.Layer(0).ChildObjects.Count == 1);
                    // Gives a stray request to the Off server time to arrive before asserting that
                    // none came.
                    Host.Pump(0.5);
                    Assert.Equal(0, off.Count);
                    host.Unload();
                });
            }
        }

        [Fact]
        public void KeyFTurnsAllFeedsOffAndOnAndIsSaved()
        {
            using (FeedServer server = new FeedServer(Body))
            {
                Host.Save(true, Host.Feed("Timed", server.Url, true, 1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    // Two requests prove the timed feed is reloading before the key is pressed.
                    Host.WaitFor(() => server.Count >= 2);

                    host.PressKey('f');
                    Assert.False(host.FeedsLayer.IsOn);
                    // A load already running may still reach the server.
                    Host.Pump(0.5);
                    // The count is taken after the settling pump, so a growing count over the next
                    // two seconds could only come from reloads still scheduled.
                    int count = server.Count;
                    Host.Pump(2);
                    Assert.Equal(count, server.Count);

                    // The capital F is expected to leave the layer off, not to toggle it back on.
                    host.PressKey('F');
                    Assert.False(host.FeedsLayer.IsOn);
                    host.Unload();
                    // Unload stores the layer's off state.
                    Assert.False(Host.Saved().FeedsLayerIsOn);

                    // The reloaded host starts with the layer off, so this 'f' turns it on and new
                    // requests must follow.
                    host = Host.Load();
                    host.PressKey('f');
                    Assert.True(host.FeedsLayer.IsOn);
                    Host.WaitFor(() => server.Count > count);
                    host.Unload();
                    Assert.True(Host.Saved().FeedsLayerIsOn);
                });
            }
        }

        [Fact]
        public void FeedCheckboxStartsAndStopsThatFeedAloneAndIsSaved()
        {
            using (FeedServer first = new FeedServer(Body))
            using (FeedServer second = new FeedServer(Body))
            {
                Host.Save(true, Host.Feed("First", first.Url, true, 1), Host.Feed("Second", second.Url, false, 1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    Host.WaitFor(() => first.Count >= 1);

                    // Each checkbox acts on its own feed: First stops and Second starts while the
                    // outer layer stays on.
                    host.Layer(0).IsOn = false;
                    host.Layer(1).IsOn = true;
                    // Two requests show that Second both started and keeps reloading.
                    Host.WaitFor(() => second.Count >= 2);
                    Host.Pump(0.5);
                    int count = first.Count;
                    Host.Pump(2);
                    Assert.Equal(count, first.Count);
                    host.Unload();

                    // The saved list keeps the order given to Save, so the flags read First then
                    // Second.
                    Assert.Equal(new[] { false, true }, Host.Saved().FeedList.Cast<Feed>().Select(f => f.IsOn));
                });
            }
        }

        [Fact]
        public void AddedFeedLoadsAtOnceAndIsThereAfterARestart()
        {
            using (FeedServer server = new FeedServer(Body))
            {
                // With no feeds saved, the added feed becomes the first child layer.
                Host.ClearSettings();
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    ContextMenu menu = new ContextMenu();
                    host.FeedsLayer.BuildContextMenu(menu);
                    // The first menu item opens AddFeedForm, and the test fills in the Feed shown
                    // in its PropertyGrid as a user would.
                    menu.MenuItems[0].PerformClick();
                    AddFeedForm form = Application.OpenForms.OfType<AddFeedForm>().Single();
                    Feed feed = (Feed)form.Controls.OfType<PropertyGrid>().Single().SelectedObject;
                    feed.Name = "Added";
                    feed.Url = server.Url;
                    form.AcceptButton.PerformClick();

                    Assert.Equal("Added", host.Layer(0).Name);
                    Host.WaitFor(() => host.Layer(0).ChildObjects.Count == 1);
                    Assert.Empty(Application.OpenForms.OfType<AddFeedForm>());
                    host.Unload();

                    host = Host.Load();
                    Assert.Equal(server.Url, host.Layer(0).Feed.Url);
                    host.Unload();
                });
            }
        }

        [Fact]
        public void AboutItemShowsTheDialog()
        {
            Host.Save(false);
            Host.Run(delegate
            {
                Host host = Host.Load();
                string text = null;
                // The About box holds up the menu click until it closes, so this timer reads the
                // label and presses the accept button from inside that wait; Tick returns early
                // until the box is open.
                Timer timer = new Timer();
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    AboutBox box = Application.OpenForms.OfType<AboutBox>().FirstOrDefault();
                    if (box == null) return;
                    text = box.Controls.OfType<Label>().Single().Text;
                    box.AcceptButton.PerformClick();
                };
                timer.Start();
                ContextMenu menu = new ContextMenu();
                host.FeedsLayer.BuildContextMenu(menu);
                menu.MenuItems[1].PerformClick();
                timer.Stop();
                Assert.Contains("FenbeRa.WWPlugins.Feeds", text);
                Assert.Contains("Version", text);
                host.Unload();
            });
        }

        [Fact]
        public void RestartRestoresEveryOnOffState()
        {
            using (FeedServer server = new FeedServer(Body))
            {
                Host.Save(true, Host.Feed("A", server.Url, true, -1), Host.Feed("B", server.Url, false, -1));
                Host.Run(delegate
                {
                    Host host = Host.Load();
                    host.Layer(0).IsOn = false;
                    host.Layer(1).IsOn = true;
                    // The outer layer is switched off after the children change, so the reload
                    // checks all three flags separately.
                    host.FeedsLayer.IsOn = false;
                    host.Unload();

                    host = Host.Load();
                    Assert.False(host.FeedsLayer.IsOn);
                    Assert.False(host.Layer(0).IsOn);
                    Assert.True(host.Layer(1).IsOn);
                    host.Unload();
                });
            }
        }
    }
}
