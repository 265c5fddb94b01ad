using System;

namespace Rss
{
	/// <summary>
	/// A channel of an RSS feed, with its items
	/// </summary>
	[Serializable]
	public class RssChannel
	{
		private RssItemCollection items = new RssItemCollection();

		/// <summary>
		/// The &lt;a href=&quot;RssItem.html&quot;&gt;RssItems&lt;/a&gt; of this channel
		/// </summary>
		public RssItemCollection Items
		{
			get { return items; }
		}
	}
}
