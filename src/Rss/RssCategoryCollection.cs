using System;
using System.Collections;

namespace Rss
{
	/// <summary>
	/// A collection &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategories&lt;/a&gt;
	/// RssCategoryCollection
	/// </summary>
	[Serializable]
	public class RssCategoryCollection : CollectionBase
	{
		/// <summary>
		/// Add a new &lt;a href=&quot;RssCategory.html&quot;&gt;
		/// RssCategory&lt;/a&gt; to the end of the collection
		/// </summary>
		/// <returns>List index of the new item</returns>
		public int Add (RssCategory rssCategory)
		{
			// CollectionBase rejects null with ArgumentNullException; duplicates are accepted.
			// Returns the index of the new item.
			return this.List.Add (rssCategory);
		}
		
		/// <summary>
		/// Indexer
		/// </summary>
		public RssCategory this [int index]
		{
			get
			{
				// Throws ArgumentOutOfRangeException outside 0..Count-1.
				return (RssCategory) this.List [index];
			}
			set
			{
				// Replacing goes through the same CollectionBase validation, so null is rejected.
				this.List [index] = value;
			}
		}
				
		/// <summary>
		/// Test to see if an &lt;a href=&quot;RssCategory.html&quot;&gt;
		/// RssCategory&lt;/a&gt; is in this collection
		/// </summary>
		/// <param name="rssCategory">
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategory&lt;/a&gt;
		/// to testation
		/// </param>
		/// <returns>True or False as to whether this
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategory&lt;/a&gt; is in this collection</returns>
		public bool Contains (RssCategory rssCategory)
		{
			// Compares with Equals on each stored item; an absent item gives false.
			return this.List.Contains (rssCategory);
		}
		
		/// <summary>
		/// Behind the scences method to copy collection values from one spot to another.
		/// </summary>
		/// <param name="array">
		/// The array to copy values to
		/// </param>
		/// <param name="index">
		/// Where to start the copy process
		/// </param>
		public void CopyTo (RssCategory[] array, int index)
		{
			// Throws if the array cannot hold all items starting at index.
			this.List.CopyTo (array, index);
		}
		
		/// <summary>index of an
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;
		/// RssCategory
		/// &lt;/a&gt;
		/// </summary>
		/// <param name="rssCategory">
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;
		/// RssCategory
		/// &lt;/a&gt;
		/// we're looking for
		/// </param>
		/// <returns>
		/// The index from this collection to where we
		/// found the
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategory&lt;/a&gt;
		/// </returns>
		public int IndexOf (RssCategory rssCategory)
		{
			// Returns -1 when absent and the first match when duplicates exist.
			return this.List.IndexOf (rssCategory);
		}
		
		/// <summary>
		/// Insert an
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategory
		/// &lt;/a&gt; at a particular location in the collection
		/// </summary>
		/// <param name="index">
		/// Where to insert the new
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;
		/// RssCategory &lt;/a&gt;
		/// </param>
		/// <param name="rssCategory">
		/// The &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategory&lt;/a&gt;
		/// to insert
		/// </param>
		public void Insert (int index, RssCategory rssCategory)
		{
			// index may equal Count to append; anything beyond throws.
			this.List.Insert (index, rssCategory);
		}
		
		/// <summary>
		/// Remove an
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;
		/// RssCategory
		/// &lt;/a&gt; from the list
		/// </summary>
		/// <param name="rssCategory">
		/// &lt;a href=&quot;RssCategory.html&quot;&gt;RssCategory&lt;/a&gt;
		/// we wish to remove
		/// </param>
		public void Remove (RssCategory rssCategory)
		{
			// Removes only the first equal item; CollectionBase throws ArgumentException when the
			// item is absent.
			this.List.Remove (rssCategory);
		}
	}
}
