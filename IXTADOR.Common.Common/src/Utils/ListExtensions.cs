/*
 * Tests whether a value equals any of the listed arguments, using default equality.
 */
using System.Linq;

namespace IXTADOR.Common.Common.Utils
{
    public static class ListExtensions
    {
        public static bool In<T>(this T item, params T[] list)
        {
            return list.Contains(item);
        }
    }
}
