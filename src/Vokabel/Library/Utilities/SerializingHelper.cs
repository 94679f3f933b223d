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
    /// <summary>
    /// Lists the types the serializer must know about when saving and restoring application state.
    /// </summary>
    public class SerializingHelper
    {
        /// <summary>
        /// Every type that may appear in the saved state must be in this list, or reading and
        /// writing it will fail for the serializer; a newly added quiz view model must be added
        /// here too.
        /// </summary>
        public static List<Type> GetKnownTypes()
        {
            List<Type> namesToSerialize = new List<Type>();
            namesToSerialize.Add(typeof(SharedObjects));

            namesToSerialize.Add(typeof(VokabelDocumentViewModel));

            // IFileReference is an interface, so it is listed because saved values are held
            // through that interface type.
            namesToSerialize.Add(typeof(IFileReference));

            namesToSerialize.Add(typeof(FileActionViewModel));

            namesToSerialize.Add(typeof(NormalQuizViewModel));
            namesToSerialize.Add(typeof(FlashCardViewModel));
            namesToSerialize.Add(typeof(HangManViewModel));
            namesToSerialize.Add(typeof(AnagramViewModel));
            namesToSerialize.Add(typeof(MultipleChoiceViewModel));
            namesToSerialize.Add(typeof(QuizResultViewModel));

            namesToSerialize.Add(typeof(ImportViewModel));
            namesToSerialize.Add(typeof(OpenExampleViewModel));

            return namesToSerialize;
        }
    }

}
