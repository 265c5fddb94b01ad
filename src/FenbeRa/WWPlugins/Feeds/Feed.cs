using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;

namespace FenbeRa.WWPlugins.Feeds
{
	/// <summary>
	/// Feed.
	/// </summary>
	[Serializable()] 
	public class Feed
	{
		#region Members.

		protected string name;
		protected string url;
		protected FeedType type;
		protected string iconFilename = FenbeRa.WWPlugins.Feeds.Properties.Resources.DefaultIcon;
		protected bool isOn = true;
		protected int refreshInterval = -1;
		protected Rss.RssFeed rssFeed = null;
		protected FeedLayer layer = null;
		protected BackgroundWorker backgroundWorker = null;
		protected Timer timer = null;
		protected Calculations.LatLongBox latLongBox;
		protected bool gotLatLongBox = false;

		#endregion

		#region Properties.

		/// <summary>
		/// Feed name.
		/// </summary>
		[DescriptionAttribute("The name of the feed.")]
		public string Name
		{	
			get
			{	
				return name;
			}
			set
			{
				name = value;
			}
		}

		/// <summary>
		/// Feed url.
		/// </summary>
		[DescriptionAttribute("The URL of the feed.")]
		public string Url
		{
			get
			{	
				return url;
			}
			set
			{
				url = value;
			}
		}

		/// <summary>
		/// Feed type
		/// </summary>
		[DescriptionAttribute("The type of feed. Only RSS is supported right now.")]
		public FeedType Type
		{	
			get
			{	
				return type;
			}
			set
			{
				type = value;
			}
		}

		/// <summary>
		/// Icon filename.
		/// </summary>
		[DescriptionAttribute("The icon for feed items.")]
		public string IconFilename
		{	
			get
			{	
				return iconFilename;
			}
			set
			{
				iconFilename = value;
			}
		}

		/// <summary>
		/// Is on?
		/// </summary>
		[Browsable(false)]
		public bool IsOn
		{
			get
			{	
				return isOn;
			}
			set
			{
				isOn = value;
			}
		}

		/// <summary>
		/// Refresh interval in seconds, -1 means only once
		/// </summary>
		[DescriptionAttribute("The refresh interval in seconds. Value '-1' means refresh the feed only at startup.")]
		public int RefreshInterval
		{
			get
			{	
				return refreshInterval;
			}
			set
			{
				refreshInterval = value;
			}
		}

		/// <summary>
		/// Layer.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		[Browsable(false)]
		public FeedLayer Layer
		{	
			get
			{
				return layer;
			}
			set
			{	
				layer = value;
			}
		}

		#endregion

		#region Constructors.

		/// <summary>
		/// Constructing the object.
		/// </summary>
		public Feed()
		{
			// XmlSerializer needs this parameterless constructor. Both constructors must wire the
			// same handlers.
			backgroundWorker = new BackgroundWorker(); 
			backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
		}

		/// <summary>
		/// Constructing the object.
		/// </summary>
		public Feed(string name, string url, FeedType type, string iconFilename)
		{
			this.name = name;
			this.url = url;
			this.type = type;
			this.iconFilename = iconFilename;

			backgroundWorker = new BackgroundWorker(); 
			backgroundWorker.DoWork += new DoWorkEventHandler(BackgroundWorker_DoWork);
			backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BackgroundWorker_RunWorkerCompleted);
		}

		#endregion

		#region Public Members.

		public void Activate()
		{
			// refresh at start.
			Refresh();

			// setup timer.
			if (refreshInterval > 0) // if -1 then loads only once
			{
				timer = new Timer();
				timer.Tick += new EventHandler(timer_Tick);
				// Seconds to milliseconds, e.g. 300 becomes 300000. The Windows Forms timer raises
				// Tick on the UI thread.
				timer.Interval = refreshInterval * 1000;
				timer.Start();
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			Refresh();
		}

		/// <summary>
		/// Only the timer is stopped. A load already running still completes and repopulates the
		/// layer.
		/// </summary>
		public void Deactivate()
		{
			if (timer != null)
			{
				timer.Dispose();
				timer = null;
			}	
		}

		#endregion

		#region Private Members.
	
		protected void Refresh()
		{
			// A refresh that arrives while a load is still running is dropped, not queued.
			if (!backgroundWorker.IsBusy) backgroundWorker.RunWorkerAsync();
		}

		#endregion
		
		#region Event Handling.

		/// <summary>
		/// Runs on a worker thread. Anything thrown here surfaces as e.Error in the completed
		/// handler.
		/// </summary>
		protected void BackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
		{	
			// create the request.
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(InsertCurrentView(url));
			request.UserAgent = FeedsPlugin.UserAgent;

			// load feed.
			Rss.RssFeed rssFeed;
			if (this.rssFeed != null) 
				rssFeed = Rss.RssFeed.Read(request, this.rssFeed);
			else 
				rssFeed = Rss.RssFeed.Read(request);

			e.Result = rssFeed;
		}

		protected void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// error
			if (e.Error != null) 
			{
				// On error the old icons stay and the cache is not replaced, so the next refresh
				// still reads against the previous feed.
				Log.WriteLine(name + ": " + e.Error.Message); 
				return; // bail
			}

			// canceled.
			if (e.Cancelled) return; // bail

			// Layer must be set before the first load completes. It is used here without a null
			// check.
			Rss.RssFeed rssFeed = (Rss.RssFeed)e.Result;
			// Old icons are disposed before Clear, which alone would drop them without releasing
			// them.
			foreach (WorldWind.Renderable.RenderableObject ro in layer.ChildObjects) ro.Dispose();
			layer.ChildObjects.Clear(); 

			WorldWind.Renderable.Icon feedIcon; // temp icon to store
			// Only the first channel is shown. A feed with no channels leaves the layer empty.
			if (rssFeed.Channels.Count > 0) 
			{
				foreach (Rss.RssItem rssFeedItem in rssFeed.Channels[0].Items)
				{
					feedIcon = CreateFeedIcon(rssFeedItem);
					if (feedIcon != null) layer.Add(feedIcon); 
				}
			}

			// cache rss feed to use incremental loading on next refresh.
			this.rssFeed = rssFeed; 
		}

