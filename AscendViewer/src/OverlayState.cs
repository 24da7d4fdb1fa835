namespace AscendViewer {
    /// <summary>
    /// Hidden comes first, so a new node starts with its overlays hidden.
    /// </summary>
    public enum OverlayState {
        Hidden,
        Normal,
        Selected
    }
}
