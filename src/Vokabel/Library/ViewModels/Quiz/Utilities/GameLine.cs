/*
 * Turns one string into a row of GameLetter items and answers questions about the whole row. The
 * constructor picks each letter's starting state, ShowAllLetters reveals the rest, and
 * StartFadeOut flags each letter for fading. The two IsAll properties then scan every letter, and
 * the shared view can read them after a letter reports that it has faded.
 */
using com.minera.Mvvm.Common;
using System;
using System.Collections.ObjectModel;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Utilities
{
    public class GameLine : BaseViewModel
    {
        public GameLine(string line, bool showNoneCharacters, ICheckFadeOutInterface view)
        {
            foreach (char letter in line.ToCharArray())
            {
                // With showNoneCharacters set, any non-letter starts Answered and so is visible:
                // in "to-do" the hyphen shows, while t, o, d and o start NotAnswered.
                Letters.Add(new GameLetter(letter, (showNoneCharacters && !Char.IsLetter(letter))?LetterState.Answered:LetterState.NotAnswered, view));
            }
        }

        private ObservableCollection<GameLetter> _Letters = new ObservableCollection<GameLetter>();
        public ObservableCollection<GameLetter> Letters
        {
            get
            {
                return _Letters;
            }

            set
            {
                Set(() => Letters, ref _Letters, value);
            }
        }

        /// <summary>
        /// Stops at the first hidden letter, and an empty line counts as all visible.
        /// </summary>
        public bool IsAllVisible
        {
            get
            {
                foreach(var letter in Letters)
                {
                    if (!letter.IsVisible)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void ShowAllLetters()
        {
            foreach (var letter in Letters)
            {
                if(letter.State == LetterState.NotAnswered)
                {
                    letter.State = LetterState.Answered;
                }
            }
        }

        /// <summary>
        /// An empty line also counts as all faded out.
        /// </summary>
        public bool IsAllFadedOut
        {
            get
            {
                foreach(var letter in Letters)
                {
                    if(!letter.IsFadedOut)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public void StartFadeOut()
        {
            foreach(var letter in Letters)
            {
                letter.ShouldFadeOut = true;
            }
        }
    }
}
