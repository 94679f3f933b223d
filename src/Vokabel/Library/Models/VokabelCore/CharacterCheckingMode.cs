/*
 * Chooses among checking all characters, only letters, or letters plus spaces.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public enum CharacterCheckingMode
    {
        All,

        OnlyLetters,

        LetterAndSpaces,
    }  
}
