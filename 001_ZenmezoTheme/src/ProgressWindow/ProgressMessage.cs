namespace Zenmezo.Theme.ProgressWindow
{
    /// <summary>
    /// One progress report for the ProgressWindow; a null member leaves the window's value as it is.
    /// </summary>
    public class ProgressMessage
    {
        public string Title { get; set; }

        public string Header { get; set; }

        public string Description { get; set; }

        public double? Progress { get; set; }

        public bool? IsFinished { get; set; }

        public bool? CanClose { get; set; }
    }
}
