// Stand-in for SmoothMoves (a Unity asset-store bone animation kit): a BoneAnimation plays named clips over the
// engine stand-in's frame loop and raises each clip's user triggers at their times. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SmoothMoves
{
    public class UserTriggerEvent
    {
        public string tag;
        public string animationName;
    }

    public class ColliderTriggerEvent
    {
        public string tag;
    }

    public delegate void UserTriggerDelegate(UserTriggerEvent triggerEvent);

    public delegate void ColliderTriggerDelegate(ColliderTriggerEvent triggerEvent);

    public class AnimationClipSM_Lite
    {
        public float length = 1f;
        public float speed = 1f;
        // Trigger tags at their times in the clip, in seconds.
        public readonly List<(float time, string tag)> userTriggers = new List<(float, string)>();

        internal AnimationClipSM_Lite Copy()
        {
            var copy = new AnimationClipSM_Lite { length = length, speed = speed };
            copy.userTriggers.AddRange(userTriggers);
            return copy;
        }
    }

    public class BoneAnimation : MonoBehaviour
    {
        // The clips a prefab holds, by name; the first is the default clip. A copy of a prefab gets its own clips.
        public Dictionary<string, AnimationClipSM_Lite> clips = new Dictionary<string, AnimationClipSM_Lite>();
        UserTriggerDelegate userTriggers;
        ColliderTriggerDelegate colliderTriggers;
        string playing;
        float time;

        public AnimationClipSM_Lite this[string clipName]
        {
            get
            {
                if (!clips.TryGetValue(clipName, out var clip))
                    clips[clipName] = clip = new AnimationClipSM_Lite();
                return clip;
            }
        }

        public string CurrentClip => playing;

        void Awake() => clips = clips.ToDictionary(pair => pair.Key, pair => pair.Value.Copy());

        public bool Play() => Play(clips.Keys.FirstOrDefault() ?? "");

        public bool Play(string animationName)
        {
            playing = animationName;
            time = 0;
            return true;
        }

        public void CrossFade(string animationName) => Play(animationName);

        public void RegisterUserTriggerDelegate(UserTriggerDelegate triggerDelegate) => userTriggers += triggerDelegate;

        public void RegisterColliderTriggerDelegate(ColliderTriggerDelegate triggerDelegate) => colliderTriggers += triggerDelegate;

        void Update()
        {
            if (playing == null)
                return;
            var clip = this[playing];
            var before = time;
            time += Time.deltaTime * clip.speed;
            var name = playing;
            foreach (var trigger in clip.userTriggers.Where(t => t.time >= before && t.time < time).ToList())
                userTriggers?.Invoke(new UserTriggerEvent { tag = trigger.tag, animationName = name });
            if (playing == name && time >= clip.length)
                playing = null;
        }
    }
}
