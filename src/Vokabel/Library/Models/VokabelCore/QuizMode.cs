/*
 * Separates a running quiz from a running requiz, and sets when a requiz happens.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public enum QuizMode
    {
        RunningQuiz,        
        RunningRequiz
    }

    public enum RequizTypeMode
    {
        None,
        Immediately,
        AfterQuiz,
    }     
}
