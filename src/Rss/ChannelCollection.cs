using System.Collections.Generic;

namespace Ralrotix.Utility.Rss
{
    /// <summary>
    /// The ChannelCollection class serves as a strongly-typed collection of Channel entities. 
    /// </summary>
    public class ChannelCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Access an item at a particular index.
        /// </summary>
        /// <param name="index">A zero-based index of an Channel item within the collection.</param>
        public Channel this[int index]
        {
            // The cast means anything other than a Channel stored through the untyped IList view
            // throws InvalidCastException when read here.
            get { return (Channel)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Add a Channel object to the collection. 
        /// </summary>
        /// <param name="item">A Channel instance to be added to the collection.  </param>
        public int Add(Channel item)
        {
            // Returns the new item's zero-based index. CollectionBase rejects null with
            // ArgumentNullException; duplicates are kept.
            return (List.Add(item));
        }
    }
}
