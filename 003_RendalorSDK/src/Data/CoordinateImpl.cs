/*
 * Prints a point offset from the base coordinate, adding Height to X and Width to Y before the
 * same hex packing.
 */
namespace Rendalor.SDK.Data
{
    internal class CoordinateImpl : Coordinate
    {
        public CoordinateImpl(uint x, uint y, uint width, uint height) : base(x, y)
        {
            Width = width;
            Height = height;
        }

        internal uint Height { get; set; }
        internal uint Width { get; set; }

        public override string ToString()
        {
            return new Coordinate(X + Height, Y + Width).ToString();
        }
    }
}
