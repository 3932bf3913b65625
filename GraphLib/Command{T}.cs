/*
 * Command whose execute returns a result of type T.
 */
namespace GraphLib
{
    public interface Command<T>
    {
        T execute();
    }
}
