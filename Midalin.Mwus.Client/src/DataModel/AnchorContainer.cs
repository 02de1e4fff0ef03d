/*
 * Carries one optional timestamp, which AnchorConainerWithList extends with a list of values.
 */
using System;

namespace Midalin.Mwus.Client.DataModel
{
    public class AnchorContainer
    {
        public DateTime? Anchor { get; set; }
    }
}
