/*
 * Supplies the option lists for the settings screens. Each property pairs every value of one
 * settings enum with its localized label as TextValue entries, and the static helpers convert
 * between those arrays and what a list control needs. A typical path fills a list with GetStrings,
 * maps the chosen label back with GetObject, or finds the label for a stored value with GetString.
 * Every property builds a new array on each read and fetches its labels from
 * Resources.Strings.Instance at that moment, so the texts follow the current resource strings.
 */
using com.minera.Mvvm.Vokabel.Library.Models.Settings;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;
using System;
using System.Linq;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class EnumTextHelper
    {
        /// <summary>
        /// Three entries in the order All, LetterAndSpaces, OnlyLetters; the array order is the
        /// order a list built from it shows.
        /// </summary>
        public static TextValue[] CharacterCheckingModeTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(CharacterCheckingMode.All, Resources.Strings.Instance.QuizSettings_Correction_CharacterCheck_All),
                    new TextValue(CharacterCheckingMode.LetterAndSpaces, Resources.Strings.Instance.QuizSettings_Correction_CharacterCheck_LetterAndSpaces),
                    new TextValue(CharacterCheckingMode.OnlyLetters, Resources.Strings.Instance.QuizSettings_Correction_CharacterCheck_OnlyLetters)
                };
            }
        }

        public static TextValue[] QuizSpeechModeTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(QuizSpeechSettings.SpeechMode.Off, Resources.Strings.Instance.QuizSettings_Speech_SpeechMode_None),
                    new TextValue(QuizSpeechSettings.SpeechMode.SpeechQuestion, Resources.Strings.Instance.QuizSettings_Speech_SpeechMode_Question),
                    new TextValue(QuizSpeechSettings.SpeechMode.SpeechAnswer, Resources.Strings.Instance.QuizSettings_Speech_SpeechMode_Answer)
                };
            }
        }

        public static TextValue[] QuizOrderTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(QuizOrder.StraightOrder, Resources.Strings.Instance.QuizSettings_Quiz_Order_Straight),
                    new TextValue(QuizOrder.RandomOrder, Resources.Strings.Instance.QuizSettings_Quiz_Order_Random),
                    new TextValue(QuizOrder.BackwardOrder, Resources.Strings.Instance.QuizSettings_Quiz_Order_Backward)
                };
            }
        }

        /// <summary>
        /// Six requiz choices. The array's order, not the enum's numeric values, sets the display
        /// order and the indexes returned by GetStrings and GetValues.
        /// </summary>
        public static TextValue[] RequizModeTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(QuizSettings.RequizSetting.Never, Resources.Strings.Instance.QuizSettings_Quiz_Requiz_Never),
                    new TextValue(QuizSettings.RequizSetting.AskImmediately, Resources.Strings.Instance.QuizSettings_Quiz_Requiz_AskImmediately),
                    new TextValue(QuizSettings.RequizSetting.AfterEachQuiz, Resources.Strings.Instance.QuizSettings_Quiz_Requiz_AfterEachQuiz),
                    new TextValue(QuizSettings.RequizSetting.AfterEachQuizMax1, Resources.Strings.Instance.QuizSettings_Quiz_Requiz_AfterEachQuiz_Max1),
                    new TextValue(QuizSettings.RequizSetting.AfterEachQuizMax2, Resources.Strings.Instance.QuizSettings_Quiz_Requiz_AfterEachQuiz_Max2),
                    new TextValue(QuizSettings.RequizSetting.AfterEachQuizMax3, Resources.Strings.Instance.QuizSettings_Quiz_Requiz_AfterEachQuiz_Max3),
                    
                };
            }
        }

        public static TextValue[] MultipleQuestionsShowOrderTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(MultipleQuestionShowOrder.Normal, Resources.Strings.Instance.QuizSettings_Quiz_MultipleQuestions_ShowNormal),
                    new TextValue(MultipleQuestionShowOrder.Shuffled, Resources.Strings.Instance.QuizSettings_Quiz_MultipleQuestions_ShowShuffled),
                    new TextValue(MultipleQuestionShowOrder.ShowOne, Resources.Strings.Instance.QuizSettings_Quiz_MultipleQuestions_ShowOne)
                };
            }
        }

        /// <summary>
        /// Eleven entries: Never, nine percentage steps from 10 to 90, and Always.
        /// </summary>
        public static TextValue[] IncludeFlagTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(QuizSettings.IncludeFlags.Never, Resources.Strings.Instance.QuizSettings_Quiz_Flags_Never),
                    new TextValue(QuizSettings.IncludeFlags.Percent10,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 10)),
                    new TextValue(QuizSettings.IncludeFlags.Percent20,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 20)),
                    new TextValue(QuizSettings.IncludeFlags.Percent30,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 30)),
                    new TextValue(QuizSettings.IncludeFlags.Percent40,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 40)),
                    new TextValue(QuizSettings.IncludeFlags.Percent50,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 50)),
                    new TextValue(QuizSettings.IncludeFlags.Percent60,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 60)),
                    new TextValue(QuizSettings.IncludeFlags.Percent70,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 70)),
                    new TextValue(QuizSettings.IncludeFlags.Percent80,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 80)),
                    new TextValue(QuizSettings.IncludeFlags.Percent90,
                        string.Format(Resources.Strings.Instance.QuizSettings_Quiz_Flags_XPercent, 90)),
                    new TextValue(QuizSettings.IncludeFlags.Always, Resources.Strings.Instance.QuizSettings_Quiz_Flags_Always),
                };
            }
        }

        /// <summary>
        /// Three ways of grading a question that has several answers, from one answer being enough
        /// to all answers being required.
        /// </summary>
        public static TextValue[] SeveralAnswersTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(CorrectionSettings.SeveralAnswersSetting.OneAnswerEnough, Resources.Strings.Instance.QuizSettings_Correction_SeveralAnswers_OneIsEnough),
                    new TextValue(CorrectionSettings.SeveralAnswersSetting.OneAnswerEnoughButShowAllAnswers, Resources.Strings.Instance.QuizSettings_Correction_SeveralAnswers_OneIsEnoughShowAnswer),
                    new TextValue(CorrectionSettings.SeveralAnswersSetting.AllAnswersRequired, Resources.Strings.Instance.QuizSettings_Correction_SeveralAnswers_AllAnswersRequired),
                };
            }
        }

        /// <summary>
        /// Update-check intervals from Never through daily and weekly to monthly.
        /// </summary>
        public static TextValue[] SoftwareUpdateCheckIntervallTexts
        {
            get
            {
                return new TextValue[]
                {
                    new TextValue(MainSettings.SoftwareUpdateCheckIntervallEnum.Never, Resources.Strings.Instance.Settings_UpdateCheck_Never),
                    new TextValue(MainSettings.SoftwareUpdateCheckIntervallEnum.OncePerDay, Resources.Strings.Instance.Settings_UpdateCheck_OncePerDay),
                    new TextValue(MainSettings.SoftwareUpdateCheckIntervallEnum.OncePerWeek, Resources.Strings.Instance.Settings_UpdateCheck_OncePerWeek),
                    new TextValue(MainSettings.SoftwareUpdateCheckIntervallEnum.OncePerMonth, Resources.Strings.Instance.Settings_UpdateCheck_OncePerMonth),
                };
            }
        }


        /// <summary>
        /// Copies the labels into a new array of the same length. Entry i matches entry i of
        /// GetValues on the same input, so a selected index in a list maps straight back to its
        /// value. An empty input gives an empty array.
        /// </summary>
        public static string[] GetStrings(TextValue[] values)
        {
            string[] ret = new string[values.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = values[i].Text;
            }

            return ret;
        }

        /// <summary>
        /// Extracts the values, boxed as object, in the same order as GetStrings.
        /// </summary>
        public static object[] GetValues(TextValue[] values)
        {
            object[] ret = new object[values.Length];
            for (int i = 0; i < ret.Length; i++)
            {
                ret[i] = values[i].Value;
            }

            return ret;
        }

        /// <summary>
        /// Returns the label of the first entry whose value equals the given one, scanning in array
        /// order.
        /// </summary>
        public static string GetString(TextValue[] values, object value)
        {
            foreach (TextValue text in values)
            {
                // Equals on a boxed enum is true only for the same enum type and value, so passing
                // the underlying integer, such as 1, matches nothing.
                if (text.Value.Equals(value))
                {
                    return text.Text;
                }
            }


            // Reaching here means no entry matched. The method throws instead of returning null,
            // and puts the missing value in the message.
            throw new Exception("Didn't found " + value);
        }

        /// <summary>
        /// Reverse of GetString: it finds the value for a given label, again taking the first match
        /// and throwing when none matches.
        /// </summary>
        public static object GetObject(TextValue[] values, object text)
        {
            foreach (TextValue obj in values)
            {
                // String equality here is exact and case-sensitive, and a non-string argument
                // never matches, so the label must be passed exactly as GetStrings returned it.
                if (obj.Text.Equals(text))
                {
                    return obj.Value;
                }
            }


            throw new Exception("Didn't found " + text);
        }
    }
}
