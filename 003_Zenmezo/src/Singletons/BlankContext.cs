/*
 * Declares an internal class with no members, so instances carry no data.
 */
namespace Singletons
{
    internal class BlankContext
    {
    }
}
