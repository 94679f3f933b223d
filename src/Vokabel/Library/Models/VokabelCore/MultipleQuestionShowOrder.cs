/*
 * Orders for showing several questions: as given, shuffled, or one only.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public enum MultipleQuestionShowOrder
    {
        Normal,
        Shuffled,
        ShowOne
    }  
}
