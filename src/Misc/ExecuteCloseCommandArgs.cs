namespace com.minera.Mvvm.Misc
{
    /// <summary>
    /// Passed to a close command when the window itself is closing; the view model sets
    /// CancelClose to keep the window open.
    /// </summary>
    public class ExecuteCloseCommandArgs
    {
        public bool CancelClose { get; set; }
    }
}
