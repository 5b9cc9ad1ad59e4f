// Stand-in for the Unity engine (not the engine itself): UnityEvent, the UI components the scripts
// use, and scene loading. See README.
using System;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction calls;
        public void AddListener(UnityAction call) => calls += call;
        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> calls;
        UnityAction voidCalls;
        public void AddListener(UnityAction<T0> call) => calls += call;

        /// <summary>The host's part: wires a method without arguments, as the editor can.</summary>
        public void AddVoidListener(UnityAction call) => voidCalls += call;

        public void Invoke(T0 arg0)
        {
            calls?.Invoke(arg0);
            voidCalls?.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>A click is the invoke of onClick.</summary>
    public class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Image : Behaviour
    {
        public float fillAmount = 1f;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: every object not kept is destroyed, then the
        /// named scene is built.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Host.activeScene };
    }
}
