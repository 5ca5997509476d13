// Stand-in for the Unity engine's rendering, sound, animation, UI, scene and VR parts: nothing is
// drawn or heard; each keeps what the game sets on it, with only the members that are called.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Shader : Object
    {
        /// <summary>
        /// A shader name that is not known gives a new Shader in this stub, unlike Unity, which
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly HashSet<string> keywords = new HashSet<string>();

        public Material(Shader shader) { this.shader = shader; }

        public void SetTexture(string name, Texture value) => values[name] = value;
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => (Color)values[name];
        public void SetFloat(string name, float value) => values[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => values[name + "_ST"] = value;
        public Vector2 GetTextureOffset(string name) => (Vector2)values[name + "_ST"];
        public void EnableKeyword(string keyword) => keywords.Add(keyword);
    }

    public class MeshRenderer : Component
    {
        Material own;
        public Material material
        {
            get => own ??= new Material(Shader.Find("Standard"));
            set => own = value;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    // Plays for the clip's length after Play.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1f;
        float playingUntil = -1f;
        public bool isPlaying => Time.time < playingUntil;
        public void Play() => playingUntil = Time.time + (clip ? clip.length : 0);
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Component
    {
        readonly Dictionary<AvatarIKGoal, float> positionWeights = new Dictionary<AvatarIKGoal, float>(), rotationWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, Vector3> positions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> rotations = new Dictionary<AvatarIKGoal, Quaternion>();
        public float lookAtWeight;
        public Vector3 lookAtPosition;

        public void SetLookAtWeight(float weight) => lookAtWeight = weight;
        public void SetLookAtPosition(Vector3 lookAtPosition) => this.lookAtPosition = lookAtPosition;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => positionWeights[goal] = value;
        public float GetIKPositionWeight(AvatarIKGoal goal) => positionWeights.GetValueOrDefault(goal);
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => positions[goal] = goalPosition;
        public Vector3 GetIKPosition(AvatarIKGoal goal) => positions.GetValueOrDefault(goal);
        public void SetIKRotationWeight(AvatarIKGoal goal, float value) => rotationWeights[goal] = value;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion goalRotation) => rotations[goal] = goalRotation;
    }

    // A plain perspective projection along +z from the camera's position: 60 degrees of field of
    // view on a fixed screen.
    public class Camera : Component
    {
        public const int pixelWidth = 1920, pixelHeight = 1080;

        public static Camera main => Engine.Live<Camera>().FirstOrDefault(c => c.tag == "MainCamera");

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            float focal = pixelHeight / 2f / (float)Math.Tan(Math.PI / 6);
            return new Vector3(pixelWidth / 2f + d.x / d.z * focal, pixelHeight / 2f + d.y / d.z * focal, d.z);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    // The scene is loaded at the end of the frame, by the builder that the example registered.
    public static class SceneManager
    {
        internal static int? next;
        public static void LoadScene(int sceneBuildIndex) => next = sceneBuildIndex;
    }
}

namespace UnityEngine.VR
{
    // The VR headset is not here: recentring it does nothing.
    public static class InputTracking
    {
        public static void Recenter() { }
    }
}
