namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram
{
    /// <summary>
    /// One letter button; a press is passed to the owning view model as a guess.
    /// </summary>
    public class AnagramGuessCharacter : Utilities.GameButton
    {
        private AnagramViewModel ViewModel;

        public AnagramGuessCharacter(AnagramViewModel model)
        {
            ViewModel = model;

            // Binds the base button's command to this button's guess.
            OnCommandAction = OnCommand;
        }

        private void OnCommand()
        {
            ViewModel.put(this);
        }
    }
}
