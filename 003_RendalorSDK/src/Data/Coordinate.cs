/*
 * Packs an X/Y pair into one integer and prints it as at least six hex digits.
 */
namespace Rendalor.SDK.Data
{
    internal class Coordinate : ICoordinate
    {
        public Coordinate(uint x, uint y)
        {
            X = x;
            Y = y;
        }

        internal uint X { get; set; }
        internal uint Y { get; set; }

        public override string ToString()
        {
            return GetCoordinate();
        }

        private string GetCoordinate()
        {
            uint result;
            // X=0x10, Y=0x20 gives 0x100020; X=0x100, Y=5 gives 0x40005, printed "040005".
            if (X > 0xFF)
            {
                result = (X << 10) + Y;
            }
            else
            {
                result = (X << 16) + Y;
            }
            return result.ToString("X6");
        }
    }
}
