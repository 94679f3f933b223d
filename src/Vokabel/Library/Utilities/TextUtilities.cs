/*
 * Declares an empty public class with no members or behavior.
 */
namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class TextUtilities
    {
    }
}
