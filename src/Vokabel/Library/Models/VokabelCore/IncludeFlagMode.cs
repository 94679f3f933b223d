/*
 * Three flag modes: include flags, random flags, or exclude flags.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public enum IncludeFlagMode
    {
        IncludeFlags,
        RandomFlags,
        ExcludeFlags
    }  
}
