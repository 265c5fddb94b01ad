using System;

namespace Rss
{
    /// <summary>
    /// Base of the elements that an RSS item may hold.
    /// </summary>
    [Serializable]
    public abstract class RssElement
    {
    }
}
