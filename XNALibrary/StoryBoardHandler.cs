namespace XNALibrary
{
    /// <summary>
    /// Delegate used for handling events with no custom event data.
    /// </summary>
    /// <param name="sender">Object that raised the event.</param>
    /// <param name="e">EventArgs passed with the event.</param>
    public delegate void StoryBoardHandler(object sender, System.EventArgs e);
}
