using System;
using System.Collections.Generic;
using System.Collections;

namespace Rss
{
    /// <summary>
    /// Duplicates are allowed; adding or inserting null throws ArgumentNullException through
    /// CollectionBase validation.
    /// </summary>
    [Serializable]
    public class RssCategoryCollection : CollectionBase
    {
        #region Collection management

        /// <summary>
        /// Gets or sets the category at an index location. 
        /// </summary>
        public RssCategory this[int index]
        {
            // An index outside zero to Count minus one throws ArgumentOutOfRangeException.
            get { return ((RssCategory)(List[index])); }
            set { List[index] = value; }
        }

        /// <summary>
        /// Adds an RssCategory to the collection.
        /// </summary>
        /// <param name="rssCategory">RssCategory to add. </param>
        /// <returns>The position the new RssCategory was added. </returns>
        public int Add(RssCategory rssCategory)
        {
            return List.Add(rssCategory);
        }

        /// <summary>
        /// Returns true if this list contains a given RssCategory.
        /// </summary>
        /// <param name="rssCategory">RssCategory to search for. </param>
        /// <returns>True if found. False otherwise. </returns>
        public bool Contains(RssCategory rssCategory)
        {
            // Matching uses Equals, so unless overridden it compares references, not Name and
            // Domain.
            return List.Contains(rssCategory);
        }

        /// <summary>
        /// Copies this collection to the given array at the index location.
        /// </summary>
        /// <param name="array">Array of RssCategory to copy collection to. </param>
        /// <param name="index">Index in the array to begin copying at. </param>
        public void CopyTo(RssCategory[] array, int index)
        {
            // Throws if the array lacks room for Count items from index onward.
            List.CopyTo(array, index);
        }

        /// <summary>
        /// Returns index of a given RssCategory.
        /// </summary>
        /// <param name="rssCategory">RssCategory to find. </param>
        /// <returns>Index of found RssCategory. -1 if no such RssCategory was found. </returns>
        public int IndexOf(RssCategory rssCategory)
        {
            return List.IndexOf(rssCategory);
        }

        /// <summary>
        /// Inserts a given RssCategory at a specified location in the list.
        /// </summary>
        /// <param name="index">Index to insert RssCategory.</param>
        ///<param name="rssCategory">RssCategory to insert. </param>
        public void Insert(int index, RssCategory rssCategory)
        {
            // An index equal to Count appends; a larger one throws ArgumentOutOfRangeException.
            List.Insert(index, rssCategory);
        }

        /// <summary>
        /// Removes a given RssCategory from the collection.
        /// </summary>
        /// <param name="rssCategory">RssCategory to remove from collection</param>
        public void Remove(RssCategory rssCategory)
        {
            // Removing a category that is not present throws ArgumentException.
            List.Remove(rssCategory);
        }
        #endregion    
    }
}
