/*
 * Code-behind for the normal quiz window, whose constructor sets up the window helper, builds the
 * XAML content and then starts quiz management.
 */
namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.NormalQuiz
{
    using com.minera.Mvvm.Vokabel.Desktop.Utilities;
    using com.minera.Mvvm.Vokabel.Desktop.Windows.Quiz.Tools;

    public partial class NormalQuizWindow
    {
        public NormalQuizWindow()
        {
            this.InitWindowHelper(true);

            this.InitializeComponent();

            // This runs after InitializeComponent, so the elements declared in the XAML already
            // exist when quiz management is set up.
            this.InitQuizManagement();
        }
    }
}
