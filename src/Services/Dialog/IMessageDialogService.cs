/*
 * Declares two async dialog services: one shows message boxes with a title, message, image and
 * caller-supplied button captions, the other shows open and save file pickers. Each message-box
 * method completes with the pressed button as a DialogManagerButton, so callers compare against
 * that enum. Where the defaultButton and escapeButton parameters exist, their defaults are that
 * method's first and last listed button.
 */
using System;
using System.Threading.Tasks;
using com.minera.Mvvm.Services.File;

namespace com.minera.Mvvm.Services.Dialog
{
    public enum DialogManagerImage
    {
        Asterisk,

        Error,

        Exclamation,

        Hand,

        Information,

        None,

        Question,

        Stop,

        Warning,
    }

    /// <summary>
    /// Names whole button sets; a single pressed button is a DialogManagerButton, declared below.
    /// </summary>
    public enum DialogManagerButtons
    {
        OK,

        OKCancel,

        YesNo,

        YesNoCancel,
    }

    public enum DialogManagerButton
    {
        OK,

        Cancel,

        Yes,

        No,
    }

    public interface IDialogManager
    {
        Task<DialogManagerButton> OpenYesNoCancelDialogAsync(string title, string message, string yesText,
            string noText, string cancelText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.Yes,
            DialogManagerButton escapeButton = DialogManagerButton.Cancel);

        Task<DialogManagerButton> OpenYesNoDialogAsync(string title, string message, string yesText,
            string noText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.Yes,
            DialogManagerButton escapeButton = DialogManagerButton.No);

        Task<DialogManagerButton> OpenOKCancelDialogAsync(string title, string message, string okText,
            string cancelText, DialogManagerImage image,            
            DialogManagerButton defaultButton = DialogManagerButton.OK,
            DialogManagerButton escapeButton = DialogManagerButton.Cancel);

        Task<DialogManagerButton> OpenOKDialogAsync(string title, string message, string okText,
            DialogManagerImage image);
    }

    public interface IFileDialogManager
    {
        /// <summary>
        /// Completes with an array because multiSelect may allow more than one file.
        /// </summary>
        Task<IFileReference[]> ShowOpenFileDialogAsync(string title, string okButtonText, IFileReference defaultPath, string defaultExtension,
            FileFilter[] filters, Boolean multiSelect = false, int defaultFilterId = 0);

        /// <summary>
        /// Completes with a single reference, since a save targets one file.
        /// </summary>
        Task<IFileReference> ShowSaveFileDialogAsync(string title, string okButtonText, IFileReference defaultPath, 
            string defaultFilename, string defaultExtension,
            FileFilter[] filters, int defaultFilterId = 0);
    }
}
