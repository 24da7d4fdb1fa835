using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace Ascend
{
    public delegate void SceneNodeMouseButtonEventHandler(object sender, MouseButtonEventArgs e);

    /// <summary>
    /// A node of a scene: an optional model and child nodes that move with it.
    /// </summary>
    public class ModelSceneNode : TransformableObject
    {
        #region Constructor

        internal ModelSceneNode()
        {
            Children = new ObservableCollection<ModelSceneNode>();
            Children.CollectionChanged += OnChildrenChanged;
        }

        public static ModelSceneNode Create(GeometryModel3D model = null)
        {
            return new ModelSceneNode { Model = model };
        }

        #endregion

        #region Public Interface

        public GeometryModel3D Model
        {
            get { return (GeometryModel3D)Visual.Content; }
            set { Visual.Content = value; }
        }

        public ObservableCollection<ModelSceneNode> Children { get; private set; }

        /// <summary>
        /// A node hangs in one place at a time: setting a parent takes it from its bone or former
        /// parent first, and null only takes it away.
        /// </summary>
        public ModelSceneNode Parent
        {
            get { return Container as ModelSceneNode; }
            set
            {
                Detach();
                if (value != null)
                {
                    value.Children.Add(this);
                }
            }
        }

        /// <summary>
        /// The bone this node is a rigid attachment of. Setting it works as Parent does.
        /// </summary>
        public Bone BoneParent
        {
            get { return Container as Bone; }
            set
            {
                Detach();
                if (value != null)
                {
                    value.RigidAttachments.Add(this);
                }
            }
        }

        public event SceneNodeMouseButtonEventHandler MouseDoubleClick;

        #endregion

        #region Internal Interface

        /// <summary>
        /// Calls this node's handlers, then bubbles to the parent while the event is not handled.
        /// </summary>
        internal void RaiseMouseDoubleClick(MouseButtonEventArgs e)
        {
            if (MouseDoubleClick != null)
            {
                MouseDoubleClick(this, e);
            }

            if (!e.Handled && Parent != null)
            {
                Parent.RaiseMouseDoubleClick(e);
            }
        }

        #endregion

        #region Private Functions

        private void Detach()
        {
            if (Parent != null)
            {
                Parent.Children.Remove(this);
            }

            if (BoneParent != null)
            {
                BoneParent.RigidAttachments.Remove(this);
            }
        }

        #endregion
    }
}
