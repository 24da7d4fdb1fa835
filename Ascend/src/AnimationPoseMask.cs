/*
 * Holds nine boolean flags, named for the X, Y and Z axes, angles and scales, and can copy them.
 */
namespace Ascend
{
    public sealed class AnimationPoseMask
    {
        /// <summary>
        /// Every flag starts true, so a new mask has all nine enabled until one is set to false.
        /// </summary>
        public AnimationPoseMask()
        {
            X = true;
            Y = true;
            Z = true;
            AngleX = true;
            AngleY = true;
            AngleZ = true;
            ScaleX = true;
            ScaleY = true;
            ScaleZ = true;
        }

        public bool X { get; set; }
        public bool Y { get; set; }
        public bool Z { get; set; }
        public bool AngleX { get; set; }
        public bool AngleY { get; set; }
        public bool AngleZ { get; set; }
        public bool ScaleX { get; set; }
        public bool ScaleY { get; set; }
        public bool ScaleZ { get; set; }

        /// <summary>
        /// MemberwiseClone copies each bool property, so changing the copy's flags leaves this mask
        /// unchanged.
        /// </summary>
        public AnimationPoseMask Clone()
        {
            return (AnimationPoseMask)MemberwiseClone();
        }
    }
}
