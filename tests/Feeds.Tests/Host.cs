/*
 * FeedServer answers HTTP on a loopback port from a background thread and records each request it
 * receives. It serves the current Body, or 304 when If-None-Match equals ETag. Host runs every
 * test's main window and plug-in on one shared STA thread with its own message loop. Tests pass
 * their steps to Run, which executes them on that thread and rethrows any failure on the test
 * thread. Save, ClearSettings and Saved write, delete and read the plug-in's user settings under a
 * temporary folder. Inside Run, Load builds a window and loads the plug-in, while WaitFor and Pump
 * keep the message loop turning so that timers and posted completions fire.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FenbeRa.WWPlugins.Feeds;
using WorldWind;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Feeds.Tests
{
    /// <summary>
    /// Serves one feed on 127.0.0.1 and records the requests: answers 304 when the request
    /// carries the current ETag.
    /// </summary>
    public sealed class FeedServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        /// <summary>
        /// Volatile so that a test can swap the body between requests and the serving thread reads
        /// the new value.
        /// </summary>
        public volatile string Body;
        /// <summary>
        /// Null turns off conditional answers: no ETag header is sent and no request gets 304.
        /// </summary>
        public volatile string ETag;
        /// <summary>
        /// Filled by the serving thread, so it is read under a lock on itself, as Count does.
        /// </summary>
        public readonly List<HttpListenerRequest> Requests = new List<HttpListenerRequest>();

        public FeedServer(string body)
        {
            Body = body;
            // HttpListener prefixes must end in a slash.
            Url = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            // A background thread does not keep the test process alive, and Dispose ends it by
            // closing the listener.
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public static int FreePort()
        {
            // Port 0 lets the system pick an unused port, which is read back and then freed for
            // HttpListener.
            TcpListener tcp = new TcpListener(IPAddress.Loopback, 0);
            tcp.Start();
            int port = ((IPEndPoint)tcp.LocalEndpoint).Port;
            tcp.Stop();
            return port;
        }

        public int Count
        {
            get { lock (Requests) return Requests.Count; }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                // Closing the listener makes GetContext throw one of these, which ends the loop.
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                lock (Requests) Requests.Add(context.Request);
                // ETag is read once, so the check and the header use the same value even if a test
                // changes it meanwhile.
                string eTag = ETag;
                // Exact string match. If ETag is "v1", a request carrying If-None-Match "v1" gets
                // 304 with no body, and any other or missing header gets the full body plus the
                // ETag.
                if (eTag != null && context.Request.Headers["If-None-Match"] == eTag)
                {
                    context.Response.StatusCode = 304;
                }
                else
                {
                    if (eTag != null) context.Response.AddHeader("ETag", eTag);
                    byte[] bytes = Encoding.UTF8.GetBytes(Body);
                    context.Response.ContentType = "application/rss+xml";
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                }
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// Wraps the items in an RSS 2.0 channel that declares the geo prefix that Item uses.
        /// </summary>
        public static string Rss(params string[] items)
        {
            return "<?xml version=\"1.0\"?><rss version=\"2.0\" xmlns:geo=\"http://www.w3.org/2003/01/geo/wgs84_pos#\"><channel><title>t</title>"
                + string.Join("", items) + "</channel></rss>";
        }

        public static string Item(string title, string lat, string lon)
        {
            // Values are inserted as given, without XML escaping: a lat of abc gives geo:lat text
            // that cannot be parsed as a float.
            return "<item><title>" + title + "</title><geo:lat>" + lat + "</geo:lat><geo:long>" + lon + "</geo:long></item>";
        }
    }

    /// <summary>
    /// Does the host's part in a test: a main window on a thread of its own with a Windows Forms
    /// message loop, the plug-in loaded into it from the saved settings.
    /// </summary>
    public sealed class Host
    {
        public MainApplication Application;
        public FeedsPlugin Plugin;

        /// <summary>
        /// Mono keeps user settings below XDG_DATA_HOME: the tests keep theirs apart.
        /// </summary>
        private static readonly string SettingsFolder = Path.Combine(Path.GetTempPath(), "Feeds.Tests." + Guid.NewGuid());
        /// <summary>
        /// Declared after SettingsFolder because static initializers run in text order, so the
        /// folder path is set before StartUiThread puts it into XDG_DATA_HOME.
        /// </summary>
        private static readonly Control ui = StartUiThread();

        /// <summary>
        /// One thread runs every test's window: Mono posts all background work's completions to the
        /// thread that first made a Windows Forms synchronization context.
        /// </summary>
        private static Control StartUiThread()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SettingsFolder);
            Control control = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread thread = new Thread(delegate ()
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                control = new Control();
                // Creating the handle binds the control to this thread, so Invoke on it runs
                // delegates here.
                control.CreateControl();
                // Set before Application.Run is called. Invoke calls made before the loop starts
                // wait as queued messages on the handle and run once the loop starts.
                ready.Set();
                System.Windows.Forms.Application.Run();
            });
            thread.IsBackground = true;
            // Windows Forms needs an STA thread for its UI.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.WaitOne();
            return control;
        }

        public static void Run(Action body)
        {
            Exception error = null;
            // Invoke blocks until the body has run on the UI thread. The exception is caught there
            // and rethrown on the test thread as the inner exception, so xunit reports it.
            ui.Invoke(new MethodInvoker(delegate
            {
                try { body(); }
                catch (Exception e) { error = e; }
            }));
            if (error != null) throw new Exception("On the UI thread", error);
        }

        /// <summary>
        /// Saves the settings that the next load reads.
        /// </summary>
        public static void Save(bool feedsLayerIsOn, params Feed[] feeds)
        {
            FenbeRa.WWPlugins.Feeds.Properties.Settings settings = new FenbeRa.WWPlugins.Feeds.Properties.Settings();
            // A fresh PluginSettings replaces whatever was stored, so feeds saved earlier are
            // dropped.
            settings.PluginSettings = new PluginSettings();
            settings.PluginSettings.FeedsLayerIsOn = feedsLayerIsOn;
            settings.PluginSettings.FeedList = new ArrayList(feeds);
            settings.Save();
        }

        /// <summary>
        /// Deletes the saved settings, as before a first run.
        /// </summary>
        public static void ClearSettings()
        {
            // Removes every saved settings file under the folder, so new Settings objects fall
            // back to the default value.
            if (Directory.Exists(SettingsFolder)) Directory.Delete(SettingsFolder, true);
        }

        public static PluginSettings Saved()
        {
            // A new Settings object reads what is stored on disk, not what the loaded plug-in
            // holds in memory.
            return new FenbeRa.WWPlugins.Feeds.Properties.Settings().PluginSettings;
        }

        public static Feed Feed(string name, string url, bool isOn, int refreshInterval)
        {
            Feed feed = new Feed(name, url, FeedType.RSS, FenbeRa.WWPlugins.Feeds.Properties.Resources.DefaultIcon);
            feed.IsOn = isOn;
            feed.RefreshInterval = refreshInterval;
            return feed;
        }

        public static Host Load(double lat = 0, double lon = 0, double altitude = 10000000)
        {
            Host host = new Host();
            host.Application = new MainApplication();
            // The camera is placed before PluginLoad, so it is already aimed when the plug-in's
            // Load runs.
            host.Application.WorldWindow.DrawArgs.WorldCamera.SetPosition(lat, lon, altitude);
            host.Application.Show();
            host.Plugin = new FeedsPlugin();
            // The test run's folder holds the plug-in's files; the plug-in's own assembly may be a
            // shadow copy.
            host.Plugin.PluginLoad(host.Application, AppDomain.CurrentDomain.BaseDirectory);
            return host;
        }

        public void Unload()
        {
            // The plug-in is unloaded first. Close then raises FormClosing, which stops the
            // window's sync timer.
            Plugin.PluginUnload();
            Application.Close();
        }

        public FeedsLayer FeedsLayer
        {
            // Expects the Feeds layer to be the world's first child. An empty list throws
            // ArgumentOutOfRangeException, and any other type fails the cast.
            get { return (FeedsLayer)Application.WorldWindow.CurrentWorld.RenderableObjects.ChildObjects[0]; }
        }

        public FeedLayer Layer(int index)
        {
            return (FeedLayer)FeedsLayer.ChildObjects[index];
        }

        public WorldWind.Renderable.Icon Icon(int layer, int index)
        {
            return (WorldWind.Renderable.Icon)Layer(layer).ChildObjects[index];
        }

        /// <summary>
        /// The plug-in's log, deleted.
        /// </summary>
        public static string NewLog()
        {
            // File.Delete does nothing when the file is absent, so either way the test starts with
            // no log.
            string log = Path.Combine(Path.GetTempPath(), FenbeRa.WWPlugins.Feeds.Properties.Resources.LogFile);
            File.Delete(log);
            return log;
        }

        public void PressKey(char key)
        {
            // OnKeyPress is protected on Control, so it is reached by reflection. It raises the
            // view's KeyPress event as a typed key would.
            typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(Application.WorldWindow, new object[] { new KeyPressEventArgs(key) });
        }

        /// <summary>
        /// Runs the message loop until the condition holds.
        /// </summary>
        public static void WaitFor(Func<bool> condition)
        {
            // Fifteen seconds in all, with about 20 ms of pumping between checks. A condition that
            // turns true after 1 s is therefore checked roughly 50 times.
            DateTime end = DateTime.Now.AddSeconds(15);
            while (!condition())
            {
                // Fails the test from inside the loop, so callers need no timeout of their own.
                Assert.True(DateTime.Now < end, "timed out");
                Pump(0.02);
            }
        }

        /// <summary>
        /// Runs the message loop for the given seconds.
        /// </summary>
        public static void Pump(double seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            // As a do-while loop, even Pump(0) handles pending messages once.
            do
            {
                // DoEvents handles only the calling thread's messages, so pumping reaches the
                // window only when called from inside Run.
                System.Windows.Forms.Application.DoEvents();
                // The short sleep keeps the loop from spinning a core while it waits for timers.
                Thread.Sleep(10);
            } while (DateTime.Now < end);
        }
    }
}
