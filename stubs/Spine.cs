// Stand-in for the Spine runtime (renderer, not rebuilt): the members the game calls, no art.
// A skeleton has every bone and slot asked for, every attachment name counts as present;
// what each slot shows and which animation plays on each track are recorded for a host to read;
// with no animation data, every animation's Duration is 0.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class Attachment { public string Name; public Attachment(string name) { Name = name; } }

    public class Bone
    {
        public string Name; public float rotation;
        /// <summary>
        /// The rotation comes back unchanged, whereas Spine converts a world rotation to one local
        /// to the bone's parent.
        /// </summary>
        public float WorldToLocalRotation(float worldRotation) { return worldRotation; }
    }

    public class Slot
    {
        public string Name; public Attachment Attachment; public Color Color = Color.white;
        public void SetColor(Color color) { Color = color; }
    }

    public class Skeleton
    {
        readonly Dictionary<string, Bone> bones = new Dictionary<string, Bone>();
        readonly Dictionary<string, Slot> slots = new Dictionary<string, Slot>();

        public Bone FindBone(string name)
        {
            if (!bones.TryGetValue(name, out var b)) bones[name] = b = new Bone { Name = name };
            return b;
        }

        public Slot FindSlot(string name)
        {
            if (!slots.TryGetValue(name, out var s)) slots[name] = s = new Slot { Name = name };
            return s;
        }

        public Attachment GetAttachment(string slotName, string attachmentName)
        {
            return attachmentName == null ? null : new Attachment(attachmentName);
        }

        public void SetAttachment(string slotName, string attachmentName)
        {
            FindSlot(slotName).Attachment = GetAttachment(slotName, attachmentName);
        }

        /// <summary>
        /// This does nothing, whereas Spine recomputes every bone's world transform from the local
        /// values.
        /// </summary>
        public void UpdateWorldTransform() { }
    }

    public class Animation { public string Name; public float Duration; }

    public class TrackEntry { public Animation Animation; public bool Loop; }

    public class AnimationState
    {
        readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

        /// <summary>
        /// Any animation name is accepted and the entry replaces the track at once, whereas Spine
        /// throws for a name missing from the skeleton data and mixes from the track's previous
        /// entry.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            return tracks[trackIndex] = new TrackEntry { Animation = new Animation { Name = animationName }, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) { return tracks.TryGetValue(trackIndex, out var t) ? t : null; }
    }
}

namespace Spine.Unity
{
    public delegate void UpdateBonesDelegate(ISkeletonAnimation animated);

    public interface ISkeletonAnimation { event UpdateBonesDelegate UpdateLocal; }

    public class SkeletonAnimation : MonoBehaviour, ISkeletonAnimation
    {
        public Skeleton skeleton = new Skeleton();
        public AnimationState state = new AnimationState();
        public event UpdateBonesDelegate UpdateLocal;

        /// <summary>
        /// Only UpdateLocal is raised, and the animation state never advances or applies to the
        /// skeleton, unlike Spine's Update, which also raises UpdateWorld and UpdateComplete.
        /// </summary>
        void Update() { UpdateLocal?.Invoke(this); }
    }

    public class SpineAnimation : System.Attribute { }
    public class SpineBone : System.Attribute { }
    public class SpineSlot : System.Attribute { }
    public class SpineAttachment : System.Attribute { public SpineAttachment(bool currentSkinOnly = true) { } }
}

namespace Spine.Unity.Modules
{
    public class SkeletonRagdoll2D : MonoBehaviour
    {
        public bool IsActive { get; private set; }
        public Rigidbody2D RootRigidbody { get; private set; }

        /// <summary>
        /// One plain Rigidbody2D stands for the whole ragdoll, whereas Spine builds a body and
        /// joint for each bone.
        /// </summary>
        public void Apply()
        {
            IsActive = true;
            if (RootRigidbody != null) return;
            var root = new GameObject("RagdollRoot");
            root.transform.SetParent(transform);
            root.transform.position = transform.position;
            RootRigidbody = root.AddComponent<Rigidbody2D>();
        }

        public void Remove()
        {
            IsActive = false;
            if (RootRigidbody != null) Destroy(RootRigidbody.gameObject);
            RootRigidbody = null;
        }

        public void SetSkeletonPosition(Vector3 worldPosition) { transform.position = worldPosition; }

        /// <summary>
        /// This only waits for the duration, whereas Spine moves the ragdoll's mix toward the
        /// target over that time.
        /// </summary>
        public Coroutine SmoothMix(float target, float duration) { return StartCoroutine(Wait(duration)); }

        IEnumerator Wait(float duration) { yield return new WaitForSeconds(duration); }
    }
}

namespace Spine.Unity.Modules.AttachmentTools { }
namespace Spine.Unity.Examples { }
