using System;

namespace PvpFight35.QyUtlity
{
    /// <summary>
    /// A 2D point or vector, y-up, as used by Collision.
    /// </summary>
    public class Point
    {
        public double x;
        public double y;

        public Point()
        {
        }

        public Point(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public static Point operator +(Point a, Point b) => new Point(a.x + b.x, a.y + b.y);

        public static Point operator -(Point a, Point b) => new Point(a.x - b.x, a.y - b.y);

        public static Point operator *(Point a, double k) => new Point(a.x * k, a.y * k);

        public static double DotProduct(Point a, Point b) => a.x * b.x + a.y * b.y;

        public double Length() => Math.Sqrt(x * x + y * y);

        /// <summary>
        /// Unit vector of the same direction. A zero vector gives NaN coordinates.
        /// </summary>
        public Point Normalize()
        {
            var length = Length();
            return new Point(x / length, y / length);
        }
    }

    /// <summary>
    /// Four corners in order around the edge, either way round.
    /// </summary>
    public class Rectangle
    {
        private readonly Point[] corners;

        public Rectangle(Point p1, Point p2, Point p3, Point p4)
        {
            corners = new Point[] { p1, p2, p3, p4 };
        }

        /// <summary>
        /// Inside when the point lies on the same side of all four edges. A point on an edge
        /// counts as inside only for a clockwise corner order.
        /// </summary>
        public bool PointEnclosed(Point check)
        {
            var side = Collision.IsLeft(corners[3], corners[0], check);
            for (int i = 0; i < 3; i++)
            {
                if (Collision.IsLeft(corners[i], corners[i + 1], check) != side)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
