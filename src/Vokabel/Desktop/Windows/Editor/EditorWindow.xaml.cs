/*
 * Hosts the editor for a vocabulary document. It creates a document view model, registers it as a
 * shared object, makes it the DataContext, and forwards keyboard, mouse, ribbon and search-box
 * events from the window to calls on that model. The window's size and position are read from
 * local settings when it is built and written back while it closes. A clipboard monitor forwards
 * clipboard changes to the clipboard manager service; it is closed with the window and disposed
 * through Dispose. Ribbon tooltips are rebuilt from the window's key bindings when the window
 * loads and again when the active language changes.
 */
using com.minera.Mvvm.Vokabel.Desktop.Windows.Settings;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

using com.minera.Mvvm.Wpf.Utilities;

using com.minera.Mvvm.Vokabel.Desktop.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.VokabelDocument;
using com.minera.Mvvm.Vokabel.Library.Utilities;
using com.minera.Mvvm.Vokabel.Library.ViewModels.Settings;
using com.minera.Mvvm.Wpf.Services.File;
using com.minera.Mvvm.Wpf.Services.Clipboard;
using com.minera.Mvvm.Services.Clipboard;
using com.minera.Mvvm.Services.Dispatcher;
using com.minera.Mvvm.Utilities;
using com.minera.Mvvm.Services.Settings;
using com.minera.Mvvm.Vokabel.Library.Resources;

namespace com.minera.Mvvm.Vokabel.Desktop.Windows.Editor
{
    /// <summary>
    /// Interaction logic for EditorWindow
    /// </summary>
    public partial class EditorWindow : Window, IDisposable
    {
        /// <summary>
        /// Local-settings key for the window geometry string, in the form
        /// "maximized;width;height;left;top", for example "0;800;600;100;50". RibbonWindow_Closing
        /// writes it and the constructor parses it.
        /// </summary>
        private const string WindowsPositionSaveKey = "WindowsPosition";

        /// <summary>
        /// Created in InitClipboardManagement, closed when the window closes, and disposed and set
        /// to null by Dispose(true).
        /// </summary>
        ClipboardMonitor ClipMonitor;

        /// <summary>
        /// Set by RibbonWindow_PreviewKeyDown. It lets WordList_KeyUp tell that ribbon key tips
        /// were showing when the key went down, even when they have already gone by the time the
        /// key comes up.
        /// </summary>
        bool RibbonControlShowedKeyTips = false;
        /// <summary>
        /// Text from the last PreviewTextInput on the word list. WordList_KeyUp consumes and clears
        /// it, and it is also cleared when the list loses focus, so a stale character is never
        /// replayed on a later key up.
        /// </summary>
        String LatestTextInput;

        #region Public metods

        public EditorWindow()
        {
            VokabelWindowHelperExtensions.InitWindowHelper(this, false);
            InitializeComponent();

            // Runs before the model exists; the clipboard handler looks up the clipboard manager
            // only when clipboard data arrives.
            InitClipboardManagement();

            VokabelDocumentViewModel model = new VokabelDocumentViewModel();
            model.PropertyChanged += VokabelDocument_PropertyChanged;
            Microsoft.Win32.SystemEvents.SessionEnding += SystemEvents_SessionEnding;

            // Setup models...
            IoC.Resolve<SharedObjects>().Add(model);

            DataContext = model;

            // The model opens the view queued for it (a quiz result) and refreshes its rows each
            // time the editor gets the activation back.
            this.InitViewModel(true);

            // The update notification panel binds to the version checker and not to the document
            // model.
            GridUpdateNotificationPanel.DataContext = IoC.Resolve<SoftwareVersionChecker>();

            #region Initial check

            // Any failure to read or parse the stored geometry is swallowed, such as fewer than
            // five fields or text that is not a number, and the window keeps its XAML size and
            // position.
            try
            {
                String savedSetting = IoC.Resolve<ISettingsTypeResolver>().LocalSettings.ValueAsString(WindowsPositionSaveKey, null);
                if (savedSetting != null)
                {
                    // For example, "0;800;600;100;50" gives a window that is not maximized, sized
                    // 800 by 600, with its top-left corner at (100, 50).
                    string[] fields = savedSetting.Split(';');

                    bool isMaxed = fields[0] == "1";
                    int width = int.Parse(fields[1]);
                    int height = int.Parse(fields[2]);
                    int left = int.Parse(fields[3]);
                    int top = int.Parse(fields[4]);

                    // A stored maximized state ignores the stored width, height and position, so
                    // the restored size stays at its default.
                    if (isMaxed)
                    {
                        this.WindowState = WindowState.Maximized;
                    }
                    else
                    {
                        // The stored normal geometry is applied only when the whole rectangle fits
                        // on the primary screen; otherwise the XAML values stay.
                        if (IsValidScreenCoordinates(width, height, left, top))
                        {
                            this.Width = width;
                            this.Height = height;
                            this.Left = left;
                            this.Top = top;
                        }
                    }

                }

            }
            catch (System.Exception)
            {
            }

            #endregion

            // Language changes rebuild the ribbon tooltips, so key names such as Ctrl follow the
            // new language.
            Strings.Instance.OnActiveLanguageChanged += Instance_OnActiveLanguageChanged;
        }

