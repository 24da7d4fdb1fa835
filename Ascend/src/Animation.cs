using System;
using System.Collections.Generic;

namespace Ascend
{
    /// <summary>
    /// One key of a track: the pose parts that its mask names, set at a frame.
    /// </summary>
    internal sealed class Keyframe
    {
        public Keyframe(double frame, ObjectPose pose, AnimationPoseMask mask)
        {
            Frame = frame;
            Pose = pose;
            Mask = mask;
        }

        public double Frame { get; private set; }
        public ObjectPose Pose { get; private set; }
        public AnimationPoseMask Mask { get; private set; }
    }

    /// <summary>
    /// The keys of one animated object, in any order.
    /// </summary>
    internal sealed class AnimationTrack
    {
        #region Private Variables

        /// <summary>
        /// The angles among the nine parts in the order of Parts.
        /// </summary>
        private const int FirstAngle = 3;
        private const int LastAngle = 5;

        #endregion

        #region Constructor

        public AnimationTrack()
        {
            Keys = new List<Keyframe>();
        }

        #endregion

        #region Public Interface

        public List<Keyframe> Keys { get; private set; }

        /// <summary>
        /// Each part goes linearly from the nearest key at or before the frame that sets it to the
        /// nearest one at or after. Outside its keys a part holds the end key's value, and a part
        /// that no key sets keeps the rest value. Angles turn the shorter way round: 350 to 10
        /// passes 0.
        /// </summary>
        public ObjectPose PoseAt(double frame, ObjectPose rest)
        {
            double[] parts = Parts(rest);

            for (int part = 0; part < parts.Length; part++)
            {
                Keyframe before = null;
                Keyframe after = null;

                foreach (Keyframe key in Keys)
                {
                    if (!Parts(key.Mask)[part])
                    {
                        continue;
                    }
                    if (key.Frame <= frame && (before == null || key.Frame > before.Frame))
                    {
                        before = key;
                    }
                    if (key.Frame >= frame && (after == null || key.Frame < after.Frame))
                    {
                        after = key;
                    }
                }

                if (before == null && after == null)
                {
                    continue;
                }
                if (before == null || after == null || before.Frame == after.Frame)
                {
                    parts[part] = Parts((before ?? after).Pose)[part];
                    continue;
                }

                double from = Parts(before.Pose)[part];
                double change = Parts(after.Pose)[part] - from;
                double progress = (frame - before.Frame) / (after.Frame - before.Frame);

                if (part >= FirstAngle && part <= LastAngle)
                {
                    change = Utilities.RealMod(change + 180, 360) - 180;
                    parts[part] = Utilities.RealMod(from + progress * change, 360);
                }
                else
                {
                    parts[part] = from + progress * change;
                }
            }

            return new ObjectPose
            {
                X = parts[0],
                Y = parts[1],
                Z = parts[2],
                AngleX = parts[3],
                AngleY = parts[4],
                AngleZ = parts[5],
                ScaleX = parts[6],
                ScaleY = parts[7],
                ScaleZ = parts[8]
            };
        }

        #endregion

        #region Private Functions

        private static double[] Parts(ObjectPose pose)
        {
            return new[] { pose.X, pose.Y, pose.Z, pose.AngleX, pose.AngleY, pose.AngleZ, pose.ScaleX, pose.ScaleY, pose.ScaleZ };
        }

        private static bool[] Parts(AnimationPoseMask mask)
        {
            return new[] { mask.X, mask.Y, mask.Z, mask.AngleX, mask.AngleY, mask.AngleZ, mask.ScaleX, mask.ScaleY, mask.ScaleZ };
        }

        #endregion
    }

    /// <summary>
    /// The tracks of one named animation, one for each object it moves.
    /// </summary>
    internal sealed class Animation
    {
        #region Private Variables

        private Dictionary<TransformableObject, AnimationTrack> _tracks = new Dictionary<TransformableObject, AnimationTrack>();

        #endregion

        #region Public Interface

        /// <summary>
        /// The frame of the last key.
        /// </summary>
        public double Length { get; private set; }

        public void AddKey(TransformableObject target, Keyframe key)
        {
            AnimationTrack track;
            if (!_tracks.TryGetValue(target, out track))
            {
                track = new AnimationTrack();
                _tracks.Add(target, track);
            }

            track.Keys.Add(key);
            Length = Math.Max(Length, key.Frame);
        }

        /// <summary>
        /// Poses every animated object as its track gives it at the frame.
        /// </summary>
        public void Apply(double frame)
        {
            foreach (KeyValuePair<TransformableObject, AnimationTrack> track in _tracks)
            {
                track.Key.Pose = track.Value.PoseAt(frame, track.Key.RestPose);
            }
        }

        #endregion
    }
}
