/*
 * Callback contract that lets a listener observe a document view model after its book is read
 * from, or saved to, a file reference.
 */
using com.minera.Mvvm.Services.File;
using com.minera.Mvvm.Vokabel.Library.Models.VokabelCore;

namespace com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument
{
    public interface IVokabelDocumentReadSaveTracker
    {
        void OnDocumentRead(VokabelDocumentViewModel vokabelDocumentViewModel, Book book, IFileReference fileReference);

        void OnDocumentSaved(VokabelDocumentViewModel vokabelDocumentViewModel, Book book, IFileReference fileReference);
    }
}
