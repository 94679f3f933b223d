namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities
{
    /// <summary>
    /// Represents the current state of a game button
    /// </summary>
    public enum CurrentGameButtonState
    {
        /// <summary>
        /// The game button is hidden on the screen and can only be shown using a animation
        /// </summary>
        FadedIn,

        /// <summary>
        /// The game button is hidden on the screen and is currently shown using a animation.
        /// </summary>
        FadingIn,

        /// <summary>
        /// The game button is shown on the screen and can only be hidden using a animation
        /// </summary>
        FadedOut,

        /// <summary>
        /// The game button is shown on the screen and is currently hidden using a animation.
        /// </summary>
        FadingOut
    }; 

    /// <summary>
    /// Represents the expected state of a game button
    /// </summary>
    public enum ExpectedGameButtonState
    {
        /// <summary>
        /// The game button is faded in
        /// </summary>
        FadedIn,

         /// <summary>
        /// The game button is faded out
        /// </summary>
        FadedOut,
    };    

    /// <summary>
    /// The game button background mode
    /// </summary>
    public enum GameButtonBackgroundMode
    {
        /// <summary>
        /// Question has not been answered
        /// </summary>
        Unanswered,

        /// <summary>
        /// Question has right answer
        /// </summary>
        Right,

        /// <summary>
        /// Question has wrong answer
        /// </summary>
        Wrong
    };

    /// <summary>
    /// Single hook that callers use to trigger CheckFadeOut on a game button holder.
    /// </summary>
    public interface ICheckFadeOutInterface
    {
        void CheckFadeOut();
    }

    /// <summary>
    /// The letter state
    /// </summary>
    public enum LetterState
    {
        /// <summary>
        /// NotAnswered is the first member, so a default LetterState is NotAnswered. The other
        /// three states all describe a letter that has been answered.
        /// </summary>
        NotAnswered,
        Answered,
        AnsweredLight,
        AnsweredWrong
    };
}
