/*
 * Orders for stepping through a quiz: forward, backward or random.
 */
namespace com.minera.Mvvm.Vokabel.Library.Models.VokabelCore
{
    public enum QuizOrder
    {
        StraightOrder,
        BackwardOrder,
        RandomOrder
    }  
}
