// The engine's part played by this program: typed input on named objects, frames, and what the
// screen shows.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Host
{
  /// <summary>
  /// GameObject.Find returns only active objects, so a hidden page or popup cannot be touched; the
  /// exception reaches Program's read loop, which prints it as an error and reads the next command.
  /// </summary>
  public static GameObject Find(string name)
  {
    var found = GameObject.Find(name);
    if (found == null)
      throw new ArgumentException("no active object named " + name);
    return found;
  }

  /// <summary>
  /// Sends only the down message, so a BoolButton stays pressed across later commands until Release
  /// sends the matching up.
  /// </summary>
  public static void Hold(string name)
  {
    Find(name).SendMessage("OnMouseDown");
    Engine.Frame();
  }

  public static void Release(string name)
  {
    Find(name).SendMessage("OnMouseUp");
    Engine.Frame();
  }

  /// <summary>
  /// Down and up each get their own frame, so scripts see the press and the release in separate
  /// frames.
  /// </summary>
  public static void Touch(string name)
  {
    var touched = Find(name);
    touched.SendMessage("OnMouseDown");
    Engine.Frame();
    touched.SendMessage("OnMouseUp");
    Engine.Frame();
  }

  /// <summary>Down, a move to screen x, a drag, up.</summary>
  public static void Drag(string name, float x)
  {
    var touched = Find(name);
    touched.SendMessage("OnMouseDown");
    Engine.Frame();
    // The pointer moves to screen x at half the screen height before the drag message, so the
    // dragged script reads the new position.
    Input.mousePosition = new Vector3(x, Screen.height / 2f, 0);
    touched.SendMessage("OnMouseDrag");
    Engine.Frame();
    touched.SendMessage("OnMouseUp");
    Engine.Frame();
  }

  public static void Back()
  {
    Input.escapeDown = true;
    Engine.Frame();
  }

  public static void Tilt(float x)
  {
    // Gravity and acceleration get the same vector, so a script reading either one sees the same
    // tilt.
    Input.gyro.gravity = new Vector3(x, -1, 0);
    Input.acceleration = new Vector3(x, -1, 0);
    Engine.Frame();
  }

  public static void Net(bool on)
  {
    // No frame runs here; the change shows when a script next checks reachability, as
    // Device.IsConnected does.
    Application.internetReachability = on ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
  }

  /// <summary>Each active object's name, indented under its parent, with its text if any.</summary>
  public static string Show()
  {
    var text = new StringBuilder();
    // Roots are parentless objects that are not templates, so the track templates built in Scenes
    // are left out.
    foreach (var root in Engine.ActiveObjects().Where(o => o.transform.parent == null && !o.isPrefab).ToList())
      Show(root.transform, 0, text);
    return text.ToString();
  }

  static void Show(Transform tf, int depth, StringBuilder text)
  {
    var textMesh = tf.GetComponent<TextMesh>();
    // Two spaces for each level of depth; line breaks in the text become spaces so each object
    // keeps to one line.
    text.Append(' ', depth * 2).Append(tf.gameObject.name);
    if (textMesh != null)
      text.Append(": ").Append(textMesh.text.Replace("\n", " "));
    text.Append('\n');
    // Only children with activeSelf set are listed, so an inactive child hides its whole subtree.
    foreach (var child in tf.Cast<Transform>().Where(c => c.gameObject.activeSelf))
      Show(child, depth + 1, text);
  }

  /// <summary>Runs one typed command; false when the program should end.</summary>
  public static bool Command(string line)
  {
    // Splitting at the first space only keeps the rest whole, so names may contain spaces: "drag
    // Car Left 40" gives "drag" and "Car Left 40".
    var words = line.Trim().Split(' ', 2);
    string arg = words.Length > 1 ? words[1] : "";
    switch (words[0])
    {
      case "touch": Touch(arg); break;
      case "hold": Hold(arg); break;
      case "release": Release(arg); break;
      case "drag":
        // The last space splits the name from X: "Car Left 40" gives "Car Left" and 40. With no
        // space, Substring throws and the read loop prints the error.
        int space = arg.LastIndexOf(' ');
        Drag(arg.Substring(0, space), float.Parse(arg.Substring(space + 1), System.Globalization.CultureInfo.InvariantCulture));
        break;
      case "back": Back(); break;
      case "tilt": Tilt(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
      case "net": Net(arg == "on"); break;
      case "ad": TBE.MoPub.Implementation.AdManager200.ReceiveInterstitial(); break;
      case "wait": Engine.Run(float.Parse(arg, System.Globalization.CultureInfo.InvariantCulture)); break;
      case "show": Console.Write(Show()); break;
      case "quit": return false;
      case "": break;
      default: Console.WriteLine("commands: touch NAME, hold NAME, release NAME, drag NAME X, back, tilt X, net on|off, ad, wait SECONDS, show, quit"); break;
    }
    // A game script setting Engine.quit ends the read loop just as "quit" does.
    return !Engine.quit;
  }
}
