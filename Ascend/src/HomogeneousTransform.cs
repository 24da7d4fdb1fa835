/*
 * Affine 3D transform kept as a 3x3 linear block Mij (row i, column j) plus a translation column
 * B, acting on column vectors so that p' = M·p + B. It can be built from raw entries, from a WPF
 * Matrix3D, or from an ObjectPose through PoseToMatrix. The operators compose transforms, apply
 * them to points and vectors, and add, scale and divide entries for weighted blending, as
 * DeltaTransform does. Inverse undoes a transform, or returns null when it is singular.
 */
using System.Windows.Media.Media3D;

namespace Ascend
{
    internal class HomogeneousTransform
    {
        #region Constructors

        /// <summary>
        /// The field initializers below make this the identity transform.
        /// </summary>
        public HomogeneousTransform()
        {
        }

        /// <summary>
        /// Arguments run row by row: the three linear entries of each row, then that row's
        /// translation.
        /// </summary>
        public HomogeneousTransform(
            double m11, double m12, double m13, double b1,
            double m21, double m22, double m23, double b2,
            double m31, double m32, double m33, double b3)
        {
            M11 = m11;
            M12 = m12;
            M13 = m13;

            M21 = m21;
            M22 = m22;
            M23 = m23;

            M31 = m31;
            M32 = m32;
            M33 = m33;

            B1 = b1;
            B2 = b2;
            B3 = b3;
        }

        /// <summary>
        /// Matrix3D maps row vectors (p·M), so its matrix is transposed here: Matrix3D.M12 becomes
        /// this M21, and OffsetX/Y/Z in its last row become the translation column B.
        /// </summary>
        public HomogeneousTransform(Matrix3D matrix) : this(
            matrix.M11, matrix.M21, matrix.M31, matrix.OffsetX,
            matrix.M12, matrix.M22, matrix.M32, matrix.OffsetY,
            matrix.M13, matrix.M23, matrix.M33, matrix.OffsetZ)
        {
        }

        public HomogeneousTransform(ObjectPose pose) : this(PoseToMatrix(pose))
        {
        }

        #endregion

        #region Pose Related Functions

