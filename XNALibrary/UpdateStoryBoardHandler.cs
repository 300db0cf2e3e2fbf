using Microsoft.Xna.Framework;
using System;

namespace XNALibrary
{
    /// <summary>
    /// Delegate used for handling storyboard updates.
    /// </summary>
    /// <param name="timeLinePosition">Current position on the time line.</param>
    public delegate void UpdateStoryBoardHandler(TimeSpan timeLinePosition);
}
