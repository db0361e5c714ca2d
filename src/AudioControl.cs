/*
 * Keeps the latest AudioControl in the static instance, which ButtonWithSound uses for its click.
 * Volumes follow the Options change events from Awake until the object is destroyed.
 */
using UnityEngine;

/// <summary>
/// Music and the button sound; their volumes follow Options.
/// </summary>
public class AudioControl : MonoBehaviour
{
  public static AudioControl instance;

  public AudioSource music, sound;

  void Awake()
  {
    instance = this;
    Options.MusicVolumeChanged += RefreshVolumes;
    Options.SoundVolumeChanged += RefreshVolumes;
    RefreshVolumes();
  }

  void OnDestroy()
  {
    Options.MusicVolumeChanged -= RefreshVolumes;
    Options.SoundVolumeChanged -= RefreshVolumes;
  }

  void RefreshVolumes()
  {
    music.volume = Options.MusicVolume;
    sound.volume = Options.SoundVolume;
  }

  public void Play(SoundType type)
  {
    // The clip is picked by the enum member's name, so SoundType.Button plays the clip named
    // Button.
    sound.clip = type.ToString();
    sound.Play();
  }

  public void StartMusic()
  {
    music.loop = true;
    music.Play();
  }

  public void StopMusic()
  {
    music.Stop();
  }
}
