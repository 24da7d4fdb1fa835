using System.Collections.Specialized;
using System.Windows.Media.Media3D;

namespace Ascend
{
    /// <summary>
    /// Something with a name and a pose that hangs in a scene: a model node or a bone.
    /// </summary>
    public abstract class TransformableObject
    {
        #region Private Variables

        private ObjectPose _pose;

        #endregion

        #region Constructor

        internal TransformableObject()
        {
            Visual = new SceneVisual(this);
            Pose = new ObjectPose();
            RestPose = new ObjectPose();
        }

        #endregion

        #region Public Interface

        public string Name { get; set; }

        public double X
        {
            get { return _pose.X; }
            set
            {
                _pose.X = value;
                UpdateTransform();
            }
        }

        public double Y
        {
            get { return _pose.Y; }
            set
            {
                _pose.Y = value;
                UpdateTransform();
            }
        }

        public double Z
        {
            get { return _pose.Z; }
            set
            {
                _pose.Z = value;
                UpdateTransform();
            }
        }

        public Angle3D Angle
        {
            get { return new Angle3D(_pose.AngleX, _pose.AngleY, _pose.AngleZ); }
        }

        public Scale3D Scale
        {
            get { return new Scale3D(_pose.ScaleX, _pose.ScaleY, _pose.ScaleZ); }
            set
            {
                _pose.ScaleX = value.X;
                _pose.ScaleY = value.Y;
                _pose.ScaleZ = value.Z;
                UpdateTransform();
            }
        }

        public override string ToString()
        {
            return Name + ": position " + X + ", " + Y + ", " + Z + "; angle " + Angle + "; scale " + Scale;
        }

        #endregion

        #region Internal Interface

        /// <summary>
        /// The current pose. Setting it moves the visual at once.
        /// </summary>
        internal ObjectPose Pose
        {
            get { return _pose; }
            set
            {
                _pose = value;
                UpdateTransform();
            }
        }

        /// <summary>
        /// The pose the object was loaded with; animations fall back to it for the parts that no
        /// key sets.
        /// </summary>
        internal ObjectPose RestPose { get; set; }

        internal ModelVisual3D Visual { get; private set; }

        /// <summary>
        /// The object whose visual holds this one's, or null.
        /// </summary>
        internal TransformableObject Container { get; private set; }

        /// <summary>
        /// Every child collection is wired here, so the visuals of added items hang under this
        /// object's visual and those of removed items leave it.
        /// </summary>
        internal void OnChildrenChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (TransformableObject item in e.OldItems)
                {
                    Visual.Children.Remove(item.Visual);
                    item.Container = null;
                }
            }

            if (e.NewItems != null)
            {
                foreach (TransformableObject item in e.NewItems)
                {
                    Visual.Children.Add(item.Visual);
                    item.Container = this;
                }
            }
        }

        #endregion

        #region Private Functions

        private void UpdateTransform()
        {
            Visual.Transform = new MatrixTransform3D(HomogeneousTransform.PoseToMatrix(_pose));
        }

        #endregion

        /// <summary>
        /// A visual that knows its owner, so that a hit in a scene can be traced back to it.
        /// </summary>
        internal sealed class SceneVisual : ModelVisual3D
        {
            public SceneVisual(TransformableObject owner)
            {
                Owner = owner;
            }

            public TransformableObject Owner { get; private set; }
        }
    }
}
