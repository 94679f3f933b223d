/*
 * Collects a fixed set of application types into a list through GetKnownTypes.
 */
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Vokabel.Library.ViewModels.FileAction;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Anagram;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.FlashCard;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.HangMan;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.MultipleChoice;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.NormalQuiz;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.Result;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using System.Collections.Generic;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument.Import;
using com.minera.Mvvm.Vokabel.Library.ViewModels.OpenExample;
using System;

namespace com.minera.Mvvm.Vokabel.Library.Utilities
{
    public class SerializingHelper
    {
        /// <summary>
        /// Builds a new list on each call, so a caller may add to it without affecting other
        /// callers. It holds twelve types: the shared-objects holder, the document view model, the
        /// IFileReference interface, the file-action view model, five quiz view models plus the
        /// quiz result, and the import and open-example view models.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            List<Type> knownTypes = new List<Type>();
            knownTypes.Add(typeof(SharedObjects));

            knownTypes.Add(typeof(VokabelDocumentViewModel));

            // An interface type is listed here, not only concrete classes.
            knownTypes.Add(typeof(IFileReference));

            knownTypes.Add(typeof(FileActionViewModel));

            knownTypes.Add(typeof(NormalQuizViewModel));
            knownTypes.Add(typeof(FlashCardViewModel));
            knownTypes.Add(typeof(HangManViewModel));
            knownTypes.Add(typeof(AnagramViewModel));
            knownTypes.Add(typeof(MultipleChoiceViewModel));
            knownTypes.Add(typeof(QuizResultViewModel));

            knownTypes.Add(typeof(ImportViewModel));
            knownTypes.Add(typeof(OpenExampleViewModel));

            return knownTypes;
        }
    }

}
