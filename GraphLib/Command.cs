/*
 * Command whose execute returns its results in a Hashtable.
 */
namespace GraphLib
{
    public interface Command
    {
        System.Collections.Hashtable execute();
    }
}