		#endregion

		#region Member Helpers.

		/// <summary>
		/// Creates a placemark for an rss item.
		/// </summary>
		/// <param name="item">RSS item.</param>
		/// <returns>RSS feed placemark for an rss item.</returns>
		protected WorldWind.Renderable.Icon CreateFeedIcon(Rss.RssItem item)
		{
			// create only if posseses reqquired attributes.
			if (item.Latitude == float.MinValue) return null;
			// float.MinValue marks a coordinate the item did not supply.
			if (item.Longitude == float.MinValue) return null;
			if (item.Title == string.Empty) return null;

			// create icon.
			WorldWind.Renderable.Icon icon = new WorldWind.Renderable.Icon(item.Title, item.Latitude, item.Longitude);

			// set basic attributes.
			icon.RenderPriority = WorldWind.Renderable.RenderPriority.Icons;
			// If iconFilename is an absolute path, Path.Combine returns it unchanged and the
			// plugin folder is ignored.
			icon.TextureFileName = System.IO.Path.Combine(FeedsPlugin.Folder, iconFilename);
			icon.Width = 16;
			icon.Height = 16; 
			icon.Description = StripHtmlTags(item.Description);
			// Items whose link is still the default URI get no click action.
			if (item.Link != Rss.RssDefault.Uri) icon.ClickableActionURL = item.Link.ToString();

			return icon; // return icon
		}

		/// <summary>
		/// Parses URL string and replaces tokens with current view variables.
		/// </summary>
		protected string InsertCurrentView(string url)
		{	
			// do we have latlongbox?
			gotLatLongBox = false;

			// keywords.
			string keywords = "{lat}|{long}|{north}|{south}|{east}|{west}";

			// build regex expression.
			System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(keywords);

			// create match evalualtor delegate.
			System.Text.RegularExpressions.MatchEvaluator matchEvaluator 
				= new System.Text.RegularExpressions.MatchEvaluator(this.ReplaceMatch);

			// return string.
			return regex.Replace(url, matchEvaluator);
		}

		/// <summary>
		/// Replaces token with the corresponding current view variable.
		/// </summary>
		protected string ReplaceMatch(System.Text.RegularExpressions.Match match)
		{
			// Reached from DoWork, so the camera is read on the worker thread at the moment the
			// request is built.
			WorldWind.DrawArgs drawArgs = FeedsPlugin.Parent.WorldWindow.DrawArgs;
			float lat, lon;

			switch (match.Value)
			{	
				// get properties from worldCamera.
				case "{lat}": 
					lat = (float)drawArgs.WorldCamera.Latitude.Degrees; 
					// Invariant culture keeps '.' as the decimal mark, e.g. 51.5 rather than
					// "51,5", so the URL parses the same on any locale.
					return lat.ToString(CultureInfo.InvariantCulture);
				case "{long}": 
					lon = (float)drawArgs.WorldCamera.Longitude.Degrees; 
					return lon.ToString(CultureInfo.InvariantCulture);
				
				// get properties from LatLongBox.
				case "{north}": 
					// The box is computed at most once per URL build and shared by all four bound
					// tokens, so "{north}...{south}" calls GetLatLongBox once. InsertCurrentView
					// resets the flag so each refresh sees the current view.
					if (!gotLatLongBox) { latLongBox = Calculations.GetLatLongBox(drawArgs); gotLatLongBox = true; }
					return latLongBox.North.ToString(CultureInfo.InvariantCulture);
				case "{south}": 
					if (!gotLatLongBox) { latLongBox = Calculations.GetLatLongBox(drawArgs); gotLatLongBox = true; }
					return latLongBox.South.ToString(CultureInfo.InvariantCulture);
				case "{east}": 
					if (!gotLatLongBox) { latLongBox = Calculations.GetLatLongBox(drawArgs); gotLatLongBox = true; }
					return latLongBox.East.ToString(CultureInfo.InvariantCulture);
				case "{west}": 
					if (!gotLatLongBox) { latLongBox = Calculations.GetLatLongBox(drawArgs); gotLatLongBox = true; }
					return latLongBox.West.ToString(CultureInfo.InvariantCulture);
			}

			// no match, return empty string.
			return String.Empty;
		}

		/// <summary>
		/// Strips all HTML tags from string.
		/// </summary>
		protected string StripHtmlTags(string text)
		{
			// remove everything between tags.
			string noTags = System.Text.RegularExpressions.Regex.Replace(text, "<.*?>", String.Empty, System.Text.RegularExpressions.RegexOptions.Singleline);
			
			// convert multiple \n to one \n
			return System.Text.RegularExpressions.Regex.Replace(noTags, "^(\\s*(\\r|)\\n){2,}", "\r\n", System.Text.RegularExpressions.RegexOptions.Multiline);
		}
		#endregion
	}
}
