/*
 * Carries the outcome of one button press, classed as Right, Wrong, PartlyCompleted or Completed,
 * together with the button's text and index, a target index, the entered text and a rendering
 * flag. The constructor fixes Result, Text and both indices, while EnteredText and the flag stay
 * settable after construction.
 */
namespace VokabelLibrary.ViewModels.Quiz.BaseQuizViewModel
{
    public class ButtonPressedEventArgs
    {
        public enum PressedResult
        {
            Right,

            Wrong,

            PartlyCompleted,

            Completed
        }

        public PressedResult Result { get; private set; }

        public string Text { get; private set; }

        public int ButtonIndex { get; private set; }

        public int TargetIndex { get; private set; }

        public string EnteredText { get; set; }

        public bool ContainsCharactersThatNeedsToBeRenderedAsWord { get; set; }

        public ButtonPressedEventArgs(PressedResult result, string text, int buttonIndex, int targetIndexe, string enteredText, bool containsCharactersThatNeedsToBeRenderedAsWord)
        {
            Result = result;
            Text = text;
            ButtonIndex = buttonIndex;
            TargetIndex = targetIndexe;
            EnteredText = enteredText;
            ContainsCharactersThatNeedsToBeRenderedAsWord = containsCharactersThatNeedsToBeRenderedAsWord;
        }
    }
}
