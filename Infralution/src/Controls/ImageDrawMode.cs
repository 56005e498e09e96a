namespace Infralution.Controls
{
    /// <summary>
    /// Indicates how images are drawn on the control
    /// </summary>
    public enum ImageDrawMode
    {
        /// <summary>
        /// Tile is the first member, so it is the default value, zero.
        /// </summary>
        Tile,
        Stretch,
        StretchSymmetric
    }
}