        /// <summary>
        /// Transform3DGroup applies children in the order they were added, so a pose point is
        /// scaled first, then rotated, then translated; pose angles are in degrees, as
        /// AxisAngleRotation3D expects.
        /// </summary>
        internal static Matrix3D PoseToMatrix(ObjectPose pose)
        {
            var t = new TranslateTransform3D(pose.X, pose.Y, pose.Z);
            var s = new ScaleTransform3D(pose.ScaleX, pose.ScaleY, pose.ScaleZ);

            Transform3DGroup r = new Transform3DGroup();
            // Rotation about Y is applied first, then about Z, then about X; reordering these
            // generally changes the result when more than one angle is nonzero.
            r.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0,1,0), pose.AngleY)));
            r.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(0,0,1), pose.AngleZ)));
            r.Children.Add(new RotateTransform3D(new AxisAngleRotation3D(new Vector3D(1,0,0), pose.AngleX)));

            Transform3DGroup combine = new Transform3DGroup();
            combine.Children.Add(s);
            combine.Children.Add(r);
            combine.Children.Add(t);
            return combine.Value;
        }

        #endregion

        #region Matrix Properties

        /// <summary>
        /// The fields are public and mutable, so when one holder writes a field, every holder
        /// sharing that instance sees the change.
        /// </summary>
        public double M11 = 1;

        public double M12 = 0;

        public double M13 = 0;

        public double M21 = 0;

        public double M22 = 1;

        public double M23 = 0;

        public double M31 = 0;

        public double M32 = 0;

        public double M33 = 1;

        public double B1 = 0;

        public double B2 = 0;

        public double B3 = 0;

        #endregion

        #region Operators

        /// <summary>
        /// This is an entrywise sum, not a composition; a sum of rotations is generally not a
        /// rotation, so it serves weighted blending, where the sum is later divided by the total
        /// weight.
        /// </summary>
        public static HomogeneousTransform operator +(HomogeneousTransform lhs, HomogeneousTransform rhs)
        {
            return new HomogeneousTransform(
                                    lhs.M11 + rhs.M11,
                                    lhs.M12 + rhs.M12,
                                    lhs.M13 + rhs.M13,
                                    lhs.B1 + rhs.B1,
                                    lhs.M21 + rhs.M21,
                                    lhs.M22 + rhs.M22,
                                    lhs.M23 + rhs.M23,
                                    lhs.B2 + rhs.B2,
                                    lhs.M31 + rhs.M31,
                                    lhs.M32 + rhs.M32,
                                    lhs.M33 + rhs.M33,
                                    lhs.B3 + rhs.B3
                                );
        }

        /// <summary>
        /// Composition: (lhs*rhs)*p equals lhs*(rhs*p), so rhs acts first. Example: lhs translating
        /// by (1,0,0) and rhs scaling by 2 together map (1,0,0) to (3,0,0).
        /// </summary>
        public static HomogeneousTransform operator *(HomogeneousTransform lhs, HomogeneousTransform rhs)
        {
            return new HomogeneousTransform(
                                    lhs.M11 * rhs.M11 + lhs.M12 * rhs.M21 + lhs.M13 * rhs.M31,
                                    lhs.M11 * rhs.M12 + lhs.M12 * rhs.M22 + lhs.M13 * rhs.M32,
                                    lhs.M11 * rhs.M13 + lhs.M12 * rhs.M23 + lhs.M13 * rhs.M33,
                                    lhs.M11 * rhs.B1 + lhs.M12 * rhs.B2 + lhs.M13 * rhs.B3 + lhs.B1,
                                    lhs.M21 * rhs.M11 + lhs.M22 * rhs.M21 + lhs.M23 * rhs.M31,
                                    lhs.M21 * rhs.M12 + lhs.M22 * rhs.M22 + lhs.M23 * rhs.M32,
                                    lhs.M21 * rhs.M13 + lhs.M22 * rhs.M23 + lhs.M23 * rhs.M33,
                                    lhs.M21 * rhs.B1 + lhs.M22 * rhs.B2 + lhs.M23 * rhs.B3 + lhs.B2,
                                    lhs.M31 * rhs.M11 + lhs.M32 * rhs.M21 + lhs.M33 * rhs.M31,
                                    lhs.M31 * rhs.M12 + lhs.M32 * rhs.M22 + lhs.M33 * rhs.M32,
                                    lhs.M31 * rhs.M13 + lhs.M32 * rhs.M23 + lhs.M33 * rhs.M33,
                                    lhs.M31 * rhs.B1 + lhs.M32 * rhs.B2 + lhs.M33 * rhs.B3 + lhs.B3
                                );
        }

        /// <summary>
        /// Points get the linear part plus the translation B.
        /// </summary>
        public static Point3D operator *(HomogeneousTransform lhs, Point3D rhs)
        {
            return new Point3D(
                                    lhs.M11 * rhs.X + lhs.M12 * rhs.Y + lhs.M13 * rhs.Z + lhs.B1,
                                    lhs.M21 * rhs.X + lhs.M22 * rhs.Y + lhs.M23 * rhs.Z + lhs.B2,
                                    lhs.M31 * rhs.X + lhs.M32 * rhs.Y + lhs.M33 * rhs.Z + lhs.B3
                                );
        }

        /// <summary>
        /// Vectors are directions or offsets, so the translation B is left out.
        /// </summary>
        public static Vector3D operator *(HomogeneousTransform lhs, Vector3D rhs)
        {
            return new Vector3D(
                                    lhs.M11 * rhs.X + lhs.M12 * rhs.Y + lhs.M13 * rhs.Z,
                                    lhs.M21 * rhs.X + lhs.M22 * rhs.Y + lhs.M23 * rhs.Z,
                                    lhs.M31 * rhs.X + lhs.M32 * rhs.Y + lhs.M33 * rhs.Z
                                );
        }

        /// <summary>
        /// Every entry is scaled, translation included; with a weight of 0.5, a translation of
        /// (4,0,0) becomes (2,0,0).
        /// </summary>
        public static HomogeneousTransform operator *(HomogeneousTransform lhs, double rhs)
        {
            return new HomogeneousTransform(
                                    lhs.M11 * rhs,
                                    lhs.M12 * rhs,
                                    lhs.M13 * rhs,
                                    lhs.B1 * rhs,
                                    lhs.M21 * rhs,
                                    lhs.M22 * rhs,
                                    lhs.M23 * rhs,
                                    lhs.B2 * rhs,
                                    lhs.M31 * rhs,
                                    lhs.M32 * rhs,
                                    lhs.M33 * rhs,
                                    lhs.B3 * rhs
                                );
        }

        public static HomogeneousTransform operator /(HomogeneousTransform lhs, double rhs)
        {
            return new HomogeneousTransform(
                                    lhs.M11 / rhs,
                                    lhs.M12 / rhs,
                                    lhs.M13 / rhs,
                                    lhs.B1 / rhs,
                                    lhs.M21 / rhs,
                                    lhs.M22 / rhs,
                                    lhs.M23 / rhs,
                                    lhs.B2 / rhs,
                                    lhs.M31 / rhs,
                                    lhs.M32 / rhs,
                                    lhs.M33 / rhs,
                                    lhs.B3 / rhs
                                );
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Inverts the 3x3 block as adjugate over determinant, then derives the translation from
        /// it; a new instance is built on each read.
        /// </summary>
        public HomogeneousTransform Inverse
        {
            get
            {
                // Each aij below is entry (i, j) of the adjugate: the cofactor Cji of the 3x3 part,
                // already in its transposed position.
                var a11 = M22 * M33 - M23 * M32;
                var a12 = M13 * M32 - M12 * M33;
                var a13 = M12 * M23 - M13 * M22;
                var a21 = M23 * M31 - M21 * M33;
                var a22 = M11 * M33 - M13 * M31;
                var a23 = M13 * M21 - M11 * M23;
                var a31 = M21 * M32 - M22 * M31;
                var a32 = M12 * M31 - M11 * M32;
                var a33 = M11 * M22 - M12 * M21;

                // Expansion along the first row, M11·C11 + M12·C12 + M13·C13, where a11, a21 and
                // a31 hold those cofactors.
                var determinant = M13 * a31 + M12 * a21 + M11 * a11;

                // Only an exact zero returns null; a nearly singular block still divides and can
                // yield very large entries.
                if (determinant == 0)
                {
                    return null;
                }

                var m11 = a11 / determinant;
                var m12 = a12 / determinant;
                var m13 = a13 / determinant;

                var m21 = a21 / determinant;
                var m22 = a22 / determinant;
                var m23 = a23 / determinant;

                var m31 = a31 / determinant;
                var m32 = a32 / determinant;
                var m33 = a33 / determinant;

                // From y = A·x + B it follows that x = A⁻¹·y − A⁻¹·B, so the new translation is
                // −A⁻¹·B; a translation by (2,0,0) inverts to (−2,0,0).
                var b1 = -(m11 * B1 + m12 * B2 + m13 * B3);
                var b2 = -(m21 * B1 + m22 * B2 + m23 * B3);
                var b3 = -(m31 * B1 + m32 * B2 + m33 * B3);

                return new HomogeneousTransform(m11, m12, m13, b1,
                                                m21, m22, m23, b2,
                                                m31, m32, m33, b3);
            }
        }

        #endregion
    }
}
