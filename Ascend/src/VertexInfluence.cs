/*
 * Pairs one weight with a list of vertex indices; Vertices gives a read-only view of that list,
 * and Clone copies the list so the clone's list is separate.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Ascend
{
    public sealed class VertexInfluence
    {
        #region Private Variables

        private double _weight;
        private List<int> _vertices;

        #endregion

        #region Constructor

        /// <summary>
        /// The list is stored as passed, not copied, so later changes the caller makes to it show
        /// through Vertices.
        /// </summary>
        public VertexInfluence(double weight, List<int> vertices)
        {
            _weight = weight;
            _vertices = vertices;
        }

        #endregion

        #region Public Interface

        public ReadOnlyCollection<int> Vertices
        {
            get { return _vertices.AsReadOnly(); }
        }

        public double Weight
        {
            get { return _weight; }
        }

        #endregion

        public VertexInfluence Clone()
        {
            return new VertexInfluence(this.Weight, new List<int>(this.Vertices));
        }
    }
}
