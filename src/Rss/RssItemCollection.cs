using System;
using System.Collections;

namespace Rss
{
	/// <summary>
	/// A collection of &lt;a href=&quot;RssItem.html&quot;&gt;RssItems&lt;/a&gt;
	/// </summary>
	[Serializable]
	public class RssItemCollection : CollectionBase
	{
		/// <summary>
		/// Add an &lt;a href=&quot;RssItem.html&quot;&gt;RssItem&lt;/a&gt;
		/// to the end of the collection
		/// </summary>
		/// <returns>List index of the new item</returns>
		public int Add (RssItem item)
		{
			return this.List.Add (item);
		}

		/// <summary>
		/// Indexer for this collection
		/// </summary>
		public RssItem this [int index]
		{
			get
			{
				return (RssItem) this.List [index];
			}
			set
			{
				this.List [index] = value;
			}
		}
	}
}
