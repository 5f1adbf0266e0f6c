/*
 * Sums pixel positions and counts pixels for one color key, so the mean position of that color can
 * be read back.
 */
namespace EMDColorBasedIMGDistance
{
    public class CordinateAndCount
    {
        public double X;
        public double Y;
        public int count;
        public CordinateAndCount(double X, double Y)
        {
            this.X = X;
            this.Y = Y;
            this.count = 1;
        }
        public void Increase(double X, double Y, int count)
        {
            this.X = this.X + X;
            this.Y = this.Y + Y;
            this.count = this.count + count;
        }

        /// <summary>
        /// A count set to 0 directly makes the center read 0 rather than divide by zero.
        /// </summary>
        public double Center_X { get { if (this.count != 0) { return (this.X / this.count); } return 0; } }
        public double Center_Y { get { if (this.count != 0) { return (this.Y / this.count); } return 0; } }
    }
}
