/*
 * Defines the two ad orientations and a ToAndroid extension that turns them into the integers the
 * Android side takes. Vertical gives 1 and Horizontal gives 2. Any other value, such as a cast
 * integer, throws NotSupportedException.
 */
namespace FenvaDex.Union {
    using System;

    /// <summary>
    /// Ad orientation.
    /// </summary>
    public enum AdOrientation
    {
        /// <summary>
        /// Vertical screen, the default value.
        /// </summary>
        Vertical,
        /// <summary>
        /// Horizontal screen.
        /// </summary>
        Horizontal
    }

    internal static class AdOrientationAndroid {
        public static int ToAndroid(this AdOrientation orientation) {
            switch (orientation)
            {
                case AdOrientation.Vertical:
                    return 1;
                case AdOrientation.Horizontal:
                    return 2;
                default:
                    throw new NotSupportedException(string.Format("Unknown AdOrientation:{0}", orientation));
            }
        }
    }
}
