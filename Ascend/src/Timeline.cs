using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;

namespace Ascend
{
    /// <summary>
    /// Plays animations together, one frame a tick.
    /// </summary>
    public sealed class Timeline
    {
        #region Private Variables

        private DispatcherTimer _timer;
        private double _frame;
        private bool _loop;

        #endregion

        #region Constructor

        public Timeline()
        {
            Animations = new List<TimelineAnimation>();
            _timer = new DispatcherTimer();
            _timer.Tick += OnTick;
        }

        #endregion

        #region Public Interface

        public List<TimelineAnimation> Animations { get; private set; }

        /// <summary>
        /// Restarting goes back to frame 0 and shows it at once; otherwise playback resumes at the
        /// frame where it was paused. Past the longest animation it wraps to 0 when looping and
        /// stops at the end otherwise.
        /// </summary>
        public void Play(bool loop, bool restart, double frameRate)
        {
            _loop = loop;

            if (restart)
            {
                _frame = 0;
                ShowFrame();
            }

            _timer.Interval = TimeSpan.FromSeconds(1 / frameRate);
            _timer.Start();
        }

        public void Pause()
        {
            _timer.Stop();
        }

        #endregion

        #region Private Functions

        private void OnTick(object sender, EventArgs e)
        {
            double length = Animations.Max(animation => animation.Length);

            _frame++;
            if (_frame > length)
            {
                if (_loop)
                {
                    _frame = 0;
                }
                else
                {
                    _frame = length;
                    _timer.Stop();
                }
            }

            ShowFrame();
        }

        private void ShowFrame()
        {
            foreach (TimelineAnimation animation in Animations)
            {
                animation.Apply(_frame);
            }
        }

        #endregion
    }

    /// <summary>
    /// One animation of a node on a timeline.
    /// </summary>
    public sealed class TimelineAnimation
    {
        #region Private Variables

        private AnimatedSceneNode _node;
        private Animation _animation;

        #endregion

        #region Constructor

        public TimelineAnimation(AnimatedSceneNode node, string animation)
        {
            _node = node;
            _animation = node.Animations[animation];
        }

        #endregion

        #region Internal Interface

        internal double Length
        {
            get { return _animation.Length; }
        }

        /// <summary>
        /// Poses the animated objects at the frame, then deforms the skin to follow the bones.
        /// </summary>
        internal void Apply(double frame)
        {
            _animation.Apply(frame);

            if (_node.Armature != null)
            {
                _node.Armature.Deform();
            }
        }

        #endregion
    }
}
