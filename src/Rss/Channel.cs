namespace Ralrotix.Utility.Rss
{
    /// <summary>
    /// The Channel entity held by ChannelCollection.
    /// </summary>
    public class Channel
    {
    }
}
