using System.Collections.Generic;
using System.Windows.Media.Media3D;

namespace Ascend
{
    /// <summary>
    /// The bones that deform the mesh of their skin. The root bones' visuals hang under the skin's
    /// visual, so the bone poses are in the skin's own coordinates.
    /// </summary>
    public sealed class Armature
    {
        #region Private Variables

        private Point3DCollection _restPositions;
        private Vector3DCollection _restNormals;

        #endregion

        #region Constructor

        internal Armature(AnimatedSceneNode skin)
        {
            Skin = skin;
            RootBones = new BoneCollection();
            RootBones.CollectionChanged += skin.OnChildrenChanged;
        }

        #endregion

        #region Public Interface

        public string Name { get; set; }

        public BoneCollection RootBones { get; private set; }

        public AnimatedSceneNode Skin { get; private set; }

        public override string ToString()
        {
            return Name + " (skin " + Skin.Name + ")";
        }

        #endregion

        #region Internal Interface

        /// <summary>
        /// Moves each influenced vertex and normal of the skin's mesh by the weighted average of
        /// the transforms that carry its bones from their rest pose to their current pose. The
        /// mesh as it was first met is kept as the rest shape. Without a mesh there is nothing
        /// to do.
        /// </summary>
        internal void Deform()
        {
            MeshGeometry3D mesh = Skin.Model == null ? null : Skin.Model.Geometry as MeshGeometry3D;
            if (mesh == null)
            {
                return;
            }

            if (_restPositions == null)
            {
                _restPositions = mesh.Positions;
                _restNormals = mesh.Normals;
            }

            var deltas = new Dictionary<int, DeltaTransform>();
            foreach (Bone bone in RootBones)
            {
                AddDeltas(bone, new HomogeneousTransform(), new HomogeneousTransform(), deltas);
            }

            var positions = new Point3DCollection(_restPositions.Count);
            for (int i = 0; i < _restPositions.Count; i++)
            {
                DeltaTransform delta;
                positions.Add(deltas.TryGetValue(i, out delta) ? delta.Value * _restPositions[i] : _restPositions[i]);
            }

            var normals = new Vector3DCollection(_restNormals.Count);
            for (int i = 0; i < _restNormals.Count; i++)
            {
                DeltaTransform delta;
                normals.Add(deltas.TryGetValue(i, out delta) ? delta.Value * _restNormals[i] : _restNormals[i]);
            }

            mesh.Positions = positions;
            mesh.Normals = normals;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Composes the bone's rest and current transforms onto its parent's, and adds the
        /// skinning transform, current × rest⁻¹, to each vertex it influences. A bone whose rest
        /// transform has no inverse is left out, but its children are not.
        /// </summary>
        private static void AddDeltas(Bone bone, HomogeneousTransform parentRest, HomogeneousTransform parentCurrent, Dictionary<int, DeltaTransform> deltas)
        {
            HomogeneousTransform rest = parentRest * new HomogeneousTransform(bone.RestPose);
            HomogeneousTransform current = parentCurrent * new HomogeneousTransform(bone.Pose);
            HomogeneousTransform restInverse = rest.Inverse;

            if (restInverse != null)
            {
                HomogeneousTransform skinning = current * restInverse;
                foreach (VertexInfluence influence in bone.VertexInfluences)
                {
                    foreach (int vertex in influence.Vertices)
                    {
                        DeltaTransform delta;
                        if (deltas.TryGetValue(vertex, out delta))
                        {
                            delta.Add(influence.Weight, skinning);
                        }
                        else
                        {
                            deltas.Add(vertex, new DeltaTransform(influence.Weight, skinning));
                        }
                    }
                }
            }

            foreach (Bone child in bone.Children)
            {
                AddDeltas(child, rest, current, deltas);
            }
        }

        #endregion
    }
}
