/*
 * Declares an empty class that has no state and only a default constructor.
 */
using System.Transactions;

namespace LANRITOR.Communication.Core
{
    public class CorruptData
    {
        public CorruptData()
        {
        }
    }
}
