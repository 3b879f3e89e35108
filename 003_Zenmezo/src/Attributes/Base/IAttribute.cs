/*
 * Defines a contract for attributes that expose a single untyped value.
 */
namespace Zenmezo.Attributes.Base
{
    public interface IAttribute
    {
        /// <summary>
        /// Typed as object, so callers must cast to the type they expect.
        /// </summary>
        object Value { get; }
    }
}
