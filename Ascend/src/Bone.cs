using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ascend
{
    /// <summary>
    /// A bone of an armature. Its visual has no content: its child bones and rigid attachments
    /// hang under it, so they follow its pose.
    /// </summary>
    public sealed class Bone : TransformableObject
    {
        internal Bone()
        {
            Children = new BoneCollection();
            Children.CollectionChanged += OnChildrenChanged;
            RigidAttachments = new ObservableCollection<ModelSceneNode>();
            RigidAttachments.CollectionChanged += OnChildrenChanged;
            VertexInfluences = new List<VertexInfluence>();
        }

        public BoneCollection Children { get; private set; }

        /// <summary>
        /// Models that move with the bone without being deformed.
        /// </summary>
        public ObservableCollection<ModelSceneNode> RigidAttachments { get; private set; }

        /// <summary>
        /// The vertices of the skin's mesh that this bone moves, with their weights.
        /// </summary>
        internal List<VertexInfluence> VertexInfluences { get; private set; }
    }
}
