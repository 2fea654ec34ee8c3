// 4x4 matrix of the geometry library (row-vector convention: p' = p * M, translation in M41..M43).
namespace STUDIO.Core.Maths
{
    public class Matrix4
    {
        public double M11 { get; set; } public double M12 { get; set; } public double M13 { get; set; } public double M14 { get; set; }
        public double M21 { get; set; } public double M22 { get; set; } public double M23 { get; set; } public double M24 { get; set; }
        public double M31 { get; set; } public double M32 { get; set; } public double M33 { get; set; } public double M34 { get; set; }
        public double M41 { get; set; } public double M42 { get; set; } public double M43 { get; set; } public double M44 { get; set; }

        /// <summary>
        /// The other cells default to 0, so a new matrix is the identity.
        /// </summary>
        public Matrix4() { M11 = M22 = M33 = M44 = 1; }

        public Matrix4(double m11, double m12, double m13, double m14,
                       double m21, double m22, double m23, double m24,
                       double m31, double m32, double m33, double m34,
                       double m41, double m42, double m43, double m44)
        {
            M11 = m11; M12 = m12; M13 = m13; M14 = m14;
            M21 = m21; M22 = m22; M23 = m23; M24 = m24;
            M31 = m31; M32 = m32; M33 = m33; M34 = m34;
            M41 = m41; M42 = m42; M43 = m43; M44 = m44;
        }

        /// <summary>
        /// The order is row-major, row 1 first; Set reads the same order, and the product's index
        /// math relies on both.
        /// </summary>
        internal double[] ToArray() => new[] { M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44 };

        private void Set(double[] a)
        {
            M11 = a[0]; M12 = a[1]; M13 = a[2]; M14 = a[3];
            M21 = a[4]; M22 = a[5]; M23 = a[6]; M24 = a[7];
            M31 = a[8]; M32 = a[9]; M33 = a[10]; M34 = a[11];
            M41 = a[12]; M42 = a[13]; M43 = a[14]; M44 = a[15];
        }

        /// <summary>
        /// Each result cell is a row of a dotted with a column of b. With row vectors, p * (A * B)
        /// applies A first: A moving by (1,0,0) (M41 = 1) times B scaling by 2 gives M41 = 2, so
        /// the origin ends at (2,0,0).
        /// </summary>
        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            var x = a.ToArray();
            var y = b.ToArray();
            var r = new double[16];
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                {
                    double s = 0;
                    for (int k = 0; k < 4; k++) s += x[i * 4 + k] * y[k * 4 + j];
                    r[i * 4 + j] = s;
                }
            // The identity this starts as is overwritten in all 16 cells by Set.
            var m = new Matrix4();
            m.Set(r);
            return m;
        }
    }
}
