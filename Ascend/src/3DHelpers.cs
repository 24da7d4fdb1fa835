using System;

namespace Ascend
{
    /// <summary>
    /// A 3D scale represented in volume
    /// </summary>
    public struct Scale3D : IEquatable<Scale3D>
    {
        /// <summary>
        /// Constructor for Scale3D
        /// </summary>
        /// <param name="x">Initial value for x.</param>
        /// <param name="y">Initial value for y.</param>
        /// <param name="z">Initial value for z.</param>
        public Scale3D(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Constructor for Scale3D.
        /// </summary>
        /// <param name="scale">Initial value for X, Y, Z</param>
        public Scale3D(double scale)
        {
            // For example, new Scale3D(2) is (2, 2, 2).
            _x = scale;
            _y = scale;
            _z = scale;
        }

        /// <summary>
        /// Scale along the X axis.
        /// </summary>
        public double X
        {
            get
            {
                return _x;
            }
        }

        /// <summary>
        /// Scale along the Y axis.
        /// </summary>
        public double Y
        {
            get
            {
                return _y;
            }
        }

        /// <summary>
        /// Scale along the Z axis.
        /// </summary>
        public double Z
        {
            get
            {
                return _z;
            }
        }

        /// <summary>
        /// Test 3D scales for equality.
        /// </summary>
        /// <param name="value1">Source scale on the left of the equal sign.</param>
        /// <param name="value2">Source scale on the right of the equal sign.</param>
        /// <returns>True if value1 equals value2; False otherwise.</returns>
        public static bool operator == (Scale3D value1, Scale3D value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Test 3D scales for inequality.
        /// </summary>
        /// <param name="value1">Source scale on the left of the not equal sign.</param>
        /// <param name="value2">Source scale on the right of the not equal sign.</param>
        /// <returns>True if value1 does not equals value2; False otherwise.</returns>
        public static bool operator != (Scale3D value1, Scale3D value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// Multiply two 3D scales together.
        /// </summary>
        /// <param name="value1">Source scale on the left of the multiply sign.</param>
        /// <param name="value2">Source scale on the right of the multiply sign.</param>
        /// <returns>Result of the scale multiplication.</returns>
        public static Scale3D operator * (Scale3D value1, Scale3D value2)
        {
            // Works component by component, not as a matrix product: (2, 1, 1) * (0.5, 3, 1) = (1,
            // 3, 1).
            return new Scale3D (value1.X * value2.X, value1.Y * value2.Y, value1.Z * value2.Z);
        }

        /// <summary>
        /// Multiply a 3D scale with a scalar.
        /// </summary>
        /// <param name="scale">Source scale on the left of the multiply sign.</param>
        /// <param name="scalar">Scalar on the right of the multiply sign.</param>
        /// <returns>Result of the scale multiply by the scalar.</returns>
        public static Scale3D operator * (Scale3D scale, double scalar)
        {
            return new Scale3D (scale.X * scalar, scale.Y * scalar, scale.Z * scalar);
        }

        /// <summary>
        /// Multiply a scalar with a 3D scale.
        /// </summary>
        /// <param name="scalar">Scalar on the left side of the multiply sign.</param>
        /// <param name="scale">Source scale on the right side of the multiply sign.</param>
        /// <returns>Result of the scalar multiply by the scale.</returns>
        public static Scale3D operator * (double scalar, Scale3D scale)
        {
            return new Scale3D (scale.X * scalar, scale.Y * scalar, scale.Z * scalar);
        }

        /// <summary>
        /// Divide a 3D scale by a scale.
        /// </summary>
        /// <param name="value1">Source scale on the left of the divide sign.</param>
        /// <param name="value2">Divisor Scale on the right of the divide sign.</param>
        /// <returns>The result of dividing the scale.</returns>
        public static Scale3D operator / (Scale3D value1, Scale3D value2)
        {
            // Divides per component. A zero component in the divisor yields infinity or NaN, not
            // an exception.
            return new Scale3D (value1.X / value2.X, value1.Y / value2.Y, value1.Z / value2.Z);
        }

        /// <summary>
        /// Divide a 3D scale by a scalar.
        /// </summary>
        /// <param name="scale">Source scale on the left of the divide sign.</param>
        /// <param name="scalar">Divisor scalar on the right of the divide sign.</param>
        /// <returns>The result of dividing a scale by a scalar.</returns>
        public static Scale3D operator / (Scale3D scale, double scalar)
        {
            return new Scale3D (scale.X / scalar, scale.Y / scalar, scale.Z / scalar);
        }

        /// <summary>
        /// Returns a boolean indicating if the input is equal to this Scale3D instance.
        /// </summary>
        /// <param name="value">The Scale3D instance to compare.</param>
        /// <returns>True if "value" is equal to this instance; False otherwise.</returns>
        public bool Equals(Scale3D value)
        {
            // Compares exact floating-point values with no tolerance. A value with a NaN component
            // never equals anything, itself included.
            return X == value.X && Y == value.Y && Z == value.Z;				
        }

        /// <summary>
        /// Returns a boolean indicating if the input is equal to this Scale3D instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True if "obj" is equal to this instance; False otherwise.</returns>
        public override bool Equals(object obj)
        {
            // The type check rejects other boxed types, including an Angle3D with the same
            // components, so the cast below always succeeds.
            if (obj == null || (GetType() != obj.GetType()))
            {
              return false;
            }
			
            return this.Equals((Scale3D)obj);
        }

        /// <summary>
        /// Compute the hash code for this instance.
        /// </summary>
        /// <returns>The resultant hash code.</returns>
        public override int GetHashCode()
        {
			// XOR ignores component order, so (1, 2, 3) and (3, 2, 1) hash alike, while Equals
			// still tells them apart.
			return (X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode());
        }

        /// <summary>
        /// Returns a string representation of the scale.
        /// </summary>
        ///<returns>String representation of the Scale3D</returns>
        public override string ToString()
        {
            // Numbers are formatted with the current culture.
            return X + ", " + Y + ", " + Z;         
        }

        /// <summary>
        /// Returns a boolean indicating if value1 is equal to value2.
        /// </summary>
        /// <param name="value1">The Scale3D instance to compare.</param>
        /// <param name="value2">The Scale3D instance to compare.</param>
        /// <returns>True if value1 is equal to value2; False otherwise.</returns>
        public static bool Equals(Scale3D value1, Scale3D value2)
        {
            return value1.Equals(value2);
        }
        
        /// <summary>
        /// A default Scale3D has all three components at 0, not the neutral scale. For no scaling,
        /// use new Scale3D(1).
        /// </summary>
        private double _x;
        private double _y;
        private double _z;
    }

    /// <summary>
    /// A 3D rotation represented as angles about each axis
    /// </summary>
    public struct Angle3D : IEquatable<Angle3D>
    {
        /// <summary>
        /// Constructor for Angle3D.
        /// </summary>
        /// <param name="x">Initial value for x.</param>
        /// <param name="y">Initial value for y.</param>
        /// <param name="z">Initial value for z.</param>
        public Angle3D(double x, double y, double z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        /// <summary>
        /// Angle along the X axis.
        /// </summary>
        public double X
        {
            get
            {
                return _x;
            }
        }

        /// <summary>
        /// Angle along the Y axis.
        /// </summary>
        public double Y
        {
            get
            {
                return _y;
            }
        }

        /// <summary>
        /// Angle along the Z axis.
        /// </summary>
        public double Z
        {
            get
            {
                return _z;
            }
        }

        /// <summary>
        /// Test 3D angle for equality.
        /// </summary>
        /// <param name="value1">Source angles on the left of the equal sign.</param>
        /// <param name="value2">Source angles on the right of the equal sign.</param>
        /// <returns>True if value1 equals value2; False otherwise.</returns>
        public static bool operator == (Angle3D value1, Angle3D value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// Test 3D angles for inequality.
        /// </summary>
        /// <param name="value1">Source angles on the left of the not equal sign.</param>
        /// <param name="value2">Source angles on the right of the not equal sign.</param>
        /// <returns>True if value1 does not equals value2; False otherwise.</returns>
        public static bool operator != (Angle3D value1, Angle3D value2)
        {
            return !value1.Equals(value2);
        }

        /// <summary>
        /// Returns a boolean indicating if the input is equal to this Angle3D instance.
        /// </summary>
        /// <param name="value">The Angle3D instance to compare.</param>
        /// <returns>True if "value" is equal to this instance; False otherwise.</returns>
        public bool Equals(Angle3D value)
        {
            // Raw values are compared, so 0 and 360 are unequal even though they describe the same
            // orientation. Normalise first, for example with Utilities.RealMod, if that
            // distinction matters.
            return X == value.X && Y == value.Y && Z == value.Z;				
        }

        /// <summary>
        /// Returns a boolean indicating if the input is equal to this Angle3D instance.
        /// </summary>
        /// <param name="obj">The object to compare.</param>
        /// <returns>True if "obj" is equal to this instance; False otherwise.</returns>
        public override bool Equals(object obj)
        {
            // As in Scale3D, a boxed Scale3D with equal components is not equal to this value.
            if (obj == null || (GetType() != obj.GetType()))
            {
              return false;
            }
			
            return this.Equals((Angle3D)obj);
        }

        /// <summary>
        /// Compute the hash code for this instance.
        /// </summary>
        /// <returns>The resultant hash code.</returns>
        public override int GetHashCode()
        {
			// This is the same order-blind XOR hash as in Scale3D, so permuted angles collide.
			return (X.GetHashCode() ^ Y.GetHashCode() ^ Z.GetHashCode());
        }

        /// <summary>
        /// Returns a string representation of the angle.
        /// </summary>
        ///<returns>String representation of the Angle3D</returns>
        public override string ToString()
        {
            // Numbers are formatted with the current culture.
            return X + ", " + Y + ", " + Z;         
        }

        /// <summary>
        /// Returns a boolean indicating if value1 is equal to value2.
        /// </summary>
        /// <param name="value1">The Angle3D instance to compare.</param>
        /// <param name="value2">The Angle3D instance to compare.</param>
        /// <returns>True if value1 is equal to value2; False otherwise.</returns>
        public static bool Equals(Angle3D value1, Angle3D value2)
        {
            return value1.Equals(value2);
        }

        /// <summary>
        /// A default Angle3D is (0, 0, 0), which is no rotation.
        /// </summary>
        private double _x;
        private double _y;
        private double _z;
    }
}
