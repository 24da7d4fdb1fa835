namespace Ascend
{
    /// <summary>
    /// The nine parts of a pose: position, angles in degrees about each axis, and scale.
    /// </summary>
    public sealed class ObjectPose
    {
        /// <summary>
        /// A new pose sits at the origin, unrotated, with every scale at 1.
        /// </summary>
        public ObjectPose()
        {
            ScaleX = 1;
            ScaleY = 1;
            ScaleZ = 1;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double AngleX { get; set; }
        public double AngleY { get; set; }
        public double AngleZ { get; set; }
        public double ScaleX { get; set; }
        public double ScaleY { get; set; }
        public double ScaleZ { get; set; }

        public ObjectPose Clone()
        {
            return (ObjectPose)MemberwiseClone();
        }
    }
}
