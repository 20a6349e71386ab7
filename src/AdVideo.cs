/*
 * Base for rewarded video, kept as a single instance, where a subclass wires its SDK callbacks to
 * the protected On methods. Show stores the caller's callback and plays the video only when it has
 * loaded. On close, the callback runs only if OnComplete fired first. Each close starts a new load
 * and resumes background music.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityGame.App;

namespace UnityGame.Ad
{
  public abstract class AdVideo : MonoBehaviour
  {
    private bool _IsSetup = false;
    private bool _IsLoaded = false;
    /// <summary>
    /// False when no instance exists, so callers can check it before Show.
    /// </summary>
    public static bool IsLoaded { get { if(_Instance == null) return false; return _Instance._IsLoaded; } }
    private bool _IsCompleted = false;
    private UnityAction _Finished;

    private static AdVideo _Instance = null;

    protected abstract void Setup();
    protected abstract void Load();
    protected abstract void Show ();

    private void Awake()
    {
      if (_Instance == null)
      {
        _Instance = this;
        DontDestroyOnLoad(gameObject);
      }
      else
      {
        Destroy(this);
      }
    }

    // Use this for initialization
    void Start()
    {
      if(!_Instance._IsSetup) {
        Setup ();
        _Instance._IsSetup = true;
      }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static void ReqLoad()
    {
      if (_Instance != null && !_Instance._IsLoaded) {
        _Instance.Load();
      }
    }

    /// <summary>
    /// When no video has loaded, the callback is dropped and nothing plays, so callers should check
    /// IsLoaded or call ReqLoad first.
    /// </summary>
    public static void Show(UnityAction cb)
    {
      if (_Instance == null)
      {
        return;
      }
      _Instance._IsCompleted = false;
      if(_Instance._IsLoaded) {
        _Instance._Finished = cb;
        _Instance.Show();
      }
    }

    protected void OnStart(int spot)
    {
      SoundManager.Instance?.PauseBgm ();
    }
    protected void OnLoad(int spot)
    {
      _IsLoaded = true;
    }
    protected void OnFailToLoad(int spot)
    {
      _IsLoaded = false;
    }
    protected void OnComplete(int spot)
    {
      _IsLoaded = false;
      _IsCompleted = true;
    }
    protected void OnCancel(int spot)
    {
      // A cancel clears the loaded flag but not _IsCompleted, so no reward is paid unless a
      // completion came earlier.
      _IsLoaded = false;
      SoundManager.Instance?.ResumeBgm ();
    }
    protected void OnClose(int spot)
    {
      // The callback runs at most once per Show, because it and the completion flag are cleared
      // after it fires.
      if (_IsCompleted && _Finished != null)
      {
        _Finished.Invoke();
        _Finished = null;
        _IsCompleted = false;
      }
      Load();
      SoundManager.Instance?.ResumeBgm ();
    }
  }
}
