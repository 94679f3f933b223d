/*
 * Ties a quiz window to its owner and to two keys. The owner is hidden once the quiz window has
 * loaded and shown again after it closes. Escape closes the quiz, and F5 runs the speak command of
 * a BaseQuizViewModel data context.
 */
using com.minera.Mvvm.Vokabel.Library.ViewModels.Quiz.BaseQuizViewModel;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Tools
{
    public static class QuizWindowHelper
    {
        public static void InitQuizManagement(this Window w)
        {
            w.Loaded +=
                (object sender, RoutedEventArgs e) =>
                    {
                        // Owner must be set before the window loads, because this handler uses it
                        // directly.
                        Window parent = w.Owner;
                        parent.Visibility = Visibility.Hidden;
                    };

            w.Closed +=
                (object sender, EventArgs e) =>
                {
                    // This reverses the Loaded step. Any exception is swallowed, so the Closed
                    // handler never throws.
                    try
                    {
                        Window parent = w.Owner;
                        parent.Visibility = Visibility.Visible;
                    }
                    catch (Exception ex)
                    {
                        // Window can be shutdown during start up.
                    }
                };

            w.PreviewKeyDown +=
                (object sender, KeyEventArgs e) => 
                {
                    if (e.Key == Key.Escape)
                    {
                        w.Close();
                    }
                    else if (e.Key == Key.F5)
                    {
                        // F5 does nothing unless the data context is a BaseQuizViewModel.
                        BaseQuizViewModel vm = w.DataContext as BaseQuizViewModel;
                        if (vm != null)
                        {
                            vm.CommandSpeak.Execute(null);
                        }
                    }
                };
        }
    }
}
