/*
 * Builds the view models for a tree of scene content, plus the help window's code-behind and a
 * small change-notification base. Create picks a subclass for each scene object: models, animated
 * models, armatures or bones. Each node takes one axis alias and one bone alias from two shared
 * queues, and overlay visuals such as axis gizmos and bone shapes are attached to those aliases.
 * Commands and double-click handlers set the container's SelectedContentNode. Setting IsSelected
 * runs HandleSelectionChange, which expands ancestors and switches overlay states. Animated nodes
 * drive one Timeline per animation that moves the node and both of its aliases together.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using Ascend;

namespace AscendViewer {
    public partial class HelpWindow {

        public HelpWindow() {
            InitializeComponent();
        }
    }

    public abstract class ObservableObject : DependencyObject, INotifyPropertyChanged {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged only when a handler is subscribed. Property names are passed as
        /// string literals by the subclasses, so renaming a property means updating its literal as
        /// well.
        /// </summary>
        protected virtual void NotifyPropertyChanged(string propertyName) {
            if(PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }

    /// <summary>
    /// Base tree node wrapping a TransformableObject. Children are built depth-first from the
    /// constructors, so aliases are dequeued in pre-order: each node takes its own aliases before
    /// any of its children take theirs.
    /// </summary>
    public abstract class ContentNodeViewModel : ObservableObject {
        private bool _isSelected;
        private bool _isExpanded = true;

        protected ContentExplorerViewModel _container;
        protected TransformableObject _axisSceneAlias;
        protected TransformableObject _boneSceneAlias;

        public ContentNodeViewModel(TransformableObject data, System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container, ContentNodeViewModel parent) {
            _container = container;
            Parent = parent;
            Data = data;
            Children = new System.Collections.Generic.List<ContentNodeViewModel>();
            // This is a virtual call from the base constructor, so overrides run before the
            // derived constructor body. That is why Name and the children are set up after the
            // aliases. If a queue is empty, Dequeue throws InvalidOperationException.
            SetupSceneAliases(axisSceneAliases, boneSceneAliases);
            // Both commands capture the container passed in here rather than reading _container
            // later.
            SelectCommand = new InterfaceCommand(() => { container.SelectedContentNode = this; });
            LookAtCommand = new InterfaceCommand(() => { container.MainWindow.MainScene.LookAt(Data); });
        }

        public ContentNodeViewModel Parent {
            get;
            private set;
        }
        public System.Windows.Input.ICommand SelectCommand {
            get;
            private set;
        }
        public System.Windows.Input.ICommand LookAtCommand {
            get;
            protected set;
        }
        public TransformableObject Data {
            get;
            private set;
        }
        public string Name {
            get;
            protected set;
        }
        public System.Collections.Generic.List<ContentNodeViewModel> Children {
            get;
            protected set;
        }
        public virtual string SelfAsString {
            get { return Data.ToString(); }
        }

        /// <summary>
        /// Returns the runtime subclass, not ContentNodeViewModel, so callers can tell node kinds
        /// apart from a property.
        /// </summary>
        public Type Type {
            get { return GetType(); }
        }
        public bool IsSelected {
            get {
                return _isSelected;
            }
            set {
                if(_isSelected == value) { return; }

                // The field is stored before HandleSelectionChange runs, so the overrides read the
                // new IsSelected value.
                _isSelected = value;

                HandleSelectionChange();

                NotifyPropertyChanged("IsSelected");
            }
        }
        public bool IsExpanded {
            get {
                return _isExpanded;
            }
            set {
                if(_isExpanded == value) { return; }

                _isExpanded = value;

                NotifyPropertyChanged("IsExpanded");
            }
        }
        public bool CanExpand {
            // Computed on each read from the current Children list.
            get { return Children.Any(); }
        }

        /// <summary>
        /// Pre-order depth-first walk: self first, then each child's whole subtree in child order.
        /// </summary>
        public System.Collections.Generic.List<ContentNodeViewModel> SelfAndDescendants() {
            System.Collections.Generic.List<ContentNodeViewModel> items = new System.Collections.Generic.List<ContentNodeViewModel>();

            items.Add(this);

            foreach(ContentNodeViewModel child in Children) {
                items.AddRange(child.SelfAndDescendants());
            }

            return items;
        }
        /// <summary>
        /// Returns self, parent, grandparent and so on, ending at the root, where Parent is null.
        /// </summary>
        public System.Collections.Generic.List<ContentNodeViewModel> SelfAndAncestors() {
            System.Collections.Generic.List<ContentNodeViewModel> items = new System.Collections.Generic.List<ContentNodeViewModel>();

            items.Add(this);

            if(Parent != null) {
                items.AddRange(Parent.SelfAndAncestors());
            }

            return items;
        }

        protected virtual void SetupSceneAliases(System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases) {
            _axisSceneAlias = axisSceneAliases.Dequeue();
            _boneSceneAlias = boneSceneAliases.Dequeue();
        }

        protected virtual void HandleSelectionChange() {
            if(IsSelected) {
                // Skip(1) drops the node itself, so only its ancestors are expanded and the
                // selected node becomes visible in the tree.
                foreach(ContentNodeViewModel model in SelfAndAncestors().Skip(1)) {
                    model.IsExpanded = true;
                }
            }
        }

        /// <summary>
        /// Each child gets this node as its parent and takes its own aliases from the same queues,
        /// continuing the pre-order dequeue.
        /// </summary>
        protected void InitializeChildren(System.Collections.Generic.IEnumerable<TransformableObject> children, System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container) {
            foreach(TransformableObject child in children) {
                Children.Add(Create(child, axisSceneAliases, boneSceneAliases, container, this));
            }
        }

        // Helpers

        public static ContentNodeViewModel Create(object obj, System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container, ContentNodeViewModel parent) {
            // AnimatedSceneNode is tested before ModelSceneNode because animated nodes are passed
            // on as ModelSceneNode too, so the reverse order would never create animated view
            // models. Any other object type throws NotSupportedException.
            if(obj is AnimatedSceneNode) { return new AnimatedContentNodeViewModel((AnimatedSceneNode)obj, axisSceneAliases, boneSceneAliases, container, parent); }
            if(obj is ModelSceneNode) { return new ModelContentNodeViewModel((ModelSceneNode)obj, axisSceneAliases, boneSceneAliases, container, parent); }
            if(obj is Bone) { return new BoneContentNodeViewModel((Bone)obj, axisSceneAliases, boneSceneAliases, container, parent); }
            if(obj is Armature) { return new ArmatureContentNodeViewModel((Armature)obj, axisSceneAliases, boneSceneAliases, container, parent); }
            throw new NotSupportedException("Unknown content node encountered.");
        }
        /// <summary>
        /// Builds three coloured bars (x red, y blue, z green) under one empty group. Worked with
        /// the defaults: each bar is 0.5 long and 0.015 thick, and its centre sits at 0.25 + 0.0075
        /// = 0.2575, so it runs from 0.0075 to 0.5075 along its axis. The bars start just past the
        /// origin instead of overlapping there. The scale parameter then resizes the whole group
        /// uniformly.
        /// </summary>
        protected static ModelSceneNode CreateAxes(double width = 0.015, double scale = 1) {
            ModelSceneNode xAxis = ModelSceneNode.Create(ModelMaker.MakeCube(System.Windows.Media.Colors.Red));
            ModelSceneNode yAxis = ModelSceneNode.Create(ModelMaker.MakeCube(System.Windows.Media.Colors.Blue));
            ModelSceneNode zAxis = ModelSceneNode.Create(ModelMaker.MakeCube(System.Windows.Media.Colors.Green));
            ModelSceneNode axes = ModelSceneNode.Create();
            double axisLength = 0.5;

            xAxis.Scale = new Scale3D(axisLength, width, width);
            xAxis.X = axisLength / 2.0 + width / 2.0;
            axes.Children.Add(xAxis);

            yAxis.Scale = new Scale3D(width, axisLength, width);
            yAxis.Y = axisLength / 2.0 + width / 2.0;
            axes.Children.Add(yAxis);

            zAxis.Scale = new Scale3D(width, width, axisLength);
            zAxis.Z = axisLength / 2.0 + width / 2.0;
            axes.Children.Add(zAxis);

            axes.Scale = new Scale3D(scale);

            return axes;
        }
        /// <summary>
        /// The mesh is a double pyramid one unit long along -Z. Four triangles join the origin to a
        /// 0.2-wide square at z = -0.25, and four join that square to the tip at z = -1.
        /// </summary>
        protected static ModelSceneNode CreateBoneVisual(double length, System.Windows.Media.Color color) {
            System.Windows.Media.Media3D.MeshGeometry3D mesh;
            System.Collections.Generic.List<System.Windows.Media.Media3D.Point3D> points;
            double bottomScale;
            double bottomZ;
            ModelSceneNode boneVisual;

            mesh = new System.Windows.Media.Media3D.MeshGeometry3D();

            bottomScale = 0.1;
            bottomZ = -0.25;
            points = new System.Collections.Generic.List<System.Windows.Media.Media3D.Point3D> {
                new System.Windows.Media.Media3D.Point3D(0, 0, 0),
                new System.Windows.Media.Media3D.Point3D(bottomScale, bottomScale, bottomZ), // top right 3D
                new System.Windows.Media.Media3D.Point3D(bottomScale, -bottomScale, bottomZ), // top left 3D
                new System.Windows.Media.Media3D.Point3D(-bottomScale, -bottomScale, bottomZ), // bottom left 3D
                new System.Windows.Media.Media3D.Point3D(-bottomScale, bottomScale, bottomZ), // bottom right 3D
                new System.Windows.Media.Media3D.Point3D(0, 0, -1)
            };

            mesh.Positions = new System.Windows.Media.Media3D.Point3DCollection {
                points[0], points[2], points[1],
                points[0], points[3], points[2],
                points[0], points[4], points[3],
                points[0], points[1], points[4],
                points[5], points[1], points[2], // Bottom
                points[5], points[2], points[3],
                points[5], points[3], points[4],
                points[5], points[4], points[1]
            };

            boneVisual = ModelSceneNode.Create(new System.Windows.Media.Media3D.GeometryModel3D {
                Geometry = mesh,
                Material = new System.Windows.Media.Media3D.DiffuseMaterial(new System.Windows.Media.SolidColorBrush(color))
            });

            // The sign of length is dropped. For example, a length of -0.8 gives a uniform scale
            // of 0.8, which puts the tip at z = -0.8 in local space.
            boneVisual.Scale = new Scale3D(Math.Abs(length));

            return boneVisual;
        }
    }
    /// <summary>
    /// Node for a plain model scene node. Its axis alias is used as the parent of either a thin or
    /// a thick axis gizmo, depending on whether the node is selected.
    /// </summary>
    public class ModelContentNodeViewModel : ContentNodeViewModel {
        private ModelSceneNode _axesNormal;
        private ModelSceneNode _axesSelected;
        private OverlayState _axisOverlayState;

        public ModelContentNodeViewModel(ModelSceneNode modelSceneNode, System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container, ContentNodeViewModel parent) : base(modelSceneNode, axisSceneAliases, boneSceneAliases, container, parent) {
            Name = modelSceneNode.Name;

            // Children are created before this node's gizmos, so every descendant has already
            // dequeued its aliases when this constructor continues.
            InitializeChildren(modelSceneNode.Children.Cast<TransformableObject>(), axisSceneAliases, boneSceneAliases, container);

            // Double-clicking the model in the scene selects this node and frames it, then marks
            // the event handled.
            modelSceneNode.MouseDoubleClick += new SceneNodeMouseButtonEventHandler((sender, e) => {
                container.SelectedContentNode = this;
                container.MainWindow.MainScene.LookAt(modelSceneNode);
                e.Handled = true;
            });

            // Two gizmo sets are built once and swapped by re-parenting: width 0.015 for the
            // normal look and 0.05 for the selected look.
            _axesNormal = CreateAxes();
            _axesSelected = CreateAxes(0.05);

            AxisOverlayState = OverlayState.Normal;
        }

        public OverlayState AxisOverlayState {
            get {
                return _axisOverlayState;
            }
            set {
                if(_axisOverlayState == value) { return; }

                // Both axis sets are detached when leaving a shown state, so only the set of the
                // new state stays attached.
                if(_axisOverlayState != OverlayState.Hidden) {
                    _axesNormal.Parent = null;
                    _axesSelected.Parent = null;
                }

                switch(value) {
                    // The alias cast means the axis queue must hold ModelSceneNode entries at the
                    // positions model nodes dequeue from. Hidden matches no case, so nothing is
                    // attached.
                    case OverlayState.Normal: _axesNormal.Parent = (ModelSceneNode)_axisSceneAlias; break;
                    case OverlayState.Selected: _axesSelected.Parent = (ModelSceneNode)_axisSceneAlias; break;
                }

                _axisOverlayState = value;
            }
        }

        /// <summary>
        /// Clears the Model of both aliases so they add no geometry of their own and only serve as
        /// parents for overlays.
        /// </summary>
        protected override void SetupSceneAliases(System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases) {
            base.SetupSceneAliases(axisSceneAliases, boneSceneAliases);

            ((ModelSceneNode)_axisSceneAlias).Model = null;
            ((ModelSceneNode)_boneSceneAlias).Model = null;
        }

        protected override void HandleSelectionChange() {
            base.HandleSelectionChange();

            if(IsSelected) {
                AxisOverlayState = OverlayState.Selected;
            }
            else {
                AxisOverlayState = OverlayState.Normal;
            }
        }
    }
    /// <summary>
    /// Model node with animations. One Timeline per animation name plays the node and both of its
    /// aliases together, so attached overlays follow the motion.
    /// </summary>
    public class AnimatedContentNodeViewModel : ModelContentNodeViewModel {
        private System.Collections.Generic.Dictionary<string, Timeline> _timelines;
        private string _lastPlayedAnimation;
        private string _currentAnimation;
        private int _animationIndex = -1;
        private bool _isPlaying;
        private double _frameRate = 60.0;

        public AnimatedContentNodeViewModel(AnimatedSceneNode animatedSceneNode, System.Collections.Generic.Queue<TransformableObject>  axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container, ContentNodeViewModel parent) : base(animatedSceneNode, axisSceneAliases, boneSceneAliases, container, parent) {
            _timelines = new System.Collections.Generic.Dictionary<string, Timeline>();
            // ListAnimations is copied into a list, and its order defines AnimationIndex.
            Animations = new System.Collections.Generic.List<string>(animatedSceneNode.ListAnimations());

            // SetupTimelines runs after the base constructor, so the aliases dequeued there are
            // available for the cast to AnimatedSceneNode.
            SetupTimelines();

            // Skipped when the list is empty, since Animations[0] would throw. Because
            // _animationIndex starts at -1, setting it to 0 gets past the equality check and sets
            // CurrentAnimation.
            if(HasAnimations) { AnimationIndex = 0; }

            if(animatedSceneNode.Armature != null) {
                // The armature is created after the model's own children, so its bones dequeue
                // aliases last. It is inserted at index 0 so it shows first in the tree.
                Children.Insert(0, ContentNodeViewModel.Create(animatedSceneNode.Armature, axisSceneAliases, boneSceneAliases, container, this));
            }

            // Switching animation and changing frame rate are enabled only while paused, so Pause
            // always targets the timeline that is actually running. The animation commands also
            // need at least two animations.
            PreviousAnimationCommand = new InterfaceCommand(() => { AnimationIndex--; }, () => { return Animations.Count > 1 && IsPaused; });
            NextAnimationCommand = new InterfaceCommand(() => { AnimationIndex++; }, () => { return Animations.Count > 1 && IsPaused; });
            // Frame rate changes in steps of 5 and is passed to the timeline when Play starts it.
            FrameRateUpCommand = new InterfaceCommand(() => { FrameRate += 5; }, () => { return IsPaused; });
            FrameRateDownCommand = new InterfaceCommand(() => { FrameRate -= 5; }, () => { return IsPaused; });
        }

        public System.Windows.Input.ICommand PreviousAnimationCommand {
            get;
            private set;
        }
        public System.Windows.Input.ICommand NextAnimationCommand {
            get;
            private set;
        }
        public System.Windows.Input.ICommand FrameRateUpCommand {
            get;
            private set;
        }
        public System.Windows.Input.ICommand FrameRateDownCommand {
            get;
            private set;
        }
        public System.Collections.Generic.List<string> Animations {
            get;
            private set;
        }
        public bool HasAnimations {
            get { return Animations.Any(); }
        }
        public int AnimationIndex {
            get {
                return _animationIndex;
            }
            set {
                if(_animationIndex == value) { return; }

                _animationIndex = value;

                // Stepping past either end wraps around. With 3 animations, -1 becomes 3 + (-1) =
                // 2, and 3 becomes 3 - 3 = 0.
                if(_animationIndex < 0) {
                    _animationIndex = Animations.Count + _animationIndex;
                }
                else if(_animationIndex >= Animations.Count) {
                    _animationIndex = Animations.Count - _animationIndex;
                }

                CurrentAnimation = Animations[_animationIndex];
            }
        }
        public string CurrentAnimation {
            get {
                return _currentAnimation;
            }
            set {
                if(_currentAnimation == value) { return; }

                _currentAnimation = value;

                NotifyPropertyChanged("CurrentAnimation");
            }
        }
        public double FrameRate {
            get {
                return _frameRate;
            }
            set {
                // Zero throws ArgumentException before the equality check, so it is rejected even
                // as a repeat value.
                if(value == 0) { throw new ArgumentException("Invalid frame rate"); }
                if(_frameRate == value) { return; }

                _frameRate = value;

                NotifyPropertyChanged("FrameRate");
            }
        }
        public bool IsPlaying {
            get {
                return _isPlaying;
            }
            set {
                if(_isPlaying == value) { return; }
                // Requests are ignored while Data is null, and the property keeps its old value.
                if(Data == null) { return; }

                _isPlaying = value;

                if(_isPlaying) {
                    Play();
                }
                else {
                    Pause();
                }

                NotifyPropertyChanged("IsPlaying");
                // IsPaused is derived from IsPlaying, so both are announced.
                NotifyPropertyChanged("IsPaused");
            }
        }
        public bool IsPaused {
            get {
                return !IsPlaying;
            }
        }

        /// <summary>
        /// Animation names are dictionary keys, so a duplicate name from ListAnimations makes Add
        /// throw ArgumentException. The alias casts require both queues to hold AnimatedSceneNode
        /// entries for animated nodes.
        /// </summary>
        private void SetupTimelines() {
            foreach(string animation in Animations) {
                Timeline timeline = new Timeline();

                timeline.Animations.Add(new TimelineAnimation((AnimatedSceneNode)Data, animation));
                timeline.Animations.Add(new TimelineAnimation((AnimatedSceneNode)_axisSceneAlias, animation));
                timeline.Animations.Add(new TimelineAnimation((AnimatedSceneNode)_boneSceneAlias, animation));

                _timelines.Add(animation, timeline);
            }
        }
        private void Play() {
            // start is true only when the current animation differs from the one last played.
            // Resuming the same animation after a pause passes false.
            bool start = CurrentAnimation != _lastPlayedAnimation;

            _timelines[CurrentAnimation].Play(true, start, FrameRate);
            _lastPlayedAnimation = CurrentAnimation;
        }
        private void Pause() {
            _timelines[CurrentAnimation].Pause();
        }
    }
    /// <summary>
    /// Tree node for an armature. It wraps no scene object, so Data is null and the members that
    /// would use Data are replaced.
    /// </summary>
    public class ArmatureContentNodeViewModel : ContentNodeViewModel {
        private bool _isActive;

        /// <summary>
        /// Null goes to the base as Data, which is why SelfAsString is overridden and LookAtCommand
        /// is replaced below to frame Armature.Skin instead.
        /// </summary>
        public ArmatureContentNodeViewModel(Armature armature, System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container, ContentNodeViewModel parent) : base(null, axisSceneAliases, boneSceneAliases, container, parent) {
            Armature = armature;
            Name = armature.Name;

            LookAtCommand = new InterfaceCommand(() => { container.MainWindow.MainScene.LookAt(Armature.Skin); });

            if(armature.RootBones != null) {
                // The root bones become children, and each bone then builds its rigid attachments
                // and child bones in turn.
                InitializeChildren(armature.RootBones, axisSceneAliases, boneSceneAliases, container);
            }
        }

        public Armature Armature {
            get;
            private set;
        }
        public bool IsActive {
            get {
                return _isActive;
            }
            set {
                if(_isActive == value) { return; }

                _isActive = value;

                // Keeps only bones whose Armature is this node, leaving out bones of any other
                // armature deeper in the subtree. Activating shows the normal axes and bone shape
                // on each of them; deactivating hides both.
                var bones = SelfAndDescendants().OfType<BoneContentNodeViewModel>().Where(b => b.Armature == this);

                if(_isActive) {
                    foreach(var bone in bones) {
                        bone.AxisOverlayState = OverlayState.Normal;
                        bone.BoneOverlayState = OverlayState.Normal;
                    }
                }
                else {
                    foreach(var bone in bones) {
                        bone.AxisOverlayState = OverlayState.Hidden;
                        bone.BoneOverlayState = OverlayState.Hidden;
                    }
                }
            }
        }
        public override string SelfAsString {
            get { return Armature.ToString(); }
        }

        /// <summary>
        /// Armatures dequeue nothing from either queue, which keeps the queue order in step with
        /// the nodes that do take aliases.
        /// </summary>
        protected override void SetupSceneAliases(System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases) {
            // Do nothing, no aliases for armatures.
        }
    }
    /// <summary>
    /// Tree node for a bone. Overlays are attached through BoneParent to the bone aliases: a thin
    /// or thick axis gizmo, plus one bone-shaped mesh that is recoloured for selection.
    /// </summary>
    public class BoneContentNodeViewModel : ContentNodeViewModel {
        private ModelSceneNode _axesNormal;
        private ModelSceneNode _axesSelected;
        private ModelSceneNode _boneVisual;
        private OverlayState _axisOverlayState;
        private OverlayState _boneOverlayState;

        public BoneContentNodeViewModel(Bone bone, System.Collections.Generic.Queue<TransformableObject> axisSceneAliases, System.Collections.Generic.Queue<TransformableObject> boneSceneAliases, ContentExplorerViewModel container, ContentNodeViewModel parent) : base(bone, axisSceneAliases, boneSceneAliases, container, parent) {
            double boneLength;

            Name = bone.Name;
            // Root bones sit directly under an armature node, and deeper bones inherit their
            // parent bone's armature. A parent of any other type makes the cast throw
            // InvalidCastException.
            Armature = (Parent is ArmatureContentNodeViewModel ? ((ArmatureContentNodeViewModel)Parent) : ((BoneContentNodeViewModel)Parent).Armature);

            // Armature is assigned before the children are created so child bones can read it from
            // this node. Rigid attachments come before child bones in Children.
            InitializeChildren(bone.RigidAttachments.Cast<TransformableObject>().Concat(bone.Children.Cast<TransformableObject>()), axisSceneAliases, boneSceneAliases, container);

            // The gizmos use scale 0.5, so each bar is half as long as on model nodes.
            _axesNormal = CreateAxes(0.015, 0.5);
            _axesSelected = CreateAxes(0.05, 0.5);

            // The bone's length is taken from the Z offset of its first child bone, so the shape
            // reaches toward that child. For example, a child at Z = -0.8 gives a shape 0.8 long.
            // A bone with no children gets length 1.
            boneLength = bone.Children.Any() ? bone.Children.First().Z : 1;
            _boneVisual = CreateBoneVisual(boneLength, System.Windows.Media.Colors.LightGray);
            _boneVisual.MouseDoubleClick += new SceneNodeMouseButtonEventHandler((sender, e) => {
                _container.SelectedContentNode = this;
                _container.MainWindow.MainScene.LookAt(Data);
                e.Handled = true;
            });
        }

        public ArmatureContentNodeViewModel Armature {
            get;
            private set;
        }
        public OverlayState AxisOverlayState {
            get {
                return _axisOverlayState;
            }
            set {
                if(_axisOverlayState == value) { return; }

                if(_axisOverlayState != OverlayState.Hidden) {
                    _axesNormal.BoneParent = null;
                    _axesSelected.BoneParent = null;
                }

                switch(value) {
                    case OverlayState.Normal: _axesNormal.BoneParent = (Bone)_axisSceneAlias; break;
                    case OverlayState.Selected: _axesSelected.BoneParent = (Bone)_axisSceneAlias; break;
                }

                _axisOverlayState = value;
            }
        }
        public OverlayState BoneOverlayState {
            get {
                return _boneOverlayState;
            }
            set {
                if(_boneOverlayState == value) { return; }

                // The brush is the one created in CreateBoneVisual, and it is recoloured in place
                // rather than replaced.
                System.Windows.Media.SolidColorBrush brush = (System.Windows.Media.SolidColorBrush)((System.Windows.Media.Media3D.DiffuseMaterial)_boneVisual.Model.Material).Brush;

                switch(value) {
                    // Hiding only detaches the visual and leaves its colour unchanged. Normal and
                    // Selected both attach to the same alias, so switching between them only
                    // changes the colour.
                    case OverlayState.Hidden:
                        _boneVisual.BoneParent = null;
                        break;
                    case OverlayState.Normal:
                        _boneVisual.BoneParent = (Bone)_boneSceneAlias;
                        brush.Color = System.Windows.Media.Colors.LightGray;
                        break;
                    case OverlayState.Selected:
                        _boneVisual.BoneParent = (Bone)_boneSceneAlias;
                        brush.Color = System.Windows.Media.Colors.Magenta;
                        break;
                }

                _boneOverlayState = value;
            }
        }

        protected override void HandleSelectionChange() {
            base.HandleSelectionChange();

            if(IsSelected) {
                // A selected bone shows the thick axes and the magenta shape whether or not its
                // armature is active.
                AxisOverlayState = OverlayState.Selected;
                BoneOverlayState = OverlayState.Selected;
            }
            else {
                // A bone of an unticked armature goes back to hidden.
                AxisOverlayState = Armature.IsActive ? OverlayState.Normal : OverlayState.Hidden;
                BoneOverlayState = Armature.IsActive ? OverlayState.Normal : OverlayState.Hidden;
            }
        }
    }
}
