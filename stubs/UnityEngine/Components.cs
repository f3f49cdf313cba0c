// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// Animator, Canvas, CanvasGroup, renderers, Camera, AudioSource and the assets (Sprite, AudioClip, TextAsset).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        readonly string state;
        internal AnimatorStateInfo(string state) { this.state = state ?? ""; }
        public bool IsName(string name) => name == state || (name != null && name.EndsWith("." + state) && state != "");
        /// <summary>
        /// Every state lasts 1 here, whereas Unity gives the playing clip's length in seconds.
        /// </summary>
        public float length => 1f;
    }

    public class Animator : Behaviour
    {
        internal List<string> triggers = new List<string>();
        string state = "";

        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) => triggers.Remove(name);
        public void Play(string stateName) => state = stateName;
        public void Play(string stateName, int layer) => state = stateName;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state);
        /// <summary>
        /// This is always false, unlike Unity, where it is true while a transition between states
        /// runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool blocksRaycasts { get; set; } = true;
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Bounds bounds { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public static Camera main => EngineHost.Scene
            .Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.comps.OfType<Camera>().FirstOrDefault(c => c.enabled)).FirstOrDefault(c => c != null);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float pitch { get; set; } = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false once a clip that does
        /// not loop has ended.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
        public Sprite(string name = "") { this.name = name; }
    }

    public class AudioClip : Object
    {
        internal AudioClip(string name) { this.name = name; }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text = "", string name = "") { this.text = text ?? ""; this.name = name; }
        public string text { get; }
        public override string ToString() => text;
    }
}
