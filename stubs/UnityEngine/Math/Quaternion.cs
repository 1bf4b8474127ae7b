// Stand-in for UnityEngine's Quaternion (plain .NET replacement; Unity is not on this machine).
using System;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Rotation as a unit quaternion. Euler angles are in degrees and applied in Unity's order:
    /// z first, then x, then y (about the fixed axes).
    /// </summary>
    public partial struct Quaternion : IEquatable<Quaternion>
    {
        public const float kEpsilon = 0.000001F;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity { get { return new Quaternion(0F, 0F, 0F, 1F); } }

        public void Set(float newX, float newY, float newZ, float newW)
        {
            x = newX;
            y = newY;
            z = newZ;
            w = newW;
        }

        /// <summary>The rotation as Euler angles in degrees, each in 0..360 (set: same as Euler).</summary>
        public Vector3 eulerAngles
        {
            get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
            set { this = Euler(value); }
        }

        public Quaternion normalized { get { return Normalize(this); } }

        public void Normalize() { this = Normalize(this); }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon) return identity;
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        /// <summary>Rotation of z degrees about z, then x about x, then y about y.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            double hx = x * Math.PI / 360.0;
            double hy = y * Math.PI / 360.0;
            double hz = z * Math.PI / 360.0;
            double cx = Math.Cos(hx), sx = Math.Sin(hx);
            double cy = Math.Cos(hy), sy = Math.Sin(hy);
            double cz = Math.Cos(hz), sz = Math.Sin(hz);

            // (qY * qX) * qZ
            double qx = cy * sx * cz + sy * cx * sz;
            double qy = sy * cx * cz - cy * sx * sz;
            double qz = cy * cx * sz - sy * sx * cz;
            double qw = cy * cx * cz + sy * sx * sz;
            return new Quaternion((float)qx, (float)qy, (float)qz, (float)qw);
        }

        public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

        /// <summary>Rotation of angle degrees about axis; identity when axis is (near) zero.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double ax = axis.x, ay = axis.y, az = axis.z;
            double mag = Math.Sqrt(ax * ax + ay * ay + az * az);
            if (mag < Vector3.kEpsilon) return identity;
            double half = angle * Math.PI / 360.0;
            double s = Math.Sin(half) / mag;
            return new Quaternion((float)(ax * s), (float)(ay * s), (float)(az * s), (float)Math.Cos(half));
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        /// <summary>
        /// Rotation whose z axis points along forward and whose y axis is as close to upwards as
        /// possible. When upwards is parallel to forward, the shortest turn from z to forward;
        /// identity for a zero forward.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            double fx = forward.x, fy = forward.y, fz = forward.z;
            double fMag = Math.Sqrt(fx * fx + fy * fy + fz * fz);
            if (fMag < Vector3.kEpsilon) return identity;
            fx /= fMag; fy /= fMag; fz /= fMag;

            // x = Cross(upwards, z)
            double rx = upwards.y * fz - upwards.z * fy;
            double ry = upwards.z * fx - upwards.x * fz;
            double rz = upwards.x * fy - upwards.y * fx;
            double rMag = Math.Sqrt(rx * rx + ry * ry + rz * rz);
            if (rMag < Vector3.kEpsilon)
            {
                return FromToRotation(Vector3.forward, forward);
            }
            rx /= rMag; ry /= rMag; rz /= rMag;

            // y = Cross(z, x)
            double ux = fy * rz - fz * ry;
            double uy = fz * rx - fx * rz;
            double uz = fx * ry - fy * rx;

            double[,] m = new double[3, 3]
            {
                { rx, ux, fx },
                { ry, uy, fy },
                { rz, uz, fz },
            };
            return FromMatrix(m);
        }

        /// <summary>The shortest rotation that turns fromDirection into toDirection.</summary>
        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            Vector3 from = fromDirection.normalized;
            Vector3 to = toDirection.normalized;
            if (from == Vector3.zero || to == Vector3.zero) return identity;

            double dot = (double)from.x * to.x + (double)from.y * to.y + (double)from.z * to.z;
            double qx, qy, qz, qw;
            if (dot < -1.0 + 1e-6)
            {
                // Opposite directions: half a turn about any axis at a right angle to from.
                Vector3 axis = Vector3.OrthoNormalVector(from);
                qx = axis.x; qy = axis.y; qz = axis.z; qw = 0.0;
            }
            else
            {
                // Half-way quaternion: (Cross(from, to), 1 + dot), normalized.
                qx = (double)from.y * to.z - (double)from.z * to.y;
                qy = (double)from.z * to.x - (double)from.x * to.z;
                qz = (double)from.x * to.y - (double)from.y * to.x;
                qw = 1.0 + dot;
                double mag = Math.Sqrt(qx * qx + qy * qy + qz * qz + qw * qw);
                qx /= mag; qy /= mag; qz /= mag; qw /= mag;
            }
            // Round trip through the matrix so the sign follows the same rule as LookRotation.
            return FromMatrix(ToMatrix(qx, qy, qz, qw));
        }

        /// <summary>The opposite rotation (the conjugate, as Unity does).</summary>
        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        /// <summary>Angle in degrees between two rotations, 0..180.</summary>
        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1.0F);
            return IsEqualUsingDot(dot) ? 0.0f : (float)Math.Acos(dot) * 2.0F * Mathf.Rad2Deg;
        }

        /// <summary>Normalized linear interpolation along the shorter way; t is clamped to 0..1.</summary>
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            Quaternion r;
            if (Dot(a, b) < 0.0F)
            {
                r = new Quaternion(
                    a.x + t * (-b.x - a.x),
                    a.y + t * (-b.y - a.y),
                    a.z + t * (-b.z - a.z),
                    a.w + t * (-b.w - a.w));
            }
            else
            {
                r = new Quaternion(
                    a.x + t * (b.x - a.x),
                    a.y + t * (b.y - a.y),
                    a.z + t * (b.z - a.z),
                    a.w + t * (b.w - a.w));
            }
            return Normalize(r);
        }

        /// <summary>Spherical interpolation along the shorter way; t is clamped to 0..1.</summary>
        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            double dot = (double)a.x * b.x + (double)a.y * b.y + (double)a.z * b.z + (double)a.w * b.w;
            double bx = b.x, by = b.y, bz = b.z, bw = b.w;
            if (dot < 0.0)
            {
                dot = -dot;
                bx = -bx; by = -by; bz = -bz; bw = -bw;
            }
            if (dot > 0.95)
            {
                // Nearly the same rotation: fall back to normalized lerp.
                return LerpUnclamped(a, new Quaternion((float)bx, (float)by, (float)bz, (float)bw), t);
            }
            double angle = Math.Acos(dot);
            double sinAngle = Math.Sin(angle);
            double wa = Math.Sin(angle * (1.0 - t)) / sinAngle;
            double wb = Math.Sin(angle * t) / sinAngle;
            Quaternion r = new Quaternion(
                (float)(a.x * wa + bx * wb),
                (float)(a.y * wa + by * wb),
                (float)(a.z * wa + bz * wb),
                (float)(a.w * wa + bw * wb));
            return Normalize(r);
        }

        /// <summary>Turns from towards to by at most maxDegreesDelta degrees.</summary>
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0.0f) return to;
            return SlerpUnclamped(from, to, Math.Min(1.0f, maxDegreesDelta / angle));
        }

        /// <summary>Combined rotation: rhs first, then lhs.</summary>
        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        /// <summary>Rotates point by rotation.</summary>
        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2F;
            float y = rotation.y * 2F;
            float z = rotation.z * 2F;
            float xx = rotation.x * x;
            float yy = rotation.y * y;
            float zz = rotation.z * z;
            float xy = rotation.x * y;
            float xz = rotation.x * z;
            float yz = rotation.y * z;
            float wx = rotation.w * x;
            float wy = rotation.w * y;
            float wz = rotation.w * z;

            Vector3 res;
            res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
            return res;
        }

        private static bool IsEqualUsingDot(float dot)
        {
            return dot > 1.0f - kEpsilon;
        }

        /// <summary>True when the dot product is above 1 - 1e-6 (so q and -q are not equal, as in Unity).</summary>
        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return IsEqualUsingDot(Dot(lhs, rhs));
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

        public override bool Equals(object other)
        {
            if (!(other is Quaternion)) return false;
            return Equals((Quaternion)other);
        }

        /// <summary>Exact comparison, unlike ==.</summary>
        public bool Equals(Quaternion other)
        {
            return x == other.x && y == other.y && z == other.z && w == other.w;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        /// <summary>"(x, y, z, w)" with one decimal.</summary>
        public override string ToString() { return ToString("F1"); }

        public string ToString(string format)
        {
            return string.Format(CultureInfo.InvariantCulture.NumberFormat, "({0}, {1}, {2}, {3})",
                x.ToString(format, CultureInfo.InvariantCulture.NumberFormat),
                y.ToString(format, CultureInfo.InvariantCulture.NumberFormat),
                z.ToString(format, CultureInfo.InvariantCulture.NumberFormat),
                w.ToString(format, CultureInfo.InvariantCulture.NumberFormat));
        }

        /// <summary>Rotation matrix m[row, column] of a unit quaternion.</summary>
        private static double[,] ToMatrix(double x, double y, double z, double w)
        {
            return new double[3, 3]
            {
                { 1.0 - 2.0 * (y * y + z * z), 2.0 * (x * y - w * z), 2.0 * (x * z + w * y) },
                { 2.0 * (x * y + w * z), 1.0 - 2.0 * (x * x + z * z), 2.0 * (y * z - w * x) },
                { 2.0 * (x * z - w * y), 2.0 * (y * z + w * x), 1.0 - 2.0 * (x * x + y * y) },
            };
        }

        /// <summary>Quaternion of an orthonormal rotation matrix (Shoemake), as Unity picks the sign.</summary>
        private static Quaternion FromMatrix(double[,] m)
        {
            double trace = m[0, 0] + m[1, 1] + m[2, 2];
            double[] q = new double[4]; // x, y, z, w
            if (trace > 0.0)
            {
                double root = Math.Sqrt(trace + 1.0);
                q[3] = 0.5 * root;
                root = 0.5 / root;
                q[0] = (m[2, 1] - m[1, 2]) * root;
                q[1] = (m[0, 2] - m[2, 0]) * root;
                q[2] = (m[1, 0] - m[0, 1]) * root;
            }
            else
            {
                int[] next = { 1, 2, 0 };
                int i = 0;
                if (m[1, 1] > m[0, 0]) i = 1;
                if (m[2, 2] > m[i, i]) i = 2;
                int j = next[i];
                int k = next[j];
                double root = Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0);
                q[i] = 0.5 * root;
                root = 0.5 / root;
                q[3] = (m[k, j] - m[j, k]) * root;
                q[j] = (m[j, i] + m[i, j]) * root;
                q[k] = (m[k, i] + m[i, k]) * root;
            }
            double mag = Math.Sqrt(q[0] * q[0] + q[1] * q[1] + q[2] * q[2] + q[3] * q[3]);
            return new Quaternion((float)(q[0] / mag), (float)(q[1] / mag), (float)(q[2] / mag), (float)(q[3] / mag));
        }

        /// <summary>Euler angles in radians (x, y, z) for the order z, x, y; may be negative.</summary>
        private static Vector3 ToEulerRad(Quaternion q)
        {
            double n = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
            if (n < 1e-30) return Vector3.zero;
            double[,] m = ToMatrix(q.x / n, q.y / n, q.z / n, q.w / n);

            double ex, ey, ez;
            if (m[1, 2] < 0.999999)
            {
                if (m[1, 2] > -0.999999)
                {
                    ex = Math.Asin(-m[1, 2]);
                    ey = Math.Atan2(m[0, 2], m[2, 2]);
                    ez = Math.Atan2(m[1, 0], m[1, 1]);
                }
                else
                {
                    // Looking straight down (x = 90): only y - z is known, so z = 0.
                    ex = Math.PI * 0.5;
                    ey = Math.Atan2(m[0, 1], m[0, 0]);
                    ez = 0.0;
                }
            }
            else
            {
                // Looking straight up (x = -90): only y + z is known, so z = 0.
                ex = -Math.PI * 0.5;
                ey = Math.Atan2(-m[0, 1], m[0, 0]);
                ez = 0.0;
            }
            return new Vector3((float)ex, (float)ey, (float)ez);
        }

        /// <summary>Wraps each angle into 0..360, leaving values within a hair below 0 as they are (as Unity does).</summary>
        private static Vector3 MakePositive(Vector3 euler)
        {
            float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            float positiveFlip = 360.0f + negativeFlip;

            if (euler.x < negativeFlip) euler.x += 360.0f;
            else if (euler.x > positiveFlip) euler.x -= 360.0f;

            if (euler.y < negativeFlip) euler.y += 360.0f;
            else if (euler.y > positiveFlip) euler.y -= 360.0f;

            if (euler.z < negativeFlip) euler.z += 360.0f;
            else if (euler.z > positiveFlip) euler.z -= 360.0f;

            return euler;
        }
    }
}
