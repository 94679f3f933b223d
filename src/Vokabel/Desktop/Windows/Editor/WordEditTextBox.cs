/*
 * A TextBox that keeps its keyboard focus in step with the BaseTextModel in its DataContext, in
 * both directions. When the model's HasFocus becomes true, and the box is visible and not already
 * focused, it queues a Focus call. When the box gets or loses focus, it writes HasFocus back to
 * the model. Only the current DataContext is subscribed to. On each focus the box selects all its
 * text, unless the shared static flag asks for the caret at the end; that flag is then cleared.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor
{
    public class WordEditTextBox : TextBox
    {
        /// <summary>
        /// Static, so it is shared by every WordEditTextBox: whichever box gets focus next reads
        /// it, and that box's GotFocus handler resets it to false.
        /// </summary>
        public static bool SelectLastOnNextFocus = false;

        public WordEditTextBox()
        {
            this.GotFocus += WordEditTextBox_GotFocus;
            this.LostFocus += (sender, e) => SetModelFocus(false);
            this.DataContextChanged += WordEditTextBox_DataContextChanged;
            // FocusIfAsked does nothing while the box is hidden, so the request is checked again
            // when the box becomes visible.
            this.IsVisibleChanged += (sender, e) => FocusIfAsked();
        }

        /// <summary>
        /// The text model in the DataContext asks for the keyboard focus through HasFocus, and
        /// hears through it when this box gets or loses the focus.
        /// </summary>
        private void WordEditTextBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unhooking the old model stops a replaced model from still moving focus to this box.
            if (e.OldValue is INotifyPropertyChanged oldModel)
            {
                oldModel.PropertyChanged -= Model_PropertyChanged;
            }

            if (e.NewValue is INotifyPropertyChanged newModel)
            {
                newModel.PropertyChanged += Model_PropertyChanged;
            }

            FocusIfAsked();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(BaseTextModel.HasFocus))
            {
                FocusIfAsked();
            }
        }

        /// <summary>
        /// The focus is given once the box is shown, after the pending layout.
        /// </summary>
        private void FocusIfAsked()
        {
            BaseTextModel model = DataContext as BaseTextModel;

            // When the box is already focused, nothing is queued. GotFocus sets HasFocus to true,
            // and if that raises PropertyChanged again, this check ends the loop.
            if (model != null && model.HasFocus && IsVisible && !IsKeyboardFocusWithin)
            {
                // The Focus call is queued rather than made here, so it runs later, once the
                // current dispatcher work is done.
                Dispatcher.BeginInvoke(new Action(() => Focus()), DispatcherPriority.Input);
            }
        }

        private void SetModelFocus(bool hasFocus)
        {
            BaseTextModel model = DataContext as BaseTextModel;

            if (model != null)
            {
                model.HasFocus = hasFocus;
            }
        }

        private void WordEditTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (SelectLastOnNextFocus)
            {
                // For the text "Haus" this sets SelectionStart to 4, after the last letter.
                SelectionStart = this.Text.Length;
            }
            else
            {
                SelectAll();
            }

            // The flag applies to a single focus only.
            SelectLastOnNextFocus = false;
            SetModelFocus(true);
        }
    }
}
