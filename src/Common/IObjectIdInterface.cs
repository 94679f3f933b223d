/*
 * Gives implementing objects a string identifier that callers can read and replace.
 */
namespace com.minera.Mvvm.Common
{
    public interface IObjectIdInterface
    {
        string ObjectId { get; set; }
    }
}
