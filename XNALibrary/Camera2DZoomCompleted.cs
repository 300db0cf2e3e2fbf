namespace XNALibrary
{
    #region Delegates

    /// <summary>
    /// Action to perform when camera is finished zooming.
    /// </summary>
    public delegate void cam2DZoomCompleted(object sender,
        float zoomLevel);

    #endregion
}
