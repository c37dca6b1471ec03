/*
 * Identifies a display mode by width, height, color depth and an optional refresh rate. Its
 * equality treats a missing rate as matching any rate.
 */
namespace AGSAutoDetect
{
    public class ResolutionKey
    {
        public ResolutionKey(int width, int height, int colorDepth, int? refreshRate)
        {
            Width = width;
            Height = height;
            ColorDepth = colorDepth;
            RefreshRate = refreshRate;
        }

        public int Width
        {
            get; private set;
        }

        public int Height
        {
            get; private set;
        }

        public int ColorDepth
        {
            get; private set;
        }

        public int? RefreshRate
        {
            get; private set;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ResolutionKey);
        }

        public bool Equals(ResolutionKey resolutionKey)
        {
            if (resolutionKey == null)
                return false;

            return resolutionKey.Width == Width
                && resolutionKey.Height == Height
                && resolutionKey.ColorDepth == ColorDepth
                && isRefreshRateEquals(resolutionKey);
        }

        public override int GetHashCode()
        {
            // The hash uses the width only, since a null rate matches any rate and so cannot feed
            // the hash. Keys that are equal always share a width.
            return Width.GetHashCode();
        }

        private bool isRefreshRateEquals(ResolutionKey resolutionKey)
        {
            // A null rate on either side counts as a match. For example, 800x600 at 32 bits with
            // no rate equals the same mode at 60 and at 75, though those two differ from each
            // other.
            if (RefreshRate != null && resolutionKey.RefreshRate != null)
                return RefreshRate.Value == resolutionKey.RefreshRate.Value;
            return true;
        }
    }
}
