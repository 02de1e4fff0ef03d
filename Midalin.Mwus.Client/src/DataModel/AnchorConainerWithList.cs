using System.Collections.Generic;

namespace Midalin.Mwus.Client.DataModel
{
    /// <summary>
    /// A helper class that combines a list of items with the next anchor.
    /// </summary>
    /// <typeparam name="TListItemType">The type of the list's items.</typeparam>
    public class AnchorConainerWithList<TListItemType> : AnchorContainer
    {
        public List<TListItemType> Values { get; set; }
    }
}
