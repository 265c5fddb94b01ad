using System;

namespace Rss
{
	/// <summary>
	/// An item of an RSS channel. What the feed does not give keeps its
	/// &lt;a href=&quot;RssDefault.html&quot;&gt;RssDefault&lt;/a&gt; value.
	/// </summary>
	[Serializable]
	public class RssItem
	{
		private string title = RssDefault.String;
		private string description = RssDefault.String;
		private Uri link = RssDefault.Uri;
		private float latitude = RssDefault.Float;
		private float longitude = RssDefault.Float;

		/// <summary>
		/// Title of the item
		/// </summary>
		public string Title
		{
			get { return title; }
			set { title = RssDefault.Check (value); }
		}

		/// <summary>
		/// Description of the item; may hold HTML
		/// </summary>
		public string Description
		{
			get { return description; }
			set { description = RssDefault.Check (value); }
		}

		/// <summary>
		/// Link to the item
		/// </summary>
		public Uri Link
		{
			get { return link; }
			set { link = RssDefault.Check (value); }
		}

		/// <summary>
		/// Latitude in degrees, from geo:lat
		/// </summary>
		public float Latitude
		{
			get { return latitude; }
			set { latitude = value; }
		}

		/// <summary>
		/// Longitude in degrees, from geo:long
		/// </summary>
		public float Longitude
		{
			get { return longitude; }
			set { longitude = value; }
		}
	}
}