        private void SystemEvents_SessionEnding(object sender, Microsoft.Win32.SessionEndingEventArgs e)
        {
            // Asks to cancel the session end while the document has unsaved changes; a clean
            // document lets the session end normally.
            if (VokabelDocument.IsDocumentDirty)
            {
                e.Cancel = true;
            }
        }

        private void VokabelDocument_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Selecting the search text and focusing the box are queued on the UI thread: this
            // window subscribed before the box's Visibility binding, which shows the box only after
            // this handler, and a hidden element takes no focus.
            if (e.PropertyName == "IsSearchVisible" && Model.IsSearchVisible)
            {
                System.Action a = delegate
                {
                    TextBoxSearch.SelectAll();
                    TextBoxSearch.Focus();
                };

                IoC.Resolve<IDispatcherService>().RunLaterOnUI(a);
            }
            else if (e.PropertyName == "ListHasFocus" && Model.ListHasFocus)
            {
                // The view model hands the keyboard focus back to the word list after an edit.
                WordList.Focus();
            }
        }

        private void Instance_OnActiveLanguageChanged(object sender, EventArgs e)
        {
            Action ac = delegate
            {

                this.FixKeyboardShortcutToolTips();
            };

            // Rebuilding is deferred to the UI thread, so the tooltips are made from the strings
            // of the newly active language.
            IoC.Resolve<IDispatcherService>().RunLaterOnUI(ac);
        }

        ~EditorWindow()
        {
            // Passes false, so the finalizer never touches the clipboard monitor; only Dispose()
            // releases it.
            this.Dispose(false);
        }

        #endregion

        #region Clipboard management

        private void InitClipboardManagement()
        {
            ClipMonitor = new ClipboardMonitor();

            // Each clipboard change the monitor reports is forwarded by casting the registered
            // IClipboardManager to ClipboardManagerService. Any other registered implementation
            // makes this cast throw.
            ClipMonitor.ClipboardData += delegate (object sender, RoutedEventArgs e)
            {
                ClipboardManagerService s = (ClipboardManagerService)IoC.Resolve<IClipboardManager>();
                s.RaiseOnClipboardChanged();
            };

            // Exceptions from closing the monitor are ignored so that closing the window is not
            // interrupted.
            this.Closed += delegate (object sender, EventArgs e)
            {
                try
                {
                    ClipMonitor.Close();
                }
                catch (Exception)
                {
                }
            };
        }

        #endregion

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
        {
            // Only the disposing path releases the monitor, and setting it to null makes a
            // repeated Dispose do nothing.
            if (disposing && ClipMonitor != null)
            {
                ClipMonitor.Dispose();
                ClipMonitor = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// While no cell is being edited, Space is marked handled in the preview stage, so the
        /// list's own handling does not act on it. WordList_KeyUp still receives the key and sends
        /// KeyType.Space to the model.
        /// </summary>
        private void WordList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Space && !VokabelDocument.IsEditing)
            {
                e.Handled = true;
            }
        }

