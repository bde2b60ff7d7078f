// A plain stand-in for the Unity engine: animators, sounds, sprites and UI, with only the members
// that src/ and play/ call. No art is drawn and no sound is heard: a sound prints its clip's name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    // Its clips stand in for the controller; the first is the state it starts in.
    public class Animator : Behaviour
    {
        public List<AnimationClip> clips = new List<AnimationClip>();
        public Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public HashSet<string> triggers = new HashSet<string>();
        string current;
        int elapsed;

        public string state => current ?? clips.FirstOrDefault()?.name;

        public void Play(string stateName)
        {
            if (stateName != state)
                elapsed = 0;
            current = stateName;
        }

        public void SetBool(string name, bool value) => bools[name] = value;
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            clips.Where(c => c.name == state).Select(c => new AnimatorClipInfo { clip = c }).ToArray();

        // One frame of the current clip; an event whose time it reaches is sent to this object.
        internal void Advance()
        {
            elapsed++;
            foreach (var e in GetCurrentAnimatorClipInfo(0).SelectMany(i => i.clip.events))
                if (Engine.Frames(e.time) == elapsed)
                    gameObject.SendMessage(e.functionName);
        }

        internal override Object Copy()
        {
            var copy = (Animator)base.Copy();
            copy.bools = new Dictionary<string, bool>(bools);
            copy.triggers = new HashSet<string>(triggers);
            return copy;
        }
    }

    // A blank placeholder: a name and a length.
    public class AudioClip : Object
    {
        public float length;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        int until;

        public bool isPlaying => Time.frameCount < until;

        public void Play()
        {
            until = Time.frameCount + Engine.Frames(clip.length);
            Console.WriteLine("Sound: " + clip.name);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public bool flipY;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text;
    }
}
