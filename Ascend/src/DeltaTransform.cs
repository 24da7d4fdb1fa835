/*
 * Accumulates a weighted average of transforms: the constructor and each Add add transform times
 * weight to a running sum, and Value divides that sum by the total weight.
 */
namespace Ascend
{
    internal class DeltaTransform
    {
        #region Variables

        public HomogeneousTransform TotalTransform;
        public double TotalWeight;

        #endregion

        #region Constructor

        public DeltaTransform(double weight, HomogeneousTransform transform)
        {
            TotalTransform = transform * weight;
            TotalWeight = weight;
        }

        #endregion

        #region Public Interface

        public HomogeneousTransform Value
        {
            get
            {
                // Example: weights 1 and 3 give (T1 + 3·T2) / 4; a total weight of zero divides by
                // zero and yields infinite or NaN entries.
                return TotalTransform / TotalWeight;
            }
        }

        public void Add(double weight, HomogeneousTransform transform)
        {
            TotalTransform = TotalTransform + transform * weight;
            TotalWeight += weight;
        }

        #endregion
    }
}
