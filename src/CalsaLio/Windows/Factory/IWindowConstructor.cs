/*
 * Fills in a window; because T is contravariant, a constructor for a base window type also serves
 * derived ones.
 */
namespace CalsaLio.Windows.Factory
{
    public interface IWindowConstructor<in T>
    {
        void Construct(T window);
    }
}
