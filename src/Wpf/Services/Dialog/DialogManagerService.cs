/*
 * Shows yes/no/cancel, yes/no, OK/cancel and OK dialogs as Windows message boxes through one Show
 * helper. Show converts the image and default button by enum name, shows the box, and maps the
 * pressed button back to DialogManagerButton.
 */
using com.minera.Mvvm.Services.Dialog;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace com.minera.Mvvm.Wpf.Services.Dialog
{
    /// <summary>
    /// Message dialogs as Windows message boxes, owned by the active window. A message box has
    /// fixed button captions and its own escape rule, so the passed texts and escape buttons are
    /// not used.
    /// </summary>
    public class DialogManagerService : IDialogManager
    {
        public Task<DialogManagerButton> OpenYesNoCancelDialogAsync(string title, string message, string yesText,
            string noText, string cancelText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.Yes,
            DialogManagerButton escapeButton = DialogManagerButton.Cancel)
        {
            return Show(title, message, MessageBoxButton.YesNoCancel, image, defaultButton);
        }

        public Task<DialogManagerButton> OpenYesNoDialogAsync(string title, string message, string yesText,
            string noText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.Yes,
            DialogManagerButton escapeButton = DialogManagerButton.No)
        {
            return Show(title, message, MessageBoxButton.YesNo, image, defaultButton);
        }

        public Task<DialogManagerButton> OpenOKCancelDialogAsync(string title, string message, string okText,
            string cancelText, DialogManagerImage image,
            DialogManagerButton defaultButton = DialogManagerButton.OK,
            DialogManagerButton escapeButton = DialogManagerButton.Cancel)
        {
            return Show(title, message, MessageBoxButton.OKCancel, image, defaultButton);
        }

        public Task<DialogManagerButton> OpenOKDialogAsync(string title, string message, string okText,
            DialogManagerImage image)
        {
            return Show(title, message, MessageBoxButton.OK, image, DialogManagerButton.OK);
        }

        /// <summary>
        /// Blocks until the box is closed, so the task is always done when it is returned.
        /// </summary>
        private Task<DialogManagerButton> Show(string title, string message, MessageBoxButton buttons,
            DialogManagerImage image, DialogManagerButton defaultButton)
        {
            // Without an Application or an active window, the box opens unowned.
            Window owner = Application.Current == null ? null :
                Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x.IsActive);

            // Conversion goes by member name, so every image and default button passed in needs a
            // same-named MessageBoxImage or MessageBoxResult member, or Enum.Parse throws. For
            // example, DialogManagerButton.Yes becomes MessageBoxResult.Yes.
            MessageBoxImage boxImage = (MessageBoxImage)System.Enum.Parse(typeof(MessageBoxImage), image.ToString());
            MessageBoxResult boxDefault = (MessageBoxResult)System.Enum.Parse(typeof(MessageBoxResult), defaultButton.ToString());

            MessageBoxResult result = owner == null
                ? MessageBox.Show(message, title, buttons, boxImage, boxDefault)
                : MessageBox.Show(owner, message, title, buttons, boxImage, boxDefault);

            switch (result)
            {
                case MessageBoxResult.Yes:
                    return Task.FromResult(DialogManagerButton.Yes);
                case MessageBoxResult.No:
                    return Task.FromResult(DialogManagerButton.No);
                case MessageBoxResult.Cancel:
                    return Task.FromResult(DialogManagerButton.Cancel);
                default:
                    // This branch takes OK and any other result. A yes/no box answers No here, and
                    // every other box answers OK, which is how the OK dialog returns.
                    return Task.FromResult(buttons == MessageBoxButton.YesNo ? DialogManagerButton.No : DialogManagerButton.OK);
            }
        }
    }
}
