namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Flags used to indicate position of a banner view within its parent.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Position at the top center of its position.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Position at the bottom center of its position.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Position at the top-left of its position.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Position at the top-right of its position.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Position at the bottom-left of its position.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Position at the bottom-right of its position.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Position at the center of its position.
        /// </summary>
        Center = 6,
    }
}
