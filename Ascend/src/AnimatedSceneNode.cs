using System.Collections.Generic;

namespace Ascend
{
    /// <summary>
    /// A model node with animations, and an armature when its mesh is skinned.
    /// </summary>
    public class AnimatedSceneNode : ModelSceneNode
    {
        internal AnimatedSceneNode()
        {
            Animations = new Dictionary<string, Animation>();
        }

        /// <summary>
        /// Null when the animations move only the node itself and its children.
        /// </summary>
        public Armature Armature { get; internal set; }

        /// <summary>
        /// Animations are only ever added, so the keys keep the order they were added in, which is
        /// the file order.
        /// </summary>
        public IEnumerable<string> ListAnimations()
        {
            return Animations.Keys;
        }

        internal Dictionary<string, Animation> Animations { get; private set; }
    }
}
