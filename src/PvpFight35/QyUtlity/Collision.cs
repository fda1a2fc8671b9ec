/*
 * Plane geometry helpers for skill areas: degree and radian conversion, rotating and scaling
 * vectors, and point-in-shape tests for circles, sectors and rectangles. Sector tests combine a
 * distance check with an unsigned angle measured at the caster. Rectangle tests build four corners
 * by scaling and rotating the aim line by ±90° at both of its ends.
 */
using System;
using System.Linq;

namespace PvpFight35.QyUtlity
{
    public class Collision
    {
        // 更严格的碰撞检测方式可以采用 [Separate Axis Theorem](https://dyn4j.org/2010/01/sat/)

        public Collision()
        {
        }

        /// <summary>
        /// 向量r 在 向量s 的 逆时针 方向上
        /// </summary>
        public static bool IsLeft(Point start, Point end, Point another)
        {
            var b = start;
            var c = end;
            var a = another;

            // 通过计算两向量间的夹角，判定顺时针逆时针方向
            var m = ((c.x - b.x) * (a.y - b.y)) - ((a.x - b.x) * (c.y - b.y));

            // m is the cross product of (end − start) and (another − start); it is positive when
            // another is counter-clockwise of that direction in x-right, y-up axes, and collinear
            // points give 0 and return false.
            return m > 0;
        }

        // math

        public static double DegreeToRadian(double a)
        {
            return a * Math.PI / 180;
        }

        public static double RadianToDegree(double a)
        {
            return a * 180 / Math.PI;
        }

        public static double Angle(Point apex, Point this_p, Point other_p)
        {
            var a_this = this_p - apex;
            var a_other = other_p - apex;

            var dot = Point.DotProduct(a_this, a_other);
            var page = a_this.Length() * a_other.Length();

            // The ratio is clamped to [-1, 1] because rounding can push it just outside, where
            // Acos returns NaN. The result is 0–180° with no sign, so it cannot tell the two sides
            // apart.
            var rad = Math.Acos(Math.Max(-1.0, Math.Min(1.0, dot / page))); // dot = page * cos(rad);
            var deg = RadianToDegree(rad);

            return deg;
        }

        /// <summary>
        /// 旋转向量
        /// <para>正: 顺时针旋转</para>
        /// <para>负: 逆时针旋转</para>
        /// </summary>
        public static Point Rotate(Point p, double radius_degree)
        {
            // Applies the 2D rotation matrix, e.g. (1, 0) rotated by 90 gives about (0, 1);
            // whether that looks clockwise depends on which way the y axis points.
            var sin_ = Math.Sin(DegreeToRadian(radius_degree));
            var cos_ = Math.Cos(DegreeToRadian(radius_degree));

            var x_ = p.x;
            var y_ = p.y;

            var xx_ = (cos_ * x_) - (sin_ * y_);
            var yy_ = (sin_ * x_) + (cos_ * y_);

            return new Point(xx_, yy_);
        }

        public static Point RotateVec(Point from, Point to, double radius_degree)
        {
            // [Affine_transformation] ( https://en.wikipedia.org/wiki/Affine_transformation )

            var vec = to - from;
            // Rotates about from rather than the origin: the point is shifted to the origin,
            // rotated, then shifted back.
            var to_1 = Rotate(vec, radius_degree);
            var to_2 = from + to_1;

            return to_2;
        }

        public static Point ScaleVec(Point from, Point to, double length)
        {
            var vec = to - from;
            // The normalized direction is scaled to length and re-anchored at from, giving the
            // point at that distance along from→to.
            var to_1 = vec.Normalize();

            return to_1 * length + from;
        }

        private static Point ScaleAndRotate(Point from, Point to, double radius_degree, double length)
        {
            var to_2 = ScaleVec(from , to , length );
            var t = RotateVec(from , to_2 , radius_degree );

            return t;
        }

        public static Rectangle GenRectangle(Point from, Point to, double width_half, double length)
        {
            // 半宽 矩形等分
            var width = width_half / 2;

            // A length at or below double.Epsilon keeps to as given, so the rectangle ends at the
            // target point itself.
            if (length > double.Epsilon)
            {
                // 计算指向敌人长度
                to = ScaleVec(from, to, length);
            }

            // 顺时针 连线，分别按角度旋转90
            var p1 = ScaleAndRotate(from, to, 90, width);
            var p2 = ScaleAndRotate(from, to, -90, width);

            var p3 = ScaleAndRotate(to, from, 90, width);
            var p4 = ScaleAndRotate(to, from, -90, width);

            // The corners are in perimeter order. Rotating the reversed vector +90° at the to end
            // lands opposite p1, so p1 and p4 share one side and p2 and p3 the other.
            return new Rectangle(p1, p2, p3, p4);
        }

        // 两个向量之间的角度
        public static bool InAngle(Point from, Point to, Point check, double angle_total)
        {
            var angle = Angle(from, to, check);
            // The angle is measured at from between the aim direction and check, so the test
            // accepts the same spread on both sides of the aim line.
            var is_in = angle < angle_total;

            return is_in;
        }

        /// <summary>
        /// 判断被检查的点，是否存在于扇形范围中
        /// </summary>
        public static bool InSector(Point from, Point to, double max_radius, double angle_total, Point check_point)
        {
            // A distance exactly equal to max_radius passes, because only greater is rejected. The
            // angle test then uses half of angle_total, e.g. a 90° sector accepts points up to 45°
            // either side of from→to.
            var radius_vec = check_point - from;
            var radius = radius_vec.Length(); // get radius

            // 距离超出施法范围，不处理
            if ((radius > max_radius))
            {
                return false;
            }

            // 在范围之内，仅当角度小于总角度的一半时
            return InAngle(from, to, check_point, angle_total / 2);
        }

        public static bool InRectangle(Point from, Point to, double length, double width, Point check_point)
        {
            var rectangle = GenRectangle(from, to, width, length); // 生成矩形
            return rectangle.PointEnclosed(check_point);
        }

        public static bool InCircle(Point center, double radius, Point pos)
        {
            var v = pos - center;
            var dis = v.Length();
            // The comparison is strict, so a point exactly on the rim counts as outside, unlike
            // the distance check in InSector.
            return dis < radius;
        }
    }
}
