using System;

namespace Rss
{
    /// <summary>
    /// Empty is zero, so an unassigned field defaults to it rather than NotSupported.
    /// </summary>
    [Serializable()]
    public enum RssVersion
    {
        /// <summary>
        /// No value
        /// </summary>
        Empty,
        /// <summary>
        /// Version is not supported
        /// </summary>
        NotSupported,
        RSS090, 
        RSS091, 
        RSS092, 
        RSS10,
        RSS20
    }
}
