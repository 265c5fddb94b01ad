using System;
using System.Collections;

namespace Rss
{
	/// <summary>
	/// A (non-netRSS) collection of &lt;a href=&quot;RssChannel.html&quot;&gt;
	/// RssChannels&lt;/a&gt;
	/// </summary>
	[Serializable]
	public class RssChannelCollection : CollectionBase
	{	
		/// <summary>
		/// Add to a collection of
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannels&lt;/a&gt;
		/// </summary>
		/// <param name="channel">
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// to add to the current collection
		/// </param>
		public int Add (RssChannel channel)
		{
			// CollectionBase throws ArgumentNullException for null; duplicates are allowed.
			// Returns the index of the added channel.
			return this.List.Add (channel);
		}
		
		/// <summary>
		/// Indexer for this collection
		/// </summary>
		public RssChannel this [int index]
		{
			get
			{
				// Throws ArgumentOutOfRangeException outside 0..Count-1.
				return (RssChannel)this.List[index];
			}
			set
			{
				// Goes through CollectionBase validation, so null is rejected.
				this.List[index] = value;
			}
		}
		
		/// <summary>
		/// Check whether a specific
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// exists in this collection
		/// </summary>
		/// <param name="rssChannel">The
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// to test for</param>
		/// <returns>True or false, this rssChannel is in this collection or
		/// not</returns>
		public bool Contains (RssChannel rssChannel)
		{
			// Compares with Equals on each item; false when absent.
			return this.List.Contains (rssChannel);
		}
		
		/// <summary>
		/// Copy this collection into an array of
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// </summary>
		/// <param name="array">The array of
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt; to 
		/// copy this collection to</param>
		/// <param name="index">Where to start the copy</param>
		public void CopyTo (RssChannel[] array, int index)
		{
			// Throws if the array is too short to hold every channel from index.
			this.List.CopyTo (array, index);
		}
		
		/// <summary>
		/// Where is the specific&lt;a href=&quot;RssChannel.html&quot;&gt;
		/// RssChannel&lt;/a&gt; in this collection
		/// </summary>
		/// <param name="rssChannel">The
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// to search for</param>
		/// <returns>An integral index to where you find
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;this rssChannel&lt;/a&gt;</returns>
		public int IndexOf (RssChannel rssChannel)
		{
			// Returns -1 when absent and the first match when duplicates exist.
			return this.List.IndexOf (rssChannel);
		}
		
		/// <summary>
		/// Insert a &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// into this collection at a specific index
		/// </summary>
		/// <param name="index">index to insert this
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// </param>
		/// <param name="channel">
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt; to insert
		/// </param>
		public void Insert (int index, RssChannel channel)
		{
			// index may equal Count to append at the end; beyond that it throws.
			this.List.Insert (index, channel);
		}
		
		/// <summary>
		/// Remove a specific
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// in this collection
		/// </summary>
		/// <param name="channel">The
		/// &lt;a href=&quot;RssChannel.html&quot;&gt;RssChannel&lt;/a&gt;
		/// to remove from this collection
		/// </param>
		public void Remove (RssChannel channel)
		{
			// Removes only the first equal channel; CollectionBase throws ArgumentException when
			// it is absent.
			this.List.Remove (channel);
		}
	}
}
