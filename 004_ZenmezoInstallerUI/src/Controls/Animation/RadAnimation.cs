namespace Zenmezo.Installer.UI.Controls.Animation
{
    public static class RadAnimation
    {
        /// <summary>
        /// Pixels an animated element moves per second.
        /// </summary>
        private const double PixelsPerSecond = 1000;

        /// <summary>
        /// The seconds an animation takes to move an element the given number of pixels; 500 pixels
        /// take half a second.
        /// </summary>
        public static double GetDurationSecondsForLength(double pixelsLength)
        {
            return pixelsLength / PixelsPerSecond;
        }
    }
}
