/*
 * Turns an XML model file into a tree of scene nodes. Load checks the root element and its
 * version, then ReadModel walks each Model element recursively: ReadObject gives the node its
 * name, pose and rest pose, an embedded XAML GeometryModel3D becomes its model, and nested Model
 * elements become its children. ReadBone reads the armature depth-first and fills a name-to-bone
 * dictionary, which ReadAnimation then uses to resolve the bone each key names, so bones must be
 * read before animations. Numbers are parsed with the invariant culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Markup;
using System.Windows.Media.Media3D;
using System.Xml.Linq;

namespace Ascend
{
    /// <summary>
    /// Reads model files: a Model root of Version 1 with its mesh, child models, armature and
    /// animations.
    /// </summary>
    public static class ModelLoader
    {
        #region Private Variables

        /// <summary>
        /// The mesh element is looked up in the WPF XAML namespace, so a GeometryModel3D written
        /// without it is not found and the node gets no model.
        /// </summary>
        private static readonly XNamespace Presentation = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";

        #endregion

        #region Public Interface

        /// <summary>
        /// A root that is not a Model, or a file that can't be read, is a ModelLoadException, and a
        /// Version other than 1 a LoaderCompatibilityException. Any other failure while reading is
        /// wrapped in a ModelLoadException with the cause as its inner exception.
        /// </summary>
        public static ModelSceneNode Load(string path)
        {
            XElement root;

            try
            {
                // Missing files and malformed XML both throw here, and the cause is kept as the
                // inner exception.
                root = XElement.Load(path);
            }
            catch (Exception e)
            {
                throw new ModelLoadException("The model file " + path + " can't be read: " + e.Message, e);
            }

            // The string converts to a name with no namespace, so a Model root in any XML
            // namespace fails this test.
            if (root.Name != "Model")
            {
                throw new ModelLoadException("The model file " + path + " does not start with a Model.");
            }

            // A missing Version attribute casts to null, which differs from "1", so it is reported
            // as an incompatible version with an empty version in the message.
            if ((string)root.Attribute("Version") != "1")
            {
                throw new LoaderCompatibilityException("The model file " + path + " is of version " + (string)root.Attribute("Version") + "; only version 1 can be read.");
            }

            try
            {
                // Bad numbers, duplicate names, unknown bone references and invalid XAML all
                // surface here as ModelLoadException.
                return ReadModel(root);
            }
            catch (Exception e)
            {
                throw new ModelLoadException("The model file " + path + " is not valid: " + e.Message, e);
            }
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// A model with an armature or an animation is read as an AnimatedSceneNode.
        /// </summary>
        private static ModelSceneNode ReadModel(XElement element)
        {
            XElement armature = element.Element("Armature");
            // The armature and animation branches below test the same two conditions as this line,
            // so they only run when animated is set.
            AnimatedSceneNode animated = armature != null || element.Element("Animation") != null ? new AnimatedSceneNode() : null;
            ModelSceneNode node = animated ?? new ModelSceneNode();
            // Each model has its own dictionary, so keys can name only bones of this model's own
            // armature; models attached to bones get separate ones.
            var bones = new Dictionary<string, Bone>();

            ReadObject(node, element);

            XElement geometry = element.Element(Presentation + "GeometryModel3D");
            if (geometry != null)
            {
                node.Model = (GeometryModel3D)XamlReader.Parse(geometry.ToString());
            }

            foreach (XElement child in element.Elements("Model"))
            {
                node.Children.Add(ReadModel(child));
            }

            if (armature != null)
            {
                // The Armature constructor subscribes the node to RootBones changes, so each root
                // bone's visual hangs under this node's visual as it is added.
                animated.Armature = new Armature(animated) { Name = (string)armature.Attribute("Name") };
                foreach (XElement bone in armature.Elements("Bone"))
                {
                    animated.Armature.RootBones.Add(ReadBone(bone, bones));
                }
            }

            foreach (XElement animation in element.Elements("Animation"))
            {
                // Dictionary.Add throws on a repeated animation name, and on a missing Name
                // because the key would be null.
                animated.Animations.Add((string)animation.Attribute("Name"), ReadAnimation(animation, animated, bones));
            }

            return node;
        }

        /// <summary>
        /// Adds the bone and its descendants to bones by name, for the animation keys.
        /// </summary>
        private static Bone ReadBone(XElement element, Dictionary<string, Bone> bones)
        {
            var bone = new Bone();

            ReadObject(bone, element);
            // Add throws on a repeated bone name, and on a missing Name because the key would be
            // null.
            bones.Add(bone.Name, bone);

            foreach (XElement influence in element.Elements("Influence"))
            {
                // Null separators split on whitespace, and empty entries are dropped, so "0 1  5"
                // gives 0, 1 and 5.
                List<int> vertices = ((string)influence.Attribute("Vertices")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Select(vertex => int.Parse(vertex, CultureInfo.InvariantCulture)).ToList();
                bone.VertexInfluences.Add(new VertexInfluence(double.Parse((string)influence.Attribute("Weight"), CultureInfo.InvariantCulture), vertices));
            }

            foreach (XElement attachment in element.Elements("Model"))
            {
                bone.RigidAttachments.Add(ReadModel(attachment));
            }

            foreach (XElement child in element.Elements("Bone"))
            {
                bone.Children.Add(ReadBone(child, bones));
            }

            return bone;
        }

        /// <summary>
        /// A key names the bone it moves; without one it moves the model itself.
        /// </summary>
        private static Animation ReadAnimation(XElement element, AnimatedSceneNode node, Dictionary<string, Bone> bones)
        {
            var animation = new Animation();

            foreach (XElement key in element.Elements("Key"))
            {
                string bone = (string)key.Attribute("Bone");
                // A name that no bone of this armature has throws KeyNotFoundException.
                TransformableObject target = bone == null ? node : (TransformableObject)bones[bone];
                animation.AddKey(target, new Keyframe(double.Parse((string)key.Attribute("Frame"), CultureInfo.InvariantCulture), ReadPose(key), ReadMask(key)));
            }

            return animation;
        }

        /// <summary>
        /// The pose an object is loaded with is also its rest pose.
        /// </summary>
        private static void ReadObject(TransformableObject target, XElement element)
        {
            target.Name = (string)element.Attribute("Name");
            target.Pose = ReadPose(element);
            // The clone keeps the rest pose apart, since the X, Y, Z and Scale setters change the
            // current pose object in place.
            target.RestPose = target.Pose.Clone();
        }

        /// <summary>
        /// Keys are read with this too; the defaults fill parts a key does not name, but ReadMask
        /// marks those parts unset, so PoseAt ignores them.
        /// </summary>
        private static ObjectPose ReadPose(XElement element)
        {
            return new ObjectPose
            {
                X = ReadNumber(element, "X", 0),
                Y = ReadNumber(element, "Y", 0),
                Z = ReadNumber(element, "Z", 0),
                AngleX = ReadNumber(element, "AngleX", 0),
                AngleY = ReadNumber(element, "AngleY", 0),
                AngleZ = ReadNumber(element, "AngleZ", 0),
                ScaleX = ReadNumber(element, "ScaleX", 1),
                ScaleY = ReadNumber(element, "ScaleY", 1),
                ScaleZ = ReadNumber(element, "ScaleZ", 1)
            };
        }

        /// <summary>
        /// A key sets just the pose parts that it names.
        /// </summary>
        private static AnimationPoseMask ReadMask(XElement element)
        {
            return new AnimationPoseMask
            {
                X = element.Attribute("X") != null,
                Y = element.Attribute("Y") != null,
                Z = element.Attribute("Z") != null,
                AngleX = element.Attribute("AngleX") != null,
                AngleY = element.Attribute("AngleY") != null,
                AngleZ = element.Attribute("AngleZ") != null,
                ScaleX = element.Attribute("ScaleX") != null,
                ScaleY = element.Attribute("ScaleY") != null,
                ScaleZ = element.Attribute("ScaleZ") != null
            };
        }

        private static double ReadNumber(XElement element, string name, double absent)
        {
            XAttribute attribute = element.Attribute(name);
            // An empty or non-numeric value throws FormatException rather than taking the default.
            return attribute == null ? absent : double.Parse(attribute.Value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
