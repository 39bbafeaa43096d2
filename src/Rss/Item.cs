namespace Ralrotix.Utility.Rss
{
    /// <summary>
    /// The Item entity held by ItemCollection.
    /// </summary>
    public class Item
    {
    }
}
