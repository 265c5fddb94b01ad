/*
 * Names the two feed formats the plugin distinguishes, RSS and Atom.
 */
namespace FenbeRa.WWPlugins.Feeds
{
    public enum FeedType { RSS, Atom };
}
