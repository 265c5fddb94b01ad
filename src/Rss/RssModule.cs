namespace Rss
{
    /// <summary>
    /// An RSS extension module, held by an RssModuleCollection.
    /// </summary>
    public class RssModule
    {
    }
}
