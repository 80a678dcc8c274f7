// Stand-in for Unity's UnityEngine.Quaternion (engine not available here): called members only.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Quaternion : IEquatable<Quaternion>
    {
        public const float kEpsilon = 0.000001f;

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

        public static Quaternion identity
        {
            get { return new Quaternion(0f, 0f, 0f, 1f); }
        }

        public Vector3 eulerAngles
        {
            get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
            set { this = Euler(value); }
        }

        public Quaternion normalized
        {
            get { return Normalize(this); }
        }

        public void Normalize()
        {
            this = Normalize(this);
        }

        public static Quaternion Normalize(Quaternion q)
        {
            float mag = (float)Math.Sqrt(Dot(q, q));
            if (mag < Mathf.Epsilon)
            {
                return identity;
            }
            return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
        }

        public static float Dot(Quaternion a, Quaternion b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
        }

        public static Quaternion Inverse(Quaternion rotation)
        {
            return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
        }

        public static float Angle(Quaternion a, Quaternion b)
        {
            float dot = Math.Min(Math.Abs(Dot(a, b)), 1f);
            return IsEqualUsingDot(dot) ? 0f : (float)Math.Acos(dot) * 2f * Mathf.Rad2Deg;
        }

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            float mag = axis.magnitude;
            if (mag <= Vector3.kEpsilon)
            {
                return identity;
            }
            double half = angle * Mathf.Deg2Rad * 0.5;
            float s = (float)Math.Sin(half) / mag;
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
        }

        public static Quaternion Euler(float x, float y, float z)
        {
            return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad);
        }

        public static Quaternion Euler(Vector3 euler)
        {
            return FromEulerRad(euler * Mathf.Deg2Rad);
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            return LookRotation(forward, Vector3.up);
        }

        public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
        {
            float mag = forward.magnitude;
            if (mag > Vector3.kEpsilon)
            {
                Vector3 zAxis = forward / mag;
                Vector3 xAxis = Vector3.Cross(upwards, zAxis);
                float xMag = xAxis.magnitude;
                if (xMag > Vector3.kEpsilon)
                {
                    xAxis = xAxis / xMag;
                    Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
                    return FromMatrix(
                        xAxis.x, yAxis.x, zAxis.x,
                        xAxis.y, yAxis.y, zAxis.y,
                        xAxis.z, yAxis.z, zAxis.z);
                }
                return FromToRotationUnit(new Vector3(0f, 0f, 1f), zAxis);
            }
            Debug.Log("Look rotation viewing vector is zero");
            return identity;
        }

        public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
        {
            float fromMag = fromDirection.magnitude;
            float toMag = toDirection.magnitude;
            if (fromMag < Vector3.kEpsilon || toMag < Vector3.kEpsilon)
            {
                return identity;
            }
            return FromToRotationUnit(fromDirection, toDirection);
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            return LerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            if (Dot(a, b) < 0f)
            {
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            return Normalize(new Quaternion(
                a.x + t * (b.x - a.x),
                a.y + t * (b.y - a.y),
                a.z + t * (b.z - a.z),
                a.w + t * (b.w - a.w)));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return SlerpUnclamped(a, b, Mathf.Clamp01(t));
        }

        public static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t)
        {
            float dot = Dot(a, b);
            if (dot < 0f)
            {
                dot = -dot;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            if (dot < 0.95f)
            {
                double angle = Math.Acos(dot);
                double sinInv = 1.0 / Math.Sin(angle);
                float wa = (float)(Math.Sin(angle * (1.0 - t)) * sinInv);
                float wb = (float)(Math.Sin(angle * t) * sinInv);
                return new Quaternion(
                    a.x * wa + b.x * wb,
                    a.y * wa + b.y * wb,
                    a.z * wa + b.z * wb,
                    a.w * wa + b.w * wb);
            }
            return LerpUnclamped(a, b, t);
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            float angle = Angle(from, to);
            if (angle == 0f)
            {
                return to;
            }
            return SlerpUnclamped(from, to, Math.Min(1f, maxDegreesDelta / angle));
        }

        public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
        {
            return new Quaternion(
                lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
                lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
                lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
                lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
        }

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            float x = rotation.x * 2f;
            float y = rotation.y * 2f;
            float z = rotation.z * 2f;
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
            res.x = (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
            res.y = (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z;
            res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z;
            return res;
        }

        public static bool operator ==(Quaternion lhs, Quaternion rhs)
        {
            return IsEqualUsingDot(Dot(lhs, rhs));
        }

        public static bool operator !=(Quaternion lhs, Quaternion rhs)
        {
            return !(lhs == rhs);
        }

        public override bool Equals(object other)
        {
            return other is Quaternion && Equals((Quaternion)other);
        }

        public bool Equals(Quaternion other)
        {
            // This stub compares with ==, so a quaternion holding NaN never equals itself here.
            // Unity compares each component with float.Equals, which treats NaN as equal to NaN.
            return x == other.x && y == other.y && z == other.z && w == other.w;
        }

        public override int GetHashCode()
        {
            return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w);
        }

        private static bool IsEqualUsingDot(float dot)
        {
            return dot > 1f - kEpsilon;
        }

        // Unity applies Euler angles as Z, then X, then Y: q = qY * qX * qZ.
        private static Quaternion FromEulerRad(Vector3 euler)
        {
            double hx = euler.x * 0.5;
            double hy = euler.y * 0.5;
            double hz = euler.z * 0.5;
            double cx = Math.Cos(hx), sx = Math.Sin(hx);
            double cy = Math.Cos(hy), sy = Math.Sin(hy);
            double cz = Math.Cos(hz), sz = Math.Sin(hz);
            return new Quaternion(
                (float)(cy * sx * cz + sy * cx * sz),
                (float)(sy * cx * cz - cy * sx * sz),
                (float)(cy * cx * sz - sy * sx * cz),
                (float)(cy * cx * cz + sy * sx * sz));
        }

        private static Vector3 ToEulerRad(Quaternion q)
        {
            double norm = Math.Sqrt((double)q.x * q.x + (double)q.y * q.y + (double)q.z * q.z + (double)q.w * q.w);
            if (norm < 1e-30)
            {
                return Vector3.zero;
            }
            double x = q.x / norm, y = q.y / norm, z = q.z / norm, w = q.w / norm;
            double m00 = 1.0 - 2.0 * (y * y + z * z);
            double m02 = 2.0 * (x * z + w * y);
            double m10 = 2.0 * (x * y + w * z);
            double m11 = 1.0 - 2.0 * (x * x + z * z);
            double m12 = 2.0 * (y * z - w * x);
            double m20 = 2.0 * (x * z - w * y);
            double m22 = 1.0 - 2.0 * (x * x + y * y);

            double ex, ey, ez;
            if (m12 < 0.999999)
            {
                if (m12 > -0.999999)
                {
                    ex = Math.Asin(-m12);
                    ey = Math.Atan2(m02, m22);
                    ez = Math.Atan2(m10, m11);
                }
                else
                {
                    ex = Math.PI * 0.5;
                    ey = Math.Atan2(-m20, m00);
                    ez = 0.0;
                }
            }
            else
            {
                ex = -Math.PI * 0.5;
                ey = Math.Atan2(-m20, m00);
                ez = 0.0;
            }
            return new Vector3((float)ex, (float)ey, (float)ez);
        }

        private static Vector3 MakePositive(Vector3 euler)
        {
            const float negativeFlip = -0.0001f * Mathf.Rad2Deg;
            const float positiveFlip = 360f + negativeFlip;
            for (int i = 0; i < 3; i++)
            {
                if (euler[i] < negativeFlip)
                {
                    euler[i] += 360f;
                }
                else if (euler[i] > positiveFlip)
                {
                    euler[i] -= 360f;
                }
            }
            return euler;
        }

        // Rotation matrix (row, column) to quaternion, as Unity's math library does it.
        private static Quaternion FromMatrix(
            double m00, double m01, double m02,
            double m10, double m11, double m12,
            double m20, double m21, double m22)
        {
            double[,] m = { { m00, m01, m02 }, { m10, m11, m12 }, { m20, m21, m22 } };
            double[] v = new double[4];
            double trace = m00 + m11 + m22;
            if (trace > 0.0)
            {
                double root = Math.Sqrt(trace + 1.0);
                v[3] = 0.5 * root;
                root = 0.5 / root;
                v[0] = (m21 - m12) * root;
                v[1] = (m02 - m20) * root;
                v[2] = (m10 - m01) * root;
            }
            else
            {
                int i = 0;
                if (m11 > m00)
                {
                    i = 1;
                }
                if (m22 > m[i, i])
                {
                    i = 2;
                }
                int j = (i + 1) % 3;
                int k = (j + 1) % 3;
                double root = Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0);
                v[i] = 0.5 * root;
                root = 0.5 / root;
                v[3] = (m[k, j] - m[j, k]) * root;
                v[j] = (m[j, i] + m[i, j]) * root;
                v[k] = (m[k, i] + m[i, k]) * root;
            }
            double norm = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2] + v[3] * v[3]);
            return new Quaternion((float)(v[0] / norm), (float)(v[1] / norm), (float)(v[2] / norm), (float)(v[3] / norm));
        }

        // Moller and Hughes' rotation between two directions, then to a quaternion.
        private static Quaternion FromToRotationUnit(Vector3 fromDirection, Vector3 toDirection)
        {
            double[] from = Unit(fromDirection);
            double[] to = Unit(toDirection);
            double e = from[0] * to[0] + from[1] * to[1] + from[2] * to[2];
            double[,] m = new double[3, 3];
            if (Math.Abs(e) > 1.0 - kEpsilon)
            {
                double[] axis = new double[3];
                double ax = Math.Abs(from[0]), ay = Math.Abs(from[1]), az = Math.Abs(from[2]);
                if (ax < ay)
                {
                    axis[ax < az ? 0 : 2] = 1.0;
                }
                else
                {
                    axis[ay < az ? 1 : 2] = 1.0;
                }
                double[] u = new double[3];
                double[] v = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    u[i] = axis[i] - from[i];
                    v[i] = axis[i] - to[i];
                }
                double c1 = 2.0 / (u[0] * u[0] + u[1] * u[1] + u[2] * u[2]);
                double c2 = 2.0 / (v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
                double c3 = c1 * c2 * (u[0] * v[0] + u[1] * v[1] + u[2] * v[2]);
                for (int i = 0; i < 3; i++)
                {
                    for (int j = 0; j < 3; j++)
                    {
                        m[i, j] = -c1 * u[i] * u[j] - c2 * v[i] * v[j] + c3 * v[i] * u[j];
                    }
                    m[i, i] += 1.0;
                }
            }
            else
            {
                double vx = from[1] * to[2] - from[2] * to[1];
                double vy = from[2] * to[0] - from[0] * to[2];
                double vz = from[0] * to[1] - from[1] * to[0];
                double h = 1.0 / (1.0 + e);
                double hvx = h * vx;
                double hvz = h * vz;
                double hvxy = hvx * vy;
                double hvxz = hvx * vz;
                double hvyz = hvz * vy;
                m[0, 0] = e + hvx * vx;
                m[0, 1] = hvxy - vz;
                m[0, 2] = hvxz + vy;
                m[1, 0] = hvxy + vz;
                m[1, 1] = e + h * vy * vy;
                m[1, 2] = hvyz - vx;
                m[2, 0] = hvxz - vy;
                m[2, 1] = hvyz + vx;
                m[2, 2] = e + hvz * vz;
            }
            return FromMatrix(
                m[0, 0], m[0, 1], m[0, 2],
                m[1, 0], m[1, 1], m[1, 2],
                m[2, 0], m[2, 1], m[2, 2]);
        }

        private static double[] Unit(Vector3 v)
        {
            double len = Math.Sqrt((double)v.x * v.x + (double)v.y * v.y + (double)v.z * v.z);
            return new double[] { v.x / len, v.y / len, v.z / len };
        }
    }
}
