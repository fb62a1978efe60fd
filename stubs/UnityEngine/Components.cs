// Stand-in for the Unity engine (UnityEngine): built-in components. Rendering, audio, animation and
// particles make no output; each keeps what it was last told where the game reads it back.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public static Camera main { get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); } }
        public float fieldOfView = 60f;
        public float orthographicSize = 5f;
        public bool orthographic;
        public float nearClipPlane = 0.3f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public int pixelHeight { get { return Screen.height; } }
    }

    public class AudioClip : Object { }

    public sealed class AudioSource : Behaviour
    {
        public float volume = 1f;
        public AudioClip clip;
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class RuntimeAnimatorController : Object { }
    public class AnimationClip : Object { }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public void SetBool(string name, bool value) { }
        public void SetTrigger(string name) { }
        public void ResetTrigger(string name) { }
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f) { }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] materials = { new Material() };
        /// <summary>
        /// Unity's material property makes this renderer its own copy of the material on first
        /// access, but this one returns the array's first Material itself. Renderers that share
        /// that array element, as Instantiate copies do here, therefore change color together.
        /// </summary>
        public Material material { get { return materials[0]; } }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class CanvasRenderer : Component { }

    public sealed class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem owner;
            public float duration { get { return owner.duration; } }
        }

        public float duration = 1f;
        public bool isPlaying { get; private set; }
        public MainModule main { get { return new MainModule { owner = this }; } }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public sealed class GUIStyle { }
}