        private void RibbonWindow_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Recorded on every key down in the window, before the key reaches the word list.
            RibbonControlShowedKeyTips = ribbonTab.AreAnyKeyTipsVisible;
        }

        private void WordList_KeyDown(object sender, KeyEventArgs e)
        {
            // Any Space that still reaches KeyDown is also marked handled.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Navigation and command keys are forwarded on key up. Named keys are tested first, and
        /// any other key falls through to the character captured by PreviewTextInput.
        /// </summary>
        private void WordList_KeyUp(object sender, KeyEventArgs e)
        {
            // When ribbon key tips are visible during an edit, the edit is stopped before the key
            // is interpreted.
            if (ribbonTab.AreAnyKeyTipsVisible && VokabelDocument.IsEditing)
            {
                VokabelDocument.StopEdit();
            }

            if (e.Key == Key.Left)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Left);
            }
            else if (e.Key == Key.Right)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Right);
            }
            else if (e.Key == Key.Up)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Up);
            }
            else if (e.Key == Key.Down)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Down);
            }
            else if (e.Key == Key.Return)
            {
                // Shift+Enter and plain Enter are sent to the model as different key types.
                if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                {
                    VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.ShiftEnter);
                }
                else
                {
                    VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Enter);
                }
            }
            else if (e.Key == Key.F2)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.F2);
            }
            else if (e.Key == Key.F5)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.F5);
            }
            else if (e.Key == Key.OemPeriod && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.CtrlDot);
            }
            else if (e.Key == Key.Escape)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Escape);
            }
            else if (e.Key == Key.Space)
            {
                VokabelDocument.OnKeyPress(VokabelDocumentViewModel.KeyType.Space);
                e.Handled = true;
            }
            else if (!String.IsNullOrEmpty(LatestTextInput))
            {
                // If key tips were visible at key down or are visible now, the letter was a ribbon
                // key tip keystroke, so it is dropped and not typed into a word.
                if (ribbonTab.AreAnyKeyTipsVisible || RibbonControlShowedKeyTips)
                {
                    LatestTextInput = null;
                    return;
                }

                VokabelDocument.OnCharacterPress(LatestTextInput[0], delegate { WordEditTextBox.SelectLastOnNextFocus = true; });
                LatestTextInput = null;
            }
        }

        /// <summary>
        /// Returns null when DataContext is not a document model, whereas Model casts and throws;
        /// both read the same DataContext.
        /// </summary>
        private VokabelDocumentViewModel VokabelDocument
        {
            get
            {
                return DataContext as VokabelDocumentViewModel;
            }
        }

        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The double-click goes to the word only when exactly one word is selected.
            if (WordList.SelectedItems.Count == 1)
            {
                ((WordViewModel)WordList.SelectedItems[0]).OnDoubleClick();
            }
        }

        protected VokabelDocumentViewModel Model
        {
            get
            {
                return (VokabelDocumentViewModel)DataContext;
            }
        }

        /// <summary>
        /// Only the horizontal position is tested. The column widths are summed until they pass X.
        /// With widths 20, 150 and 150, X = 100 lands in column 1 and sets SelectedColumn to 0. X
        /// &lt; 20 (column 0) sets nothing, and a point beyond the last column changes nothing.
        /// </summary>
        private void WordList_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Check if there was a mouse button down on the column header line.
            Point p = e.GetPosition(WordList);
            GridView g = WordList.View as GridView;
            double x = 0;
            for (int i = 0; i < g.Columns.Count; i++)
            {
                x += g.Columns[i].Width;

                if (p.X < x)
                {
                    if (i < 1)
                    {
                        break;
                    }

                    Model.SelectedColumn = i - 1;
                    break;
                }
            }
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Each time DataContext becomes a document model, the model gets a new
            // ListViewSelectionManager over WordList and a ScrollIntoView callback. This lets it
            // drive selection and scrolling through the view.
            VokabelDocumentViewModel model = this.DataContext as VokabelDocumentViewModel;
            if (model != null)
            {
                model.SelectionManager = new ListViewSelectionManager(WordList);
                model.ScrollIntoView = delegate (Object t)
                {
                    WordList.ScrollIntoView(t);
                };
            }
        }

        /// <summary>
        /// Header clicks map to sort keys 0 and 1 for the two language columns and 2 for the note
        /// column. Other headers, and clicks that do not come from a header, do nothing.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader column = e.OriginalSource as GridViewColumnHeader;

            if (column == null)
            {
                return;
            }

            if (column.Column == ColumnHeaderLanguage0)
            {
                Model.Sort(0);
            }
            else if (column.Column == ColumnHeaderLanguage1)
            {
                Model.Sort(1);
            }
            else if (column.Column == ColumnHeaderNote)
            {
                Model.Sort(2);
            }
        }

        private void WordList_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the text is stored here; it is acted on in WordList_KeyUp.
            LatestTextInput = e.Text;
        }

        private void WordList_LostFocus(object sender, RoutedEventArgs e)
        {
            LatestTextInput = null;
        }

        private void RibbonWindow_Loaded(object sender, RoutedEventArgs e)
        {
            FixKeyboardShortcutToolTips();

            // Run this here to make sure all settings are loaded.
            // Otherwise it will overwrite all settings...

            if (Application.Current.Properties["ArbitraryArgName"] != null)
            {
                String arg = Application.Current.Properties["ArbitraryArgName"].ToString();
                Model.OpenFile(new FileReference(arg));
            }
            else if (IoC.Resolve<MainSettings>().AutoOpenLastUsedFile)
            {
                Model.LoadLatestUsedFile();
            }

            // On the first launch the settings window is shown, with ForceShowInTaskBar set before
            // the command runs.
            if (IoC.Resolve<MainSettings>().IsFirstLaunch)
            {
                SettingsWindow.ForceShowInTaskBar = true;
                Model.CommandShowSettings.Execute(null);
            }
        }

        /// <summary>
        /// The geometry is saved while closing. A minimized window, or one whose rectangle does not
        /// fit the primary screen, leaves the previously stored value untouched.
        /// </summary>
        private void RibbonWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this.WindowState == WindowState.Minimized)
            {
                return;
            }

            if (!IsValidScreenCoordinates(Width, Height, Left, Top))
            {
                return;
            }

            StringBuilder sb = new StringBuilder();
            if (this.WindowState == WindowState.Maximized)
            {
                sb.Append("1");
            }
            else
            {
                sb.Append("0");
            }

            // Values are truncated to whole numbers, so a Width of 800.6 is stored as 800.
            sb.Append(";" + (int)this.Width + ";" + (int)this.Height + ";" + (int)this.Left + ";" + (int)this.Top);

            IoC.Resolve<ISettingsTypeResolver>().LocalSettings[WindowsPositionSaveKey] = sb.ToString();
        }

        /// <summary>
        /// Checks against the primary screen only. Edges that touch the screen border count as
        /// valid: with left 1500 and width 600 on a screen 1920 wide, 2100 &gt; 1920 gives false,
        /// while width 420 gives exactly 1920 and passes.
        /// </summary>
        private bool IsValidScreenCoordinates(double width, double height, double left, double top)
        {
            if (left < 0)
            {
                return false;
            }

            if (top < 0)
            {
                return false;
            }

            if (left + width > SystemParameters.PrimaryScreenWidth)
            {
                return false;
            }

            if (top + height > SystemParameters.PrimaryScreenHeight)
            {
                return false;
            }

            return true;
        }

        private void MenuItem_Language0To1_Click(object sender, RoutedEventArgs e)
        {
            // Each menu item sets only its own direction flag to true; the other flag is not
            // cleared here.
            VokabelDocument.QuizSettings.Language0To1 = true;
        }

        private void MenuItem_Language1To0_Click(object sender, RoutedEventArgs e)
        {
            VokabelDocument.QuizSettings.Language1To0 = true;
        }

        private void MenuSendEmail_Click(object sender, RoutedEventArgs e)
        {
            // Attaches the document to a MAPI mail message. A clean, file-backed document is
            // attached from its own path. A dirty one, or one without a FileReference, is first
            // saved into the temp folder under its file name or the model's default name,
            // replacing any file of that name there. Any failure cancels the send without a
            // message.
            try
            {
                string fileName = null;
                bool saveFile = true;

                if (VokabelDocument.ActiveFile is FileReference)
                {
                    FileReference fr = (VokabelDocument.ActiveFile as FileReference);
                    if (!VokabelDocument.Document.IsDirty)
                    {
                        fileName = fr.FullPathAndFileName;
                        saveFile = false;
                    }
                    else
                    {
                        fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetFileName(fr.Filename));
                    }
                }
                else
                {
                    fileName = System.IO.Path.Combine(System.IO.Path.GetTempPath(), VokabelDocument.DefaultFileName);
                }

                if (saveFile)
                {
                    using (Stream stream = new FileStream(fileName, System.IO.FileMode.Create))
                    {
                        VokabelDocument.Document.save(null, stream, default);
                    }
                }

                // The file name without its extension fills both the localized subject and the
                // body format strings.
                string friendlyName = System.IO.Path.GetFileNameWithoutExtension(fileName);
                string subject = string.Format(Strings.Instance.Editor_SendEmail_Header, friendlyName);
                string messageHead = string.Format(Strings.Instance.Editor_SendEmail_Body, friendlyName);
                MapiMailMessage m = new MapiMailMessage(subject, messageHead);
                m.Files.Add(fileName);

                m.ShowDialog();
            }

            catch (Exception)
            {
            }
        }

        #region Add key shortcuts to tool tips

        private void FixKeyboardShortcutToolTips()
        {
            // Starts at ribbonTab, so only controls inside the ribbon get tooltips.
            FixKeyboardShortcutToolTips(ribbonTab);
        }

        private void FixKeyboardShortcutToolTips(DependencyObject current)
        {
            // Recurses depth-first through the logical tree. Every Fluent Button, SplitButton or
            // MenuItem gets its tooltip replaced, and one whose command has no key binding gets
            // null, which clears any tooltip it had.
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(current).OfType<DependencyObject>())
            {
                FixKeyboardShortcutToolTips(child);

                if (child is Fluent.Button)
                {
                    Fluent.Button but = child as Fluent.Button;
                    but.ToolTip = this.GetKeyboardToolTip(but.Command);
                }
                else if (child is Fluent.SplitButton)
                {
                    Fluent.SplitButton but = child as Fluent.SplitButton;
                    but.ToolTip = this.GetKeyboardToolTip(but.Command);
                }
                else if (child is Fluent.MenuItem)
                {
                    Fluent.MenuItem but = child as Fluent.MenuItem;
                    but.ToolTip = this.GetKeyboardToolTip(but.Command);
                }
            }
        }

        /// <summary>
        /// Finds the first KeyBinding in the window's InputBindings whose Command is the same
        /// instance. From it, builds the localized modifier names in the order Ctrl, Shift, Alt,
        /// followed by the key, each part joined with "+". Returns null when there is no command or
        /// no match.
        /// </summary>
        private string GetKeyboardToolTip(ICommand cmd)
        {
            if (cmd != null)
            {
                foreach (var b in this.InputBindings)
                {
                    if (b is KeyBinding)
                    {
                        KeyBinding kb = b as KeyBinding;

                        if (kb.Command == cmd)
                        {
                            StringBuilder sb = new StringBuilder();

                            if (kb.Modifiers.HasFlag(ModifierKeys.Control))
                            {
                                sb.Append("+" + Strings.Instance.Keyboard_Ctrl);
                            }

                            if (kb.Modifiers.HasFlag(ModifierKeys.Shift))
                            {
                                sb.Append("+" + Strings.Instance.Keyboard_Shift);
                            }

                            if (kb.Modifiers.HasFlag(ModifierKeys.Alt))
                            {
                                sb.Append("+" + Strings.Instance.Keyboard_Alt);
                            }

                            if (kb.Key == Key.Delete)
                            {
                                sb.Append("+" + Strings.Instance.Keyboard_Delete);
                            }
                            else if (kb.Key == Key.Return)
                            {
                                sb.Append("+" + Strings.Instance.Keyboard_Enter);
                            }
                            else if (kb.Key >= Key.D0 && kb.Key <= Key.D9)
                            {
                                // The names of Key.D0 to Key.D9 are "D0" to "D9", so dropping the
                                // first character leaves the digit; Control with D5 becomes the
                                // localized Ctrl name followed by "+5".
                                sb.Append("+" + kb.Key.ToString().Substring(1));
                            }
                            else
                            {
                                sb.Append("+" + kb.Key.ToString());
                            }

                            // Every part is prefixed with "+", so the leading one is cut off.
                            return sb.ToString().Substring(1);
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Enter runs the search. Escape hides the search box and returns focus to the word list.
        /// </summary>
        private void TextBoxSearch_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Model.CommandSearch.Execute(null);
            }
            else if (e.Key == Key.Escape)
            {
                Model.IsSearchVisible = false;
                WordList.Focus();
            }
        }

        #endregion
    }
}
