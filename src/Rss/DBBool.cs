namespace Rss
{
    /// <summary>
    /// A flag that may also be unset: Null is zero, so an unassigned field reads as Null.
    /// </summary>
    public enum DBBool { Null, False, True }
}
