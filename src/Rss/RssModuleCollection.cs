/*
 * Typed wrapper over CollectionBase that accepts and returns RssModule objects through its inner
 * list.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace Rss
{
    public class RssModuleCollection : CollectionBase
    {
        public RssModule this[int index]
        {
            // The getter casts the stored object, so an element of another type added through the
            // untyped IList throws InvalidCastException.
            get { return ((RssModule)(List[index])); }
            set { List[index] = value; }
        }

        public int Add(RssModule rssModule)
        {
            // Returns the index at which the module was placed, which is Count before the call.
            return List.Add(rssModule);
        }

        public bool Contains(RssModule rssModule)
        {
            return List.Contains(rssModule);
        }

        public void CopyTo(RssModule[] array, int index)
        {
            List.CopyTo(array, index);
        }

        public int IndexOf(RssModule rssModule)
        {
            // Uses the inner list's IndexOf, which matches by Equals and returns -1 when the
            // module is absent.
            return List.IndexOf(rssModule);
        }

        public void Insert(int index, RssModule rssModule)
        {
            List.Insert(index, rssModule);
        }

        public void Remove(RssModule rssModule)
        {
            // CollectionBase's list throws ArgumentException when the module is not in the
            // collection.
            List.Remove(rssModule);
        }
    }
}
