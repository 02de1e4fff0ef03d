/*
 * Abstract base whose protected constructor lets only subclasses create instances.
 */
namespace Midalin.MW.OM.DataAccess
{
    public abstract class Util
    {
        protected Util() { }
    }
}
