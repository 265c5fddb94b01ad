using System;

namespace Rss
{
    /// <summary>
    /// Empty is zero, so an unassigned field reads as Empty.
    /// </summary>
    [Serializable()]
    public enum RssCloudProtocol
    {
        /// <summary>
        /// Empty Cloud Protocol
        /// </summary>
        Empty,
        /// <summary>
        /// This value is used if protocol is not supported
        /// </summary>
        NotSupported,
        XmlRpc,
        Soap,
        HttpPost
    }
}
