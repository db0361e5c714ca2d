// Stand-in for the game engine (UnityEngine): renderers, materials, text, camera, meshes and
// audio sources. Nothing is drawn or played; audio sources print what a player would hear.
using System;

namespace UnityEngine
{
  public class Texture2D : Object
  {
  }

  public class Material : Object
  {
    public Color color = Color.white;
    public Texture2D mainTexture;
    public Vector2 mainTextureScale = new Vector2(1, 1);

    public Material(string name = "Material")
    {
      this.name = name;
    }
  }

  public class Renderer : Component
  {
    public Material material;
    public bool enabled = true;
  }

  public class Collider : Component
  {
    public bool enabled = true;
  }

  public class TextMesh : Component
  {
    public string text = "";
  }

  public class Mesh : Object
  {
    public Vector3[] vertices;
  }

  public class MeshFilter : Component
  {
    public Mesh mesh;
  }

  /// <summary>An orthographic camera: a screen point maps to the world by the camera's size.</summary>
  public class Camera : Component
  {
    public float orthographicSize = 1;

    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
      float unit = orthographicSize / (Screen.height / 2f);
      return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
    }
  }

  public class AudioSource : Component
  {
    public string clip = "";
    float ownVolume = 1;
    public bool loop;
    public bool isPlaying;

    public float volume
    {
      get { return ownVolume; }
      set
      {
        if (isPlaying && value != ownVolume)
          Console.WriteLine("[audio] " + clip + " volume " + value.ToString("0.00"));
        ownVolume = value;
      }
    }

    public void Play()
    {
      isPlaying = loop;
      Console.WriteLine("[audio] " + clip + (loop ? " playing" : " played") + " at volume " + volume.ToString("0.00"));
    }

    public void Stop()
    {
      isPlaying = false;
      Console.WriteLine("[audio] " + clip + " stopped");
    }
  }
}
