/*
 * Shows the quiz result window. The helper setup runs before InitializeComponent, and the Escape
 * handler is attached after it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Desktop.UserControls.CirclePercent;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.QuizResult
{
    public partial class QuizResultWindow
    {
        public QuizResultWindow()
        {
            this.InitWindowHelper();
            this.InitializeComponent();

            // PreviewKeyDown tunnels down from the window, so Escape closes it even when a child
            // control has focus.
            PreviewKeyDown +=
                (object sender, System.Windows.Input.KeyEventArgs e) =>
                {
                    if (e.Key == System.Windows.Input.Key.Escape)
                    {
                        this.Close();
                    }
                };
        }

    }
}
