using UnityEngine;

namespace UnityGame.App
{
  /// <summary>
  /// Singleton for the game's sound. The background music plays from the AudioSource on the same
  /// GameObject. Any later duplicate removes itself.
  /// </summary>
  public class SoundManager : MonoBehaviour
  {
    public static SoundManager Instance { get; private set; }

    private void Awake()
    {
      if (Instance == null)
      {
        Instance = this;
        DontDestroyOnLoad(gameObject);
      }
      else
      {
        Destroy(this);
      }
    }

    public void PauseBgm()
    {
      GetComponent<AudioSource>()?.Pause();
    }

    public void ResumeBgm()
    {
      GetComponent<AudioSource>()?.UnPause();
    }
  }
}
