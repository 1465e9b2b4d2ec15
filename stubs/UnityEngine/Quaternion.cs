// Stand-in for UnityEngine.Quaternion (Unity engine): a rotation, built from and read back as Euler angles
// in degrees (Unity's order: z, then x, then y; angles read back lie in [0, 360)).
using System;

namespace UnityEngine
{
    public struct Quaternion
    {
        /// <summary>
        /// In this stub these components are internal. In Unity the x, y, z and w fields and the
        /// four-float constructor are public.
        /// </summary>
        internal float x;
        internal float y;
        internal float z;
        internal float w;

        internal Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public Vector3 eulerAngles
        {
            get { return ToEuler(this); }
            set { this = Euler(value); }
        }

        public static Quaternion Euler(Vector3 euler)
        {
            const double toRad = Math.PI / 360.0;
            double hx = euler.x * toRad;
            double hy = euler.y * toRad;
            double hz = euler.z * toRad;
            Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
            Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
            Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
            return Multiply(Multiply(qy, qx), qz);
        }

        private static Quaternion Multiply(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        private static Vector3 ToEuler(Quaternion q)
        {
            double r02 = 2.0 * (q.x * q.z + q.w * q.y);
            double r10 = 2.0 * (q.x * q.y + q.w * q.z);
            double r11 = 1.0 - 2.0 * (q.x * q.x + q.z * q.z);
            double r12 = 2.0 * (q.y * q.z - q.w * q.x);
            double r22 = 1.0 - 2.0 * (q.x * q.x + q.y * q.y);
            double ex = Math.Asin(Math.Max(-1.0, Math.Min(1.0, -r12)));
            double ey;
            double ez;
            if (Math.Abs(r12) < 0.9999999)
            {
                ey = Math.Atan2(r02, r22);
                ez = Math.Atan2(r10, r11);
            }
            else
            {
                double r00 = 1.0 - 2.0 * (q.y * q.y + q.z * q.z);
                double r20 = 2.0 * (q.x * q.z - q.w * q.y);
                ey = Math.Atan2(-r20, r00);
                ez = 0.0;
            }
            const double toDeg = 180.0 / Math.PI;
            return new Vector3(Normalize(ex * toDeg), Normalize(ey * toDeg), Normalize(ez * toDeg));
        }

        private static float Normalize(double degrees)
        {
            double d = degrees % 360.0;
            if (d < 0)
            {
                d += 360.0;
            }
            if (d > 359.9995)
            {
                d = 0.0;
            }
            // Read-back angles are rounded to four decimals, and anything above 359.9995 becomes
            // 0. So an angle of -0.0001 reads back as 0, not 359.9999, whereas Unity returns the
            // float unrounded.
            return (float)Math.Round(d, 4);
        }
    }
}
