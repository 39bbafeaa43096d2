using System.Collections.Generic;

namespace Ralrotix.Utility.Rss
{
    /// <summary>
    /// The ItemCollection class serves as a strongly-typed collection of Item entities. 
    /// </summary>
    public class ItemCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// Access an item at a particular index.
        /// </summary>
        /// <param name="index">A zero-based index of an Item item within the collection.</param>
        public Item this[int index]
        {
            // The cast means anything other than an Item stored through the untyped IList view
            // throws InvalidCastException when read here.
            get { return (Item)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// Add a Item object to the collection. 
        /// </summary>
        /// <param name="item">A Item instance to be added to the collection.  </param>
        public int Add(Item item)
        {
            // Returns the new item's zero-based index. CollectionBase rejects null with
            // ArgumentNullException; duplicates are kept.
            return (List.Add(item));
        }
    }
}
