// Stand-in for the game engine's animation (no engine runs here): linear curves on a transform's
// localRotation, played frame by frame, with the clip's events sent at its end.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    public class AnimationCurve
    {
        internal readonly Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public float Evaluate(float time)
        {
            if (time <= keys[0].time)
                return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                    return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
            return keys[keys.Length - 1].value;
        }
    }

    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        internal readonly Dictionary<string, AnimationCurve> curves = new Dictionary<string, AnimationCurve>();
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        internal float length => curves.Values.Select(c => c.keys.Max(k => k.time)).DefaultIfEmpty(0).Max();

        /// <summary>Drops the curves; the events stay.</summary>
        public void ClearCurves() => curves.Clear();

        /// <summary>Only the object's own localRotation.x, .y, .z and .w are played.</summary>
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) => curves[propertyName] = curve;

        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public class Animation : Component
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        AnimationClip playing;
        float time;

        public bool isPlaying => playing != null;

        public void AddClip(AnimationClip clip, string newName) => clips[newName] = clip;

        public void Play(string animation)
        {
            playing = clips[animation];
            time = 0;
        }

        /// <summary>One frame: samples the curves; at the end sets the last keys, stops and sends the events.</summary>
        internal void Tick()
        {
            if (playing == null)
                return;
            AnimationClip clip = playing;
            time = Math.Min(time + Time.deltaTime, clip.length);
            Quaternion q = transform.localRotation;
            float[] value = { q.x, q.y, q.z, q.w };
            foreach (KeyValuePair<string, AnimationCurve> curve in clip.curves)
                value["xyzw".IndexOf(curve.Key[curve.Key.Length - 1])] = curve.Value.Evaluate(time);
            transform.localRotation = Quaternion.Normalize(new Quaternion(value[0], value[1], value[2], value[3]));
            if (time < clip.length)
                return;
            playing = null;
            foreach (AnimationEvent evt in clip.events)
                gameObject.SendMessage(evt.functionName);
        }
    }
}
