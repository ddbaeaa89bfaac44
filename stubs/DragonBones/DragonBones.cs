// Stand-in for DragonBones' Unity runtime (DragonBones): armature components whose animations run on the frame's
// time and send "complete" when a play of N times ends. With no art data every animation lasts 1 s.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DragonBones
{
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public class EventObject
    {
        public const string START = "start", LOOP_COMPLETE = "loopComplete", COMPLETE = "complete";
        public string type, name;
        public Armature armature;
        public AnimationState animationState;
    }

    public class Armature
    {
        public bool flipX;
        public Animation animation;
    }

    public class AnimationState
    {
        public const float Length = 1;
        public string name;
        public float totalTime => Length;
        public float currentTime;
        public int playTimes, currentPlayTimes;
        public float timeScale = 1;
        public bool isPlaying { get; internal set; }
    }

    public class Animation
    {
        internal UnityArmatureComponent owner;
        public float timeScale = 1;
        public AnimationState lastAnimationState { get; private set; }
        public string lastAnimationName => lastAnimationState?.name;
        public bool isPlaying => lastAnimationState != null && lastAnimationState.isPlaying;

        /// <summary>Plays N times (0 or -1: for ever); null resumes the last animation.</summary>
        public AnimationState Play(string name = null, int playTimes = -1)
        {
            if (name == null)
            {
                if (lastAnimationState != null) lastAnimationState.isPlaying = true;
                return lastAnimationState;
            }
            // In this stub a negative count loops for ever, while DragonBones takes the play count
            // from the animation data for -1.
            lastAnimationState = new AnimationState { name = name, playTimes = Math.Max(0, playTimes), isPlaying = true };
            owner.Dispatch(EventObject.START, lastAnimationState);
            return lastAnimationState;
        }
        public AnimationState GotoAndPlayByTime(string name, float time = 0, int playTimes = -1)
        {
            var s = Play(name, playTimes);
            s.currentTime = time % AnimationState.Length;
            return s;
        }
        public AnimationState GotoAndStopByTime(string name, float time = 0)
        {
            var s = Play(name, 1);
            s.currentTime = Math.Min(time, AnimationState.Length);
            s.isPlaying = false;
            return s;
        }
        public AnimationState GotoAndPlayByProgress(string name, float progress = 0, int playTimes = -1)
            => GotoAndPlayByTime(name, progress * AnimationState.Length, playTimes);
        public AnimationState GotoAndStopByProgress(string name, float progress = 0)
            => GotoAndStopByTime(name, progress * AnimationState.Length);
        public void Stop(string name = null)
        {
            if (lastAnimationState != null && (name == null || name == lastAnimationState.name)) lastAnimationState.isPlaying = false;
        }

        internal void Advance(float dt)
        {
            var s = lastAnimationState;
            if (s == null || !s.isPlaying) return;
            s.currentTime += dt * timeScale * s.timeScale;
            while (s.isPlaying && s.currentTime >= AnimationState.Length)
            {
                s.currentPlayTimes++;
                if (s.playTimes > 0 && s.currentPlayTimes >= s.playTimes)
                {
                    s.currentTime = AnimationState.Length;
                    s.isPlaying = false;
                    owner.Dispatch(EventObject.COMPLETE, s);
                }
                else
                {
                    s.currentTime -= AnimationState.Length;
                    owner.Dispatch(EventObject.LOOP_COMPLETE, s);
                }
                if (lastAnimationState != s) break;
            }
        }
    }

    public class UnityArmatureComponent : MonoBehaviour
    {
        /// <summary>
        /// This stub only stores the value, while in DragonBones setting it re-sorts the armature's
        /// renderers.
        /// </summary>
        public int sortingOrder;
        public string animationName;
        [NonSerialized] Animation _animation;
        [NonSerialized] Armature _armature;
        [NonSerialized] Dictionary<string, List<ListenerDelegate<EventObject>>> listeners;

        public Animation animation => Init()._animation;
        public Armature armature => Init()._armature;

        UnityArmatureComponent Init()
        {
            if (_animation != null) return this;
            _animation = new Animation { owner = this };
            _armature = new Armature { animation = _animation };
            listeners = new Dictionary<string, List<ListenerDelegate<EventObject>>>();
            return this;
        }
        internal override void OnAttached() { _animation = null; Init(); }

        public void AddDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            Init();
            if (!listeners.TryGetValue(type, out var list)) listeners[type] = list = new List<ListenerDelegate<EventObject>>();
            list.Add(listener);
        }
        public void RemoveDBEventListener(string type, ListenerDelegate<EventObject> listener)
        {
            Init();
            if (listeners.TryGetValue(type, out var list)) list.Remove(listener);
        }
        public void AddEventListener(string type, ListenerDelegate<EventObject> listener) => AddDBEventListener(type, listener);
        public void RemoveEventListener(string type, ListenerDelegate<EventObject> listener) => RemoveDBEventListener(type, listener);

        internal void Dispatch(string type, AnimationState state)
        {
            if (!listeners.TryGetValue(type, out var list)) return;
            var eo = new EventObject { type = type, armature = _armature, animationState = state, name = state.name };
            foreach (var l in list.ToList())
                try { l(type, eo); } catch (Exception e) { UnityPlayer.LogException(e); }
        }

        void Start()
        {
            if (!string.IsNullOrEmpty(animationName) && animation.lastAnimationState == null) animation.Play(animationName);
        }

        void Update() => animation.Advance(Time.deltaTime);
    }
}
