/*
 * Bone list that reports a clear to listeners as a Remove of the bones that were cleared, not as a
 * Reset, so handlers can see which bones left.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Ascend
{
    public sealed class BoneCollection : ObservableCollection<Bone>
    {
        #region Overrides

        protected override void ClearItems()
        {
            // The bones are copied first because base.ClearItems empties the list and raises a
            // Reset, which the override below drops.
            List<Bone> removedBones = new List<Bone>(this);
            base.ClearItems();                
            base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removedBones));
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Reset)
            {
                base.OnCollectionChanged(e);
            }
        }

        #endregion
    }
}
