/*
 * Three text import layouts: column, alternating or group.
 */
namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import
{
    public enum TextImportMode
    {
        Column,

        Alternating,

        Group
    }
}
