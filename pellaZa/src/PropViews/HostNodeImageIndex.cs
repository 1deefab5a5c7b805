namespace pellaZa.PropViews
{
    /// <summary>
    /// Image slots of the host name column, in the order HostListView.InitImages adds them.
    /// </summary>
    internal enum HostNodeImageIndex
    {
        ConnectedImageIndex = 0,
        DisconnectedImageIndex = 1
    }
}
