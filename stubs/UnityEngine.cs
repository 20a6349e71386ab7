// Stand-in for the Unity engine (UnityEngine): a plain host, not a rebuilt Unity, with only the
// members that the game's scripts, the example and the tests call. The host sets the Screen and
// drives the frame loop with Engine.RunFrame().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
  public class Object
  {
    internal bool destroyed;

    public static void Destroy(Object obj)
    {
      obj.destroyed = true;
      if (obj is GameObject go) {
        go.components.ForEach(c => c.destroyed = true);
      }
    }

    // There is only one scene here, so every object outlives the scene loads.
    public static void DontDestroyOnLoad(Object target) { }

    // As in the engine, a destroyed object compares equal to null.
    public static bool operator ==(Object x, Object y)
    {
      bool xNull = x is null || x.destroyed, yNull = y is null || y.destroyed;
      return xNull || yNull ? xNull && yNull : ReferenceEquals(x, y);
    }

    public static bool operator !=(Object x, Object y) { return !(x == y); }
  }
#pragma warning restore CS0660, CS0661

  public class GameObject : Object
  {
    internal readonly List<Component> components = new List<Component>();

    public GameObject(string name) { }

    /// <summary>Adds the component and calls its Awake at once, as the engine does.</summary>
    public T AddComponent<T>() where T : Component
    {
      var component = Activator.CreateInstance<T>();
      component.gameObject = this;
      components.Add(component);
      if (component is MonoBehaviour behaviour) {
        Engine.Behaviours.Add(behaviour);
        Engine.Call(behaviour, "Awake");
      }
      return component;
    }
  }

  public class Component : Object
  {
    public GameObject gameObject { get; internal set; }

    public T GetComponent<T>()
    {
      return gameObject.components.Where(c => c != null).OfType<T>().FirstOrDefault();
    }
  }

  public class Coroutine
  {
    internal readonly IEnumerator Routine;
    internal Coroutine(IEnumerator routine) { Routine = routine; }
  }

  public class MonoBehaviour : Component
  {
    internal bool started;
    internal event Action Updated;
    private readonly List<Coroutine> _Coroutines = new List<Coroutine>();

    /// <summary>Runs the routine up to its first yield now, then one step a frame.</summary>
    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var coroutine = new Coroutine(routine);
      if (routine.MoveNext()) {
        _Coroutines.Add(coroutine);
      }
      return coroutine;
    }

    public void StopCoroutine(Coroutine routine) { _Coroutines.Remove(routine); }

    internal void Tick()
    {
      Engine.Call(this, "Update");
      Updated?.Invoke();
    }

    internal void StepCoroutines()
    {
      foreach (var coroutine in _Coroutines.ToList()) {
        if (_Coroutines.Contains(coroutine) && !coroutine.Routine.MoveNext()) {
          _Coroutines.Remove(coroutine);
        }
      }
    }
  }

  /// <summary>The engine's frame loop, driven by the host.</summary>
  public static class Engine
  {
    internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
    private static List<Action> _Later = new List<Action>();

    /// <summary>Queues work of the ad stand-ins for the next frame.</summary>
    internal static void Later(Action action) { _Later.Add(action); }

    /// <summary>
    /// One frame: Start once on each new component, then Update, then one step of each running
    /// coroutine, then OnGUI, then what was queued before this frame. A destroyed component gets
    /// no more calls.
    /// </summary>
    public static void RunFrame()
    {
      var queued = _Later;
      _Later = new List<Action>();
      Each(b => { if (!b.started) { b.started = true; Call(b, "Start"); } });
      Each(b => b.Tick());
      Each(b => b.StepCoroutines());
      GUI.Drawn.Clear();
      Each(b => Call(b, "OnGUI"));
      queued.ForEach(action => action());
    }

    private static void Each(Action<MonoBehaviour> action)
    {
      foreach (var behaviour in Behaviours.ToList()) {
        if (behaviour != null) {
          action(behaviour);
        }
      }
    }

    /// <summary>Calls the engine message of that name, private ones of base classes too.</summary>
    internal static void Call(MonoBehaviour behaviour, string name)
    {
      const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
      for (var type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType) {
        var method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
        if (method != null) {
          method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
          return;
        }
      }
    }
  }

  public static class Screen
  {
    public static int width { get; set; }
    public static int height { get; set; }
    public static float dpi { get; set; }
    public static Rect safeArea { get; set; }
  }

  public struct Rect
  {
    public float x, y, width, height;

    public Rect(float x, float y, float width, float height)
    {
      this.x = x;
      this.y = y;
      this.width = width;
      this.height = height;
    }
  }

  // A blank placeholder: the stand-in keeps no pixels.
  public class Texture2D : Object
  {
    public Texture2D(int width, int height) { }
  }

  public static class GUI
  {
    /// <summary>What this frame's OnGUI calls drew, and where.</summary>
    public static readonly List<(Rect position, Texture2D image)> Drawn = new List<(Rect, Texture2D)>();

    public static void DrawTexture(Rect position, Texture2D image) { Drawn.Add((position, image)); }
  }

  public class AudioSource : Component
  {
    private bool _Played, _Paused;
    public bool isPlaying { get { return _Played && !_Paused; } }

    public void Play() { _Played = true; _Paused = false; }
    public void Pause() { _Paused = true; }
    public void UnPause() { _Paused = false; }
  }
}

namespace UnityEngine.Events
{
  public delegate void UnityAction();
}
