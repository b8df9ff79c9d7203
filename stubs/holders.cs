// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Events, Social):
// components and assets that only hold data and draw nothing; sound prints the clip it plays.
// Not Unity's code.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
    public class Sprite : Object {
    }

    public class Material : Object {
    }

    public class RuntimeAnimatorController : Object {
    }

    public class AudioClip : Object {
    }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Material material;
        public int sortingOrder;
        public Color color = Color.white;
    }

    public class SpriteMask : Component {
        public Vector2 size;
    }

    public class Animator : Component {
        public RuntimeAnimatorController runtimeAnimatorController;
        Dictionary<string, int> values = new Dictionary<string, int>();
        public void SetBool(string name, bool value) => values[name] = value ? 1 : 0;
        public void SetInteger(string name, int value) => values[name] = value;
        public bool GetBool(string name) => values.GetValueOrDefault(name) != 0;
    }

    public class AudioSource : Component {
        public AudioClip clip;
        bool isPlaying, paused;

        /// <summary>
        /// Unity's Play does nothing when no clip is set, but here a null clip throws when its name
        /// is logged.
        /// </summary>
        public void Play() {
            isPlaying = true;
            Debug.Log("sound " + clip.name);
        }

        public void PlayOneShot(AudioClip oneShot) => Debug.Log("sound " + oneShot.name);

        public void Stop() => isPlaying = paused = false;

        public void Pause() {
            if (!isPlaying) return;
            isPlaying = false;
            paused = true;
            Debug.Log("sound paused " + clip.name);
        }

        public void UnPause() {
            if (!paused) return;
            isPlaying = true;
            paused = false;
            Debug.Log("sound goes on " + clip.name);
        }
    }

    public static class Social {
        /// <summary>
        /// Active starts null here, so each call below throws until a platform is assigned, whereas
        /// Unity provides a default platform.
        /// </summary>
        public static ISocialPlatform Active { get; set; }
        public static ILocalUser localUser => Active.localUser;
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }
}

namespace UnityEngine.SocialPlatforms {
    public interface ILocalUser {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface ISocialPlatform {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ReportScore(long score, string board, Action<bool> callback);
        void ShowAchievementsUI();
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction();
    public delegate void UnityAction<T>(T arg);

    public class UnityEvent {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() {
            foreach (UnityAction l in listeners.ToArray()) l();
        }
    }

    public class UnityEvent<T> {
        List<UnityAction<T>> listeners = new List<UnityAction<T>>();
        public void AddListener(UnityAction<T> call) => listeners.Add(call);
        public void Invoke(T arg) {
            foreach (UnityAction<T> l in listeners.ToArray()) l(arg);
        }
    }
}

namespace UnityEngine.UI {
    using UnityEngine.Events;

    public class Text : Component {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Component {
        public Sprite sprite;
    }

    public class CanvasScaler : Component {
        public float scaleFactor = 1;
    }

    public class Button : Component {
        public UnityEvent onClick = new UnityEvent();
    }

    // A bar whose value, when it changes, calls onValueChanged as Unity's do.
    public class Scrollbar : Component {
        float current;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        /// <summary>
        /// Unlike Unity's Scrollbar, this setter takes any float and does not clamp it to 0..1.
        /// </summary>
        public float value {
            get => current;
            set {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    /// <summary>
    /// Unity's Slider is its own class with minValue, maxValue and wholeNumbers, but this one adds
    /// no range and no clamping.
    /// </summary>
    public class Slider : Scrollbar {
    }
}
