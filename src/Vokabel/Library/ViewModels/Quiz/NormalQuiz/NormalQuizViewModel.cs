/*
 * Runs a free-text quiz round: the user types into Answer, and CommandAnswer grades the text
 * through AnswerAsync and then clears the box. In learning mode, the expected answer is offered as
 * placeholder text that shows only while the input is empty.
 */
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using GalaSoft.MvvmLight;
using System;
using System.Runtime.Serialization;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.NormalQuiz
{
    [DataContract]
    public class NormalQuizViewModel : BaseQuizViewModel.BaseQuizViewModel
    {
        public NormalQuizViewModel()
        {
        }

        // True if the user see the answer before answering.
        [DataMember]
        bool _LearningMode;

        public NormalQuizViewModel(Models.VokabelCore.Quiz quiz, string bookDocId, bool learningMode)
            : base(quiz, bookDocId)
        {
            _LearningMode = learningMode;
        }

        /// <summary>
        /// Gives the current expected answer only in learning mode and an empty string otherwise.
        /// </summary>
        public string PlaceHolderText
        {
            get
            {
                if (_LearningMode)
                {
                    return CurrentAnswer;
                }
                else
                {
                    return "";
                }
            }
        }

        public bool IsPlaceHolderTextVisible
        {
            get
            {
                // The placeholder is hidden as soon as anything is typed, so it never overlaps the
                // user's text.
                return _LearningMode && string.IsNullOrEmpty(Answer);
            }
        }

        string _Answer;

        public string Answer
        {
            get
            {
                if (IsInDesignModeStatic)
                {
                    return "This is a very long answer for the question that may be right or may be wrong. One two three" +
                        " four five six seven eight nine ten eleven twelve thirteen";
                }
                else
                {
                    return _Answer;
                }
            }
            set
            {
                // Set returns true only on an actual change, and only then is the placeholder's
                // visibility re-evaluated.
                if (Set(ref _Answer, value))
                {
                    RaisePropertyChanged(() => IsPlaceHolderTextVisible);
                }
            }
        }

        RelayCommand _CommandAnswer;

        public RelayCommand CommandAnswer
        {
            get
            {
                return _CommandAnswer = _CommandAnswer ?? new RelayCommand(ExecuteCommandCommandAnswer);
            }
        }

        /// <summary>
        /// Clears the input after grading and refreshes PlaceHolderText, so the binding reads
        /// CurrentAnswer again for the next word.
        /// </summary>
        async void ExecuteCommandCommandAnswer()
        {
            await AnswerAsync(Answer, false);
            Answer = "";

            RaisePropertyChanged(() => PlaceHolderText);
        }
    }
}
