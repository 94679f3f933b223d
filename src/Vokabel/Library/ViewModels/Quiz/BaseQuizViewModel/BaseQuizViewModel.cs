/*
 * Runs a vocabulary quiz screen on top of a quiz object. It exposes the quiz's question, answer,
 * score and progress as bindable properties. The protected answer methods send an answer to the
 * quiz, play a sound, may show a dialog and raise change notifications, then either start the next
 * question or close and open the result view. When serialized, the quiz is stored as bytes and is
 * rebuilt on first access against the document found in the shared object registry under the book
 * manager id. Closing asks for confirmation once any word has been answered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using com.minera.Mvvm.Common;
using com.minera.Mvvm.Interfaces;
using com.minera.Mvvm.Misc;
using com.minera.Mvvm.Services.Dialog;
using com.minera.Mvvm.Services.Media;
using com.minera.Mvvm.Services.View;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Utilities.ByteData;
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using com.minera.Mvvm.Vokabel.Library.Resources;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Result;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.BaseQuizViewModel
{
    using Quiz = Models.VokabelCore.Quiz;

    #region BaseQuizViewModel implementation

    [DataContract]
    public class BaseQuizViewModel : SerializableBaseViewModel, IViewModelCloseEvent, IViewModelCloseCommand, IViewModelNavigatedFrom
    {
        #region Public and private fields, properties and constructors

        /// <summary>
        /// Invoked through Close to ask the hosting view to close; stays null until a view assigns
        /// it.
        /// </summary>
        public Action OnViewModelClose
        {
            get;
            set;
        }

        /// <summary>
        /// Invoked after an answer or skip when the quiz is not finished, so the view can reset for
        /// the next question; skipped when null.
        /// </summary>
        public Action OnNewQuestionStarted
        {
            get;
            set;
        }

        /// <summary>
        /// Key of the document view model in the shared object registry; it is serialized so the
        /// quiz can be reattached to the same document after restore.
        /// </summary>
        [DataMemberAttribute]
        private string _BookManagerId;

        /// <summary>
        /// Serialized form of the quiz, filled by OnSerializing and consumed once by the
        /// QuizManager getter.
        /// </summary>
        [DataMemberAttribute]
        byte[] _QuizData;

        /// <summary>
        /// Not a data member, so it is null after deserialization until QuizManager rebuilds it
        /// from _QuizData.
        /// </summary>
        Quiz _QuizManager;

        protected Quiz QuizManager
        {
            get
            {
                // A null field here means the instance was restored from serialized data, so the
                // quiz is rebuilt from the stored bytes and the current document. The bytes are
                // then dropped so they are not parsed again.
                if (this._QuizManager == null)
                {
                    ByteDataReader reader = new ByteDataReader(_QuizData);
                    _QuizManager = new Quiz(reader, this.VokabelDocument.Document);
                    _QuizData = null;
                }

                return _QuizManager;
            }
        }

        protected VokabelDocument.VokabelDocumentViewModel VokabelDocument
        {
            get
            {
                // Looked up on every access rather than cached; the registry must still hold the
                // document under _BookManagerId whenever the quiz is rebuilt or results are shown.
                return (VokabelDocument.VokabelDocumentViewModel) IoC.Resolve<SharedObjects>().Objects[_BookManagerId];
            }
        }

        public override ObjectSerializingType SerializingType
        {
            get
            {
                return ObjectSerializingType.Global;
            }
        }

        /// <summary>
        /// When false, finishing the quiz does not close the view or open the result, so a derived
        /// class can handle completion itself; Init resets it to true.
        /// </summary>
        protected bool AutoClose = true;

        /// <summary>
        /// Holds the sound, popup and several-answers options; it is read fresh in Init and can be
        /// changed in memory by AnswerSingleAnswerRight.
        /// </summary>
        protected CorrectionSettings _CorrectionSettings;

        /* 
         * This constructor handles the creation of this class during the interaction
         * with the design surface ONLY. 
         * 
         * Don't write any other code in this constructor.
         */
        public BaseQuizViewModel()
        {
            if (IsInDesignModeStatic)
            {
                Book b = new Book();
                b.Language0 = "Swedish";
                b.Language1 = "English";

                b.addWord("häst d lakjsdlkajsdlaöksd alöksd jalöksdj lökqjwe lökasjf ljkrtlaksdj aölskdj alökqjwe alöksjd asd asd qwe * hoppande ko askld jalskd jalöskdj alsdkj alkdja sdlkja sdlkajs dlöakjsd alksjda ölsdj asda sdw qwe wet ewr sdf qew qwe qwerwer werwer wer ", "horse", false, false, "");
                b.addWord("hund", "dog", false, false, "");
                b.addWord("katt", "cat", false, false, "");
                b.addWord("fisk", "fish", false, false, "");
                b.addWord("val", "whale", false, false, "");
                b.addWord("orm", "snake", false, false, "");


                // Builds a small sample quiz from the sample book so the designer has a question,
                // an answer and progress to display.
                _QuizManager = new Quiz(b, 3, 10, RequizTypeMode.None, 
                    MultipleQuestionShowOrder.Shuffled, 3, true, QuizOrder.StraightOrder, 
                    true, IncludeFlagMode.IncludeFlags,
                     100, CharacterCheckingMode.OnlyLetters, false, null);

                // A few answers are given up front so score and progress bindings show non-zero
                // values in the designer.
                _QuizManager.answer("horse", false);
                _QuizManager.answer("dog", false);
                _QuizManager.answer("c", false);
                _QuizManager.answer("f", false);
            }

            Init();
        }

        /// <summary>
        /// Runtime constructor: the quiz is already built by the caller, and bookManagerId must
        /// name the document's entry in the shared object registry.
        /// </summary>
        public BaseQuizViewModel(Quiz quiz, string bookManagerId)
        {
            _BookManagerId = bookManagerId;
            _QuizManager = quiz;

            Init();
        }

        protected override void OnSerializing(StreamingContext context)
        {
            // Goes through the QuizManager getter, so a quiz that was never rebuilt since the last
            // restore is first loaded from the old bytes and then written out again.
            ByteDataWriter writer = new ByteDataWriter();
            QuizManager.serialize(writer);
            this._QuizData = writer.Data;

            base.OnSerializing(context);
        }

        protected override void OnDeserialized(StreamingContext context)
        {
            base.OnDeserialized(context);

            // Correction settings are not data members, so Init runs again after restore to read
            // them and to reset AutoClose.
            Init();
        }

        /// <summary>
        /// Shared by both constructors and OnDeserialized; derived classes that override it should
        /// call the base version so the settings object exists before any answer method runs.
        /// </summary>
        protected virtual void Init()
        {
            _CorrectionSettings = new CorrectionSettings();
            _CorrectionSettings.ReadSettings();

            AutoClose = true;
        }

        /// <summary>
        /// Gives bindings access to the localized string resources.
        /// </summary>
        public Strings T { get { return Strings.Instance; } }

        /// <summary>
        /// Refreshes every question-, progress- and score-related binding. Answer methods call it
        /// after any popup closes, so the view keeps showing the answered question while the dialog
        /// is open.
        /// </summary>
        protected void NotifyProgressChanged()
        {
            this.RaisePropertyChanged(() => this.CurrentQuestion);
            this.RaisePropertyChanged(() => this.CurrentQuestions);
            this.RaisePropertyChanged(() => this.CurrentAnswer);
            this.RaisePropertyChanged(() => this.CurrentAnswers);

            this.RaisePropertyChanged(() => this.CurrentQuizWordPosition);
            this.RaisePropertyChanged(() => this.CurrentQuizWordCount);

            this.RaisePropertyChanged(() => this.TotalRightCount);
            this.RaisePropertyChanged(() => this.TotalErrorCount);
            this.RaisePropertyChanged(() => this.TotalAnsweredWordCount);
            this.RaisePropertyChanged(() => this.HasAnswered);
            this.RaisePropertyChanged(() => this.RightPercent);

            this.RaisePropertyChanged(() => this.CurrentQuizType);
            this.RaisePropertyChanged(() => this.CurrentQuiz);
            this.RaisePropertyChanged(() => this.CurrentRequiz);

            this.RaisePropertyChanged(() => this.IsDone);
            this.RaisePropertyChanged(() => this.ProgressStatus);

            this.RaisePropertyChanged(() => this.HasMultipleAnswers);
            this.RaisePropertyChanged(() => this.MultipleAnswersStatus);
            this.RaisePropertyChanged(() => this.CurrentWordAnswerCount);
            this.RaisePropertyChanged(() => this.CurrentWordTotalAnswerCount);
        }

        /// <summary>
        /// Refreshes only the counters, so the score updates before a popup is shown while the
        /// question text stays unchanged.
        /// </summary>
        protected void NotifyScoreChanged()
        {
            this.RaisePropertyChanged(() => this.TotalRightCount);
            this.RaisePropertyChanged(() => this.TotalErrorCount);
            this.RaisePropertyChanged(() => this.TotalAnsweredWordCount);
            this.RaisePropertyChanged(() => this.HasAnswered);
            this.RaisePropertyChanged(() => this.RightPercent);
            this.RaisePropertyChanged(() => this.CurrentWordAnswerCount);
            this.RaisePropertyChanged(() => this.CurrentWordTotalAnswerCount);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Language of the answers.
        /// </summary>
        public string AnswerLanguage
        {
            get
            {
                return QuizManager.getAnswerLanguage();
            }
        }

        /// <summary>
        /// Language of the questions.
        /// </summary>
        public string QuestionLanguage
        {
            get
            {
                return QuizManager.getQuestionLanguage();
            }
        }

        /// <summary>
        /// Current word currently shown.
        /// </summary>
        public string CurrentQuestion
        {
            get
            {
                // The single-string form of the current question; CurrentQuestions gives the same
                // word split into its separate entries.
                return QuizManager.getCurrentQuestion().ToString();
            }
        }

        /// <summary>
        /// Current word currently shown.
        /// </summary>
        public string[] CurrentQuestions
        {
            get
            {
                return QuizManager.getCurrentQuestion().Words;
            }
        }

        public string CurrentAnswer
        {
            get
            {
                return QuizManager.getCurrentAnswer().ToString();
            }
        }

        public string[] CurrentAnswers
        {
            get
            {
                return QuizManager.getCurrentAnswer().Words;
            }
        }

        public int CurrentQuizWordPosition
        {
            get
            {
                // The quiz position is zero-based; adding 1 gives the number shown to the user, so
                // the first word displays as 1.
                return 1 + QuizManager.CurrentWordQuizPosition;
            }
        }

        public int CurrentQuizWordCount
        {
            get
            {
                return QuizManager.getCurrentQuizWordCount();
            }
        }

        public int TotalRightCount
        {
            get
            {
                return QuizManager.RightCount;
            }
        }

        public int TotalErrorCount
        {
            get
            {
                return QuizManager.ErrorCount;
            }
        }

        public int TotalAnsweredWordCount
        {
            get
            {
                // Counts answers, not distinct words, so a word answered twice counts twice.
                return QuizManager.ErrorCount + QuizManager.RightCount;
            }
        }

        public bool HasAnswered
        {
            get
            {
                return TotalAnsweredWordCount > 0;
            }
        }

        public double RightPercent
        {
            get
            {
                // Guards against division by zero before anything is answered, returning 0
                // instead.
                if (TotalAnsweredWordCount <= 0)
                {
                    return 0;
                }

                // Example: 7 right and 3 wrong give 7 * 100.0 / 10 = 70.0.
                return TotalRightCount * 100.0 / TotalAnsweredWordCount;
            }
        }

        /// <summary>
        /// Counts distinct quiz words with at least one right or wrong answer. It is the shared
        /// denominator of the three percentages below.
        /// </summary>
        private double CountOfWordsThatHasBeenAnswered
        {
            get
            {
                return (from v in QuizManager.TotalQuizWords
                        where v.RightAnswers > 0 || v.WrongAnswers > 0
                        select v).Count();
            }
        }

        public double WordsWithAllRightPercent
        {
            get
            {
                // The three word percentages use disjoint filters that are each subsets of the
                // denominator's words. With 10 answered words, of which 6 are only right, 3 are
                // mixed and 1 is only wrong, they give 60, 30 and 10.
                return (from v in QuizManager.TotalQuizWords
                        where v.RightAnswers > 0 && v.WrongAnswers == 0
                        select v).Count() * 100.0 / CountOfWordsThatHasBeenAnswered;
            }
        }

        public double WordsWithSomeWrongPercent
        {
            get
            {
                return (from v in QuizManager.TotalQuizWords
                        where v.RightAnswers > 0 && v.WrongAnswers > 0
                        select v).Count() * 100.0 / CountOfWordsThatHasBeenAnswered;
            }
        }

        public double WordsWithAllWrongPercent
        {
            get
            {
                return (from v in QuizManager.TotalQuizWords
                        where v.RightAnswers == 0 && v.WrongAnswers > 0
                        select v).Count() * 100.0 / CountOfWordsThatHasBeenAnswered;
            }
        }

        public QuizMode CurrentQuizType
        {
            get
            {
                return QuizManager.CurrentQuizType;
            }
        }

        public int CurrentQuiz
        {
            get
            {
                // The quiz round index is zero-based; 1 is added for display, as with
                // CurrentRequiz below.
                return QuizManager.CurrentQuiz + 1;
            }
        }

        public int CurrentRequiz
        {
            get
            {
                return QuizManager.CurrentRequiz + 1;
            }
        }

        public bool IsDone
        {
            get
            {
                return QuizManager.allQuizIsDone();
            }
        }

        public string ProgressStatus
        {
            get
            {
                string requizStatus = "";

                // A requiz counter is added only while a requiz round is running.
                if (CurrentQuizType == QuizMode.RunningRequiz)
                {
                    // A negative RequizCount selects the format without an upper limit; otherwise
                    // the format shows the current requiz out of RequizCount.
                    if (QuizManager.RequizCount < 0)
                    {
                        requizStatus = String.Format(T.Quiz_Status_Progress_Requiz_Infinite, CurrentRequiz);
                    }
                    else
                    {
                        requizStatus = String.Format(T.Quiz_Status_Progress_Requiz, CurrentRequiz, QuizManager.RequizCount);
                    }
                }

                // requizStatus stays empty outside a requiz and fills the last placeholder.
                return String.Format(T.Quiz_Status_Progress, CurrentQuizWordPosition, CurrentQuizWordCount, CurrentQuiz, QuizManager.QuizCount, requizStatus);
            }
        }

        public string MultipleAnswersStatus
        {
            get
            {
                // Words with a single answer get an empty status, so the view can show nothing.
                if (!HasMultipleAnswers)
                {
                    return "";
                }

                // The No_Answers pattern stays in place while none of the synonyms have been given
                // yet.
                string pattern = T.Quiz_General_Multiple_Answer_Status_No_Answers;

                if (HasMultipleAnswers && CurrentWordAnswerCount > 0)
                {
                    pattern = T.Quiz_General_Multiple_Answer_Status_Some_Answers_Several_Left;

                    // Example: 3 answers in total with 2 already given leaves 1, selecting the
                    // One_Left pattern; with 1 given, 2 are left and the Several_Left pattern
                    // stays. The format always receives the total and the number remaining.
                    if (CurrentWordTotalAnswerCount - CurrentWordAnswerCount == 1)
                    {
                        pattern = T.Quiz_General_Multiple_Answer_Status_Some_Answers_One_Left;
                    }
                }

                return String.Format(pattern, CurrentWordTotalAnswerCount, CurrentWordTotalAnswerCount - CurrentWordAnswerCount);
            }
        }

        public bool HasMultipleAnswers
        {
            get
            {
                // In the designer the multiple-answer status is always shown so its layout can be
                // edited.
                if (IsInDesignModeStatic)
                {
                    return true;
                }

                return CurrentWordTotalAnswerCount > 1;
            }
        }

        public int CurrentWordAnswerCount
        {
            get
            {
                return QuizManager.getCurrentAnswerCount();
            }
        }

        public int CurrentWordTotalAnswerCount
        {
            get
            {
                return QuizManager.getCurrentAnswerTotalCount();
            }
        }

        #endregion

        #region Command functions

        /// <summary>
        /// Counts the current word as answered by sending its next missing synonym, so repeated
        /// calls work through the synonyms one at a time. When forceCheckEveryAnswer is set, the
        /// in-memory correction mode is switched for the rest of this instance's life, until Init
        /// reads the settings again.
        /// </summary>
        protected void AnswerSingleAnswerRight(bool forceCheckEveryAnswer)
        {
            if (forceCheckEveryAnswer)
            {
                this._CorrectionSettings.SeveralAnswersSettingMode = CorrectionSettings.SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers;
            }

            WordUnit currentAnswer = QuizManager.getCurrentAnswer();

            // CurrentWordAnswerCount is how many synonyms were already given, so it indexes the
            // next unanswered one. Example: with answers horse, mare and steed and one already
            // given, Words[1] ("mare") is sent.
            Quiz.AnswerResult result = QuizManager.answer(currentAnswer.Words[CurrentWordAnswerCount], false);
            NotifyProgressChanged();

            // While the word still needs more answers there is no sound and no advance; progress
            // was already refreshed so the answer counter updates.
            if (result == Quiz.AnswerResult.NeedMoreAnswers)
            {
                return;
            }

            PlayRightSound();

            if (QuizManager.allQuizIsDone())
            {
                if (AutoClose == true)
                {
                    CloseAndShowResult();
                }
            }
            else if (OnNewQuestionStarted != null)
            {
                OnNewQuestionStarted();
            }
        }

        /// <summary>
        /// Marks the whole current word as right by sending its full answer text; the result is not
        /// checked, so the right sound always plays.
        /// </summary>
        protected void AnswerRight()
        {
            WordUnit currentAnswer = QuizManager.getCurrentAnswer();
            QuizManager.answer(currentAnswer.ToString(), false);

            PlayRightSound();
            NotifyProgressChanged();

            if (QuizManager.allQuizIsDone())
            {
                if (AutoClose == true)
                {
                    CloseAndShowResult();
                }
            }
            else if (OnNewQuestionStarted != null)
            {
                OnNewQuestionStarted();
            }
        }

        protected async Task AnswerWrong(bool showPopup)
        {
            // Captured before the answer is sent so the popup shows the word that was asked,
            // whatever answer does to the current position.
            WordUnit currentAnswer = QuizManager.getCurrentAnswer();
            // An empty string is sent as the answer, which the quiz scores as this word's wrong
            // answer.
            QuizManager.answer("", false);

            PlayWrongSound();
            NotifyScoreChanged();

            if (_CorrectionSettings.ShowAnswerIfWrong && showPopup)
            {
                String title = T.Quiz_General_Dialog_Wrong_Title;

                String more = "";
                // For several synonyms, blank lines are put before the list so it starts on its
                // own line under the message text.
                if (currentAnswer.Words.Length > 1)
                {
                    more = Environment.NewLine + Environment.NewLine;
                }

                String message = String.Format(T.Quiz_General_Dialog_Wrong_Message, more + currentAnswer.ToString(Environment.NewLine));

                await IoC.Resolve<IDialogManager>().OpenOKDialogAsync(title, message, T.GeneralButtonOK, DialogManagerImage.Information);
            }

            NotifyProgressChanged();

            if (QuizManager.allQuizIsDone())
            {
                if (AutoClose == true)
                {
                    CloseAndShowResult();
                }
            }
            else if (OnNewQuestionStarted != null)
            {
                OnNewQuestionStarted();
            }
        }

        /// <summary>
        /// Scores free text typed by the user and reacts to the result: sound for all right or
        /// wrong, a popup with the correct answers when wrong and enabled, and a synonyms popup for
        /// a partly right answer in the show-all mode. Other results, such as NeedMoreAnswers, get
        /// neither sound nor popup. The result is returned after any popup has closed and the next
        /// question or the result view has started.
        /// </summary>
        protected async Task<Quiz.AnswerResult> AnswerAsync(string answer,
            bool allAnswersHasToBeAnsweredOtherwiseWrong)
        {
            WordUnit currentAnswer = QuizManager.getCurrentAnswer();
            Quiz.AnswerResult result = QuizManager.answer(answer, allAnswersHasToBeAnsweredOtherwiseWrong);

            String popupMessage = null;
            String popupTitle = null;


            if (result == Quiz.AnswerResult.AllRight)
            {
                PlayRightSound();
            }
            else if (result == Quiz.AnswerResult.Wrong)
            {
                PlayWrongSound();

                if (_CorrectionSettings.ShowAnswerIfWrong)
                {
                    popupTitle = T.Quiz_General_Dialog_Wrong_Title;

                    String more = "";
                    if (currentAnswer.Words.Length > 1)
                    {
                        more = Environment.NewLine + Environment.NewLine;
                    }

                    popupMessage = String.Format(T.Quiz_General_Dialog_Wrong_Message, more + currentAnswer.ToString(Environment.NewLine));
                }
            }
            else if (result == Quiz.AnswerResult.SomeRight)
            {
                // A partly right answer shows the remaining synonyms only in this correction mode;
                // in other modes it passes silently.
                if (_CorrectionSettings.SeveralAnswersSettingMode == CorrectionSettings.SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers)
                {
                    popupTitle = T.Quiz_General_Dialog_Right_But_Synonyms_Title;
                    popupMessage = String.Format(T.Quiz_General_Dialog_Right_But_Synonyms_Message,
                        currentAnswer.ToString(Environment.NewLine));

                }
            }

            NotifyScoreChanged();

            // The dialog is awaited, so the question does not change until the user dismisses it.
            if (popupMessage != null)
            {
                await IoC.Resolve<IDialogManager>().OpenOKDialogAsync(popupTitle, popupMessage, T.GeneralButtonOK, DialogManagerImage.Information);
            }

            NotifyProgressChanged();

            if (QuizManager.allQuizIsDone())
            {
                if (AutoClose == true)
                {
                    CloseAndShowResult();
                }
            }
            else if (OnNewQuestionStarted != null)
            {
                OnNewQuestionStarted();
            }

            return result;
        }

        /// <summary>
        /// Next question.
        /// </summary>
        protected void NextQuestion()
        {
            // Skips to the next word without scoring the current one, then finishes or starts the
            // next question like the answer methods.
            QuizManager.nextWord();
            NotifyProgressChanged();

            if (QuizManager.allQuizIsDone())
            {
                if (AutoClose == true)
                {
                    CloseAndShowResult();
                }
            }
            else if (OnNewQuestionStarted != null)
            {
                OnNewQuestionStarted();
            }
        }

        protected void PlayWrongSound()
        {
            // Sounds play only when enabled in the correction settings read by Init.
            if (_CorrectionSettings.SoundIfWrong)
            {
                IoC.Resolve<ISoundPlayerService>().PlaySound(SoundService.TypeOfSound.Wrong);
            }
        }

        protected void PlayRightSound()
        {
            if (_CorrectionSettings.SoundIfRight)
            {
                IoC.Resolve<ISoundPlayerService>().PlaySound(SoundService.TypeOfSound.Right);
            }
        }

        #endregion

        #region Command Close

        RelayCommand _CommandClose;

        /// <summary>
        /// Close command
        /// </summary>
        public RelayCommand CommandClose
        {
            // Created on first access and then reused, so bindings always see the same command
            // instance.
            get { return _CommandClose = _CommandClose ?? new RelayCommand(ExecuteCommandClose); }
        }

        /// <summary>
        /// Set while the confirmation dialog is open, so a second close request during that await
        /// returns at once instead of opening another dialog.
        /// </summary>
        bool _IsExecutingClose = false;

        /// <summary>
        /// obj is an ExecuteCloseCommandArgs when the request comes from a closing view, and null
        /// when it comes from the button. The args' CancelClose tells the caller whether to stop
        /// the pending close.
        /// </summary>
        protected async virtual void ExecuteCommandClose(object obj)
        {
            ExecuteCloseCommandArgs cancelClose = obj as ExecuteCloseCommandArgs;

            // With nothing answered or the quiz finished there is nothing to lose, so the close
            // goes ahead without asking and without a result view.
            if (this.TotalAnsweredWordCount <= 0 || this.QuizManager.allQuizIsDone())
            {
                if (cancelClose != null)
                {
                    cancelClose.CancelClose = false;
                }
                else
                {
                    Close();
                }

                return;
            }

            if (_IsExecutingClose)
            {
                return;
            }

            try
            {
                _IsExecutingClose = true;

                if (cancelClose != null)
                {
                    // The pending close is cancelled first because the decision only arrives after
                    // awaiting the dialog.
                    cancelClose.CancelClose = true;

                    if (Platform.IsUniversalWindows)
                    {
                        // On Universal Windows the args are dropped, so a Yes leads to an explicit
                        // CloseAndShowResult rather than letting the cancelled close go ahead.
                        cancelClose = null;
                    }
                }

                DialogManagerButton result;

                // Phones get a Yes/No dialog with No as default and back result. Other platforms
                // get Yes/No/Cancel, where Cancel is the escape result.
                if (Platform.IsWindowsPhone || Platform.IsUniversalWindowsPhone)
                {
                    result = await IoC.Resolve<IDialogManager>().OpenYesNoDialogAsync(T.Quiz_Quit_Dialog_Warning_Title,
                        T.Quiz_Quit_Dialog_Warning_Message, T.GeneralButtonYes, T.GeneralButtonNo,
                        DialogManagerImage.Question, DialogManagerButton.No, DialogManagerButton.No);
                }
                else
                {
                    result = await IoC.Resolve<IDialogManager>().OpenYesNoCancelDialogAsync(T.Quiz_Quit_Dialog_Warning_Title,
                        T.Quiz_Quit_Dialog_Warning_Message, T.GeneralButtonYes, T.GeneralButtonNo, T.GeneralButtonCancel,
                        DialogManagerImage.Question, DialogManagerButton.No, DialogManagerButton.Cancel);
                }

                // Any choice other than Yes keeps the quiz open; with args present the close stays
                // cancelled.
                if (result != DialogManagerButton.Yes)
                {
                    return;
                }

                if (cancelClose != null)
                {
                    // Lifting the cancel lets the original close proceed, so only the result view
                    // has to be opened here.
                    cancelClose.CancelClose = false;

                    ShowResult();
                }
                else
                {
                    CloseAndShowResult();
                }
            }
            finally
            {
                _IsExecutingClose = false;
            }
        }

        protected void Close()
        {
            // Hands the close request to the OnViewModelClose callback set by the view.
            ActionHelper.ExecuteAction(this.OnViewModelClose);
        }

        public void OnNavigatedFrom(NavigationFromReason        navigationReason)
        {
            // The view model is removed from the shared registry only when its view is closed, so
            // other navigations can still find it by ObjectId.
            if (navigationReason == NavigationFromReason.CurrentViewClosed)
            {
                IoC.Resolve<SharedObjects>().Objects.Remove(this.ObjectId);
            }
        }

        #endregion

        #region Finished

        protected void CloseAndShowResult()
        {
            // On the desktop the result is prepared before the quiz view closes, and elsewhere
            // after it.
            if (Platform.IsWindowsDesktop)
            {
                ShowResult();
            }

            Close();

            if (!Platform.IsWindowsDesktop)
            {
                ShowResult();
            }
        }

        private void ShowResult()
        {
            // With no answers there is no result view. This check goes through QuizManager, which
            // rebuilds _QuizManager if needed before the field is used directly below.
            if (this.TotalAnsweredWordCount > 0)
            {
                ResultSettings settings = new ResultSettings();
                settings.ReadSettings();

                // The document's flag count is read before and after the update so the result can
                // report the change.
                int previousFlags = this.VokabelDocument.Document.GetFlagCount(_QuizManager.LanguageQuery);

                // Here we will flag or unflag the words
                _QuizManager.updateBookFlagList(settings.FlagIfRight, settings.UnflagIfWrong);

                // Example: 12 flags before and 15 after give 3. The value is negative if the
                // update removed more flags than it added.
                int newFlags = this.VokabelDocument.Document.GetFlagCount(_QuizManager.LanguageQuery) - previousFlags;

                QuizResultViewModel vm = new QuizResultViewModel(_QuizManager, _BookManagerId, newFlags);
                // The result view model is registered in the shared registry so the opened view
                // can resolve it by ObjectId.
                IoC.Resolve<SharedObjects>().Add(vm);

                OpenViewData openViewData = new OpenViewData(ViewTypes.Quiz_Result, vm, vm.ObjectId);
                if (Platform.IsWindowsDesktop)
                {
                    // On the desktop the result view is queued on the document to open when it
                    // regains focus, rather than opened at once.
                    this.VokabelDocument.SetViewToOpenOnFocus(openViewData);
                }
                else
                {
                    IoC.Resolve<IViewOpener>().OpenView(openViewData);
                }
            }
        }

        #endregion

        #region Speak

        /// <summary>
        /// Caches the speakability check from its first evaluation; later changes to speech
        /// settings or languages are not picked up by this instance.
        /// </summary>
        bool? _IsSpeakable = null;

        public bool IsSpeakable
        {
            get
            {
                if (IsInDesignModeStatic)
                {
                    return true;
                }

                if (!_IsSpeakable.HasValue)
                {
                    // Off disables speech; question mode checks the question language; every other
                    // mode checks the answer language.
                    if (this.QuizSpeechSettings.SpeechModeValue == QuizSpeechSettings.SpeechMode.Off)
                    {
                        _IsSpeakable = false;
                    }
                    else if (this.QuizSpeechSettings.SpeechModeValue == QuizSpeechSettings.SpeechMode.SpeechQuestion)
                    {
                        // Question mode checks whether the question language can be spoken.
                        _IsSpeakable = SpeechHelper.IsLanguageSpeakable(QuestionLanguage);
                    }
                    else
                    {
                        _IsSpeakable = SpeechHelper.IsLanguageSpeakable(AnswerLanguage);
                    }
                }

                return _IsSpeakable.Value;
            }
        }

        RelayCommand _CommandSpeak;

        /// <summary>
        /// Speak command
        /// </summary>
        public RelayCommand CommandSpeak
        {
            get { return _CommandSpeak = _CommandSpeak ?? new RelayCommand(ExecuteCommandSpeak, CanExecuteCommandSpeak); }
        }

        private bool CanExecuteCommandSpeak()
        {
            // Bound to IsSpeakable, so the command is disabled whenever that check is false.
            return this.IsSpeakable;
        }

        private void ExecuteCommandSpeak()
        {
            // Checked again because the command can be run without going through CanExecute.
            if (!this.IsSpeakable)
            {
                return;
            }

            WordUnit wordUnit = null;
            String language;

            if (this.QuizSpeechSettings.SpeechModeValue == QuizSpeechSettings.SpeechMode.SpeechQuestion)
            {
                wordUnit = QuizManager.getCurrentQuestion();
                language = this.QuestionLanguage;
            }
            else
            {
                wordUnit = QuizManager.getCurrentAnswer();
                language = this.AnswerLanguage;
            }

            StringBuilder sb = new StringBuilder();
            // Each synonym goes on its own line so the speech helper receives them as separate
            // lines.
            foreach (String w in wordUnit.Words)
            {
                sb.AppendLine(w);
            }

            // The speech helper receives the text, its language and the bracket setting from the
            // speech settings.
            SpeechHelper.FindLanguageAndSpeech(sb.ToString(), language, this.QuizSpeechSettings.SpeechBrackets);
        }

        QuizSpeechSettings _QuizSpeechSettings;
        public QuizSpeechSettings QuizSpeechSettings
        {
            get
            {
                // Speech settings are read once on first use and kept for the lifetime of the view
                // model.
                if (this._QuizSpeechSettings == null)
                {
                    this._QuizSpeechSettings = new QuizSpeechSettings();
                    this._QuizSpeechSettings.ReadSettings();
                }

                return this._QuizSpeechSettings;
            }
        }

        #endregion
    }

    #endregion
}
