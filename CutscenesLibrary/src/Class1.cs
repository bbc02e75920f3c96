/*
 * Declares an empty public class in the cutscenes namespace.
 */
namespace CutscenesLibrary
{
    public class Class1
    {
    }
}
