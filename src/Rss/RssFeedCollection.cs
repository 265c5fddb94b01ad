using System;
using System.Collections;

namespace Rss
{
	/// <summary>
	/// A collection of &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeeds
	/// &lt;/a&gt;
	/// </summary>
	[Serializable]
	public class RssFeedCollection : CollectionBase
	{
		/// <summary>
		/// Append a feed to a collection
		/// </summary>
		/// <param name="feed">Feed to add</param>
		/// <returns>List index of newly added feed</returns>
		public int Add (RssFeed feed)
		{
			// Null is rejected by CollectionBase with ArgumentNullException; the same feed may be
			// added twice. Returns the new index.
			return this.List.Add (feed);
		}
		
		/// <summary>
		/// Indexer to &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeeds&lt;/a&gt;
		/// </summary>
		public RssFeed this [int index]
		{
			get
			{
				// Throws ArgumentOutOfRangeException outside 0..Count-1.
				return (RssFeed) this.List[index];
			}
			set
			{
				// Goes through CollectionBase validation, so null is rejected.
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Indexer based on url
		/// </summary>
		/// <param name="url">Url of &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt;
		/// to retrieve</param>
		/// <returns>RssFeed if found; null if not found</returns>
		public RssFeed this [string url]
		{
			get
			{
				// Linear scan in list order; the first feed whose Url equals the argument wins, so
				// later duplicates are never returned.
				for (int index = 0; index < this.List.Count; index++)
					if (((RssFeed)this.List[index]).Url == url)
						return this[index];
				// Reached on an empty collection or when nothing matches.
				return null;
			}
		}
		
		/// <summary>
		/// Check to see if an &lt;a href=&quot;RssFeed.html&quot;&gt;
		/// RssFeed&lt;/a&gt; is in this collection
		/// </summary>
		/// <param name="rssFeed"></param>
		/// <returns>True if this rssFeed is in this collection</returns>
		public bool Contains (RssFeed rssFeed)
		{
			// Compares with Equals; an absent feed gives false.
			return this.List.Contains (rssFeed);
		}
		
		/// <summary>
		/// &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeeds
		/// &lt;/a&gt; are copied to a location in an array we pass
		/// </summary>
		/// <param name="array">
		/// array to copy &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeeds
		/// &lt;/a&gt; to
		/// </param>
		/// <param name="index">
		/// Where to start the copy process
		/// </param>
		public void CopyTo (RssFeed[] array, int index)
		{
			// Throws if the array is too short for all items from index.
			this.List.CopyTo (array, index);
		}
		
		/// <summary>
		/// Find out where an &lt;a href=&quot;RssFeed.html&quot;&gt;
		/// RssFeed&lt;/a&gt; is in this collection
		/// </summary>
		/// <param name="rssFeed">The
		/// &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt;
		/// we want to find
		/// </param>
		/// <returns>Index in the collection where this
		/// &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt;
		/// was found</returns>
		public int IndexOf (RssFeed rssFeed)
		{
			// Returns -1 when absent and the first match when duplicates exist.
			return this.List.IndexOf (rssFeed);
		}
		
		/// <summary>
		/// Insert an &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt;
		/// at a particular index
		/// </summary>
		/// <param name="index">
		/// index to insert the
		/// &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt;</param>
		/// <param name="feed">
		/// &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt; to insert
		/// </param>
		public void Insert (int index, RssFeed feed)
		{
			// index may equal Count to append; beyond that it throws.
			this.List.Insert (index, feed);
		}
		
		/// <summary>
		/// Remove a &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt;
		/// from the collection
		/// </summary>
		/// <param name="feed">
		/// &lt;a href=&quot;RssFeed.html&quot;&gt;RssFeed&lt;/a&gt; to remove
		/// </param>
		public void Remove (RssFeed feed)
		{
			// Removes only the first equal feed; CollectionBase throws ArgumentException when it
			// is absent.
			this.List.Remove (feed);
		}
	}
}
