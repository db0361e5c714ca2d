// Stand-in for the game engine (UnityEngine): the object model, the script lifecycle, scenes and
// the frame loop. Plain replacement so the scripts run; the host program (example/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  /// <summary>The host's side of the engine: scene list, frames, deferred work.</summary>
  public static class Engine
  {
    public static float frameTime = 1 / 30f;
    public static bool quit;
    internal static List<GameObject> objects = new List<GameObject>();
    internal static List<Object> destroyQueue = new List<Object>();
    static List<Action> later = new List<Action>();
    static List<string> sceneNames = new List<string>();
    static Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
    internal static int building;
    internal static AsyncOperation pendingLoad;

    public static void RegisterScene(string name, Action build)
    {
      sceneNames.Add(name);
      sceneBuilders[name] = build;
    }

    /// <summary>Runs an action at the start of the next frame (answers of outside services).</summary>
    public static void Later(Action action)
    {
      later.Add(action);
    }

    public static void LoadScene(string name)
    {
      if (!sceneBuilders.ContainsKey(name))
        throw new ArgumentException("No scene named " + name);
      foreach (var go in objects.ToList())
        if (!go.Root.keptOnLoad && go.transform.parent == null)
          Object.DestroyNow(go);
      Application.loadedLevelName = name;
      Application.loadedLevel = sceneNames.IndexOf(name);
      Console.WriteLine("[engine] scene " + name);
      building++;
      int first = objects.Count;
      try { sceneBuilders[name](); }
      finally { building--; }
      foreach (var go in objects.Skip(first).ToList())
        if (go.transform.parent == null && !go.isPrefab)
          go.Activate();
    }

    internal static string SceneName(int index)
    {
      return sceneNames[index];
    }

    public static void Frame()
    {
      Time.Advance(frameTime);
      var now = later;
      later = new List<Action>();
      foreach (var action in now)
        action();
      var scripts = Live().ToList();
      foreach (var mb in scripts)
        if (mb.Running)
        {
          if (!mb.started)
          {
            mb.started = true;
            mb.Message("Start");
          }
          if (mb.Running)
            mb.Message("Update");
        }
      foreach (var mb in Live().ToList())
        mb.StepCoroutines();
      foreach (var mb in Live().ToList())
        if (mb.Running)
          mb.Message("LateUpdate");
      if (pendingLoad != null && pendingLoad.Step())
        pendingLoad = null;
      var dead = destroyQueue;
      destroyQueue = new List<Object>();
      foreach (var o in dead)
        Object.DestroyNow(o);
      Input.escapeDown = false;
    }

    /// <summary>Runs frames until the given game time has passed.</summary>
    public static void Run(float seconds)
    {
      float end = Time.time + seconds;
      while (Time.time < end && !quit)
        Frame();
    }

    static IEnumerable<MonoBehaviour> Live()
    {
      foreach (var go in objects.ToList())
        if (!go.destroyed && go.activeInHierarchy)
          foreach (var c in go.components.ToList())
            if (c is MonoBehaviour mb && !mb.destroyed)
              yield return mb;
    }

    public static IEnumerable<GameObject> ActiveObjects()
    {
      return objects.Where(go => !go.destroyed && go.activeInHierarchy);
    }
  }

  public class Object
  {
    string ownName;

    public virtual string name
    {
      get { return ownName; }
      set { ownName = value; }
    }

    internal bool destroyed;

    public static bool operator ==(Object a, Object b)
    {
      bool aNull = ReferenceEquals(a, null) || a.destroyed;
      bool bNull = ReferenceEquals(b, null) || b.destroyed;
      if (aNull || bNull)
        return aNull && bNull;
      return ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b)
    {
      return !(a == b);
    }

    public static implicit operator bool(Object o)
    {
      return o != null;
    }

    public override bool Equals(object o)
    {
      return o is Object other ? this == other : o == null && destroyed;
    }

    public override int GetHashCode()
    {
      return base.GetHashCode();
    }

    public static void Destroy(Object o)
    {
      if (o != null && !Engine.destroyQueue.Contains(o))
        Engine.destroyQueue.Add(o);
    }

    internal static void DestroyNow(Object o)
    {
      if (ReferenceEquals(o, null) || o.destroyed)
        return;
      var go = o as GameObject;
      if (go == null)
      {
        var c = o as Component;
        if (c != null)
        {
          if (c is MonoBehaviour mb)
            mb.Kill();
          c.gameObject.components.Remove(c);
        }
        o.destroyed = true;
        return;
      }
      foreach (var child in go.transform.children.ToList())
        DestroyNow(child.gameObject);
      foreach (var c in go.components.ToList())
        if (c is MonoBehaviour mb)
          mb.Kill();
      foreach (var c in go.components)
        c.destroyed = true;
      go.destroyed = true;
      if (go.transform.parent != null)
        go.transform.parent.children.Remove(go.transform);
      Engine.objects.Remove(go);
    }

    public static void DontDestroyOnLoad(Object o)
    {
      var go = o as GameObject ?? (o as Component)?.gameObject;
      // Unity accepts only a root object or a component on one, warning otherwise; here a child
      // makes its whole root survive scene loads.
      go.Root.keptOnLoad = true;
    }

    /// <summary>A copy of a template object with its scripts and their fields; references inside
    /// the template point to their copies.</summary>
    public static Object Instantiate(Object original)
    {
      var template = original as GameObject ?? ((Component)original).gameObject;
      var map = new Dictionary<Object, Object>();
      Engine.building++;
      GameObject copy;
      try { copy = Copy(template, map); }
      finally { Engine.building--; }
      foreach (var pair in map)
        if (pair.Key is Component c && !(c is Transform))
          CopyFields(c, (Component)pair.Value, map);
      copy.Activate();
      return original is GameObject ? copy : map[original];
    }

    static GameObject Copy(GameObject template, Dictionary<Object, Object> map)
    {
      // Unity names the copy after the original with "(Clone)" appended; here it keeps the
      // template's name.
      var copy = new GameObject(template.name);
      copy.activeSelf = template.activeSelf;
      map[template] = copy;
      map[template.transform] = copy.transform;
      copy.transform.localPosition = template.transform.localPosition;
      copy.transform.localRotation = template.transform.localRotation;
      copy.transform.localScale = template.transform.localScale;
      foreach (var c in template.components)
        if (!(c is Transform))
          map[c] = copy.AddComponent(c.GetType());
      foreach (var child in template.transform.children)
        Copy(child.gameObject, map).transform.parent = copy.transform;
      return copy;
    }

    static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
    {
      if (from is Behaviour b)
        ((Behaviour)to).enabledField = b.enabledField;
      // Unity copies only serialized fields and gives the copy its own lists. Here every instance
      // field is copied, private and non-serialized ones too, and a list or other non-engine
      // object ends up shared by the original and the copy.
      for (var t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
        foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        {
          var value = f.GetValue(from);
          if (value is Object o && map.ContainsKey(o))
            value = map[o];
          else if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
          {
            var copy = (Array)a.Clone();
            for (int i = 0; i < copy.Length; i++)
              if (copy.GetValue(i) is Object e && map.ContainsKey(e))
                copy.SetValue(map[e], i);
            value = copy;
          }
          f.SetValue(to, value);
        }
    }
  }

  public class GameObject : Object
  {
    public Transform transform;
    internal List<Component> components = new List<Component>();
    public bool activeSelf = true;
    internal bool keptOnLoad;
    /// <summary>Set by the host on a template that is not part of the scene (a prefab).</summary>
    public bool isPrefab;

    public GameObject(string name = "New Game Object")
    {
      this.name = name;
      transform = new Transform();
      transform.gameObject = this;
      components.Add(transform);
      Engine.objects.Add(this);
    }

    internal GameObject Root
    {
      get { return transform.root.gameObject; }
    }

    public bool activeInHierarchy
    {
      get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
    }

    internal bool Live
    {
      get { return activeInHierarchy && !Root.isPrefab && Engine.building == 0 && !destroyed; }
    }

    public void SetActive(bool value)
    {
      if (activeSelf == value)
        return;
      if (value)
      {
        activeSelf = true;
        Activate();
      }
      else
      {
        Deactivate();
        activeSelf = false;
      }
    }

    internal void Activate()
    {
      if (!Live)
        return;
      foreach (var c in components.ToList())
        if (c is MonoBehaviour mb)
          mb.Wake();
      foreach (var child in transform.children.ToList())
        child.gameObject.Activate();
    }

    void Deactivate()
    {
      if (!Live)
        return;
      foreach (var c in components.ToList())
        if (c is MonoBehaviour mb && mb.awoken)
        {
          mb.StopAllCoroutines();
          if (mb.enabledField)
            mb.Message("OnDisable");
        }
      foreach (var child in transform.children.ToList())
        if (child.gameObject.activeSelf)
          child.gameObject.Deactivate();
    }

    public T GetComponent<T>() where T : class
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public T AddComponent<T>() where T : Component
    {
      return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type type)
    {
      var c = (Component)Activator.CreateInstance(type, true);
      c.gameObject = this;
      components.Add(c);
      if (c is MonoBehaviour mb)
        mb.Wake();
      return c;
    }

    /// <summary>Calls the named method on every script of the object, private ones included.</summary>
    public void SendMessage(string method)
    {
      bool received = false;
      foreach (var c in components.ToList())
        if (c is MonoBehaviour mb)
          received |= mb.Message(method);
      if (!received)
        Console.WriteLine("[engine] SendMessage " + method + " has no receiver on " + name);
    }

    public static GameObject Find(string name)
    {
      return Engine.ActiveObjects().FirstOrDefault(go => go.name == name && !go.Root.isPrefab);
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;

    public override string name
    {
      get { return gameObject.name; }
      set { gameObject.name = value; }
    }

    public Transform transform
    {
      get { return gameObject.transform; }
    }

    public Renderer renderer
    {
      get { return GetComponent<Renderer>(); }
    }

    public Camera camera
    {
      get { return GetComponent<Camera>(); }
    }

    public T GetComponent<T>() where T : class
    {
      return gameObject.GetComponent<T>();
    }
  }

  public class Behaviour : Component
  {
    internal bool enabledField = true;
    internal bool awoken;

    public bool enabled
    {
      get { return enabledField; }
      set
      {
        if (enabledField == value)
          return;
        enabledField = value;
        if (awoken && gameObject.Live && this is MonoBehaviour mb)
          mb.Message(value ? "OnEnable" : "OnDisable");
      }
    }
  }

  public class YieldInstruction
  {
  }

  public class WaitForSeconds : YieldInstruction
  {
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
      this.seconds = seconds;
    }
  }

  public class Coroutine : YieldInstruction
  {
    internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
    internal object waiting;
    internal float until;
    internal bool done;

    /// <summary>Runs the routine until it yields; false once it has ended.</summary>
    internal bool Step()
    {
      if (done)
        return false;
      if (waiting is WaitForSeconds && Time.time < until)
        return true;
      if (waiting is Coroutine inner && !inner.done)
        return true;
      waiting = null;
      while (stack.Count > 0)
      {
        var top = stack.Peek();
        if (!top.MoveNext())
        {
          stack.Pop();
          continue;
        }
        if (top.Current is IEnumerator nested)
        {
          stack.Push(nested);
          continue;
        }
        waiting = top.Current;
        if (waiting is WaitForSeconds w)
          until = Time.time + w.seconds;
        return true;
      }
      done = true;
      return false;
    }
  }

  public class MonoBehaviour : Behaviour
  {
    internal bool started;
    List<Coroutine> coroutines = new List<Coroutine>();
    static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

    internal bool Running
    {
      get { return enabledField && awoken && !destroyed && gameObject.Live; }
    }

    internal void Wake()
    {
      if (!gameObject.Live)
        return;
      if (!awoken)
      {
        awoken = true;
        Message("Awake");
      }
      if (enabledField && gameObject.Live)
        Message("OnEnable");
    }

    internal void Kill()
    {
      if (awoken && gameObject.activeInHierarchy && !gameObject.Root.isPrefab && enabledField)
        Message("OnDisable");
      StopAllCoroutines();
      if (awoken)
        Message("OnDestroy");
      destroyed = true;
    }

    internal bool Message(string name)
    {
      var key = (GetType(), name);
      if (!methods.TryGetValue(key, out var method))
      {
        for (var t = GetType(); method == null && t != null; t = t.BaseType)
          method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
        methods[key] = method;
      }
      if (method == null)
        return false;
      try
      {
        method.Invoke(this, null);
      }
      catch (TargetInvocationException e)
      {
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
      }
      return true;
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
      var co = new Coroutine();
      co.stack.Push(routine);
      coroutines.Add(co);
      if (!co.Step())
        coroutines.Remove(co);
      return co;
    }

    public void StopCoroutine(Coroutine co)
    {
      if (co == null)
        return;
      co.done = true;
      coroutines.Remove(co);
    }

    public void StopAllCoroutines()
    {
      foreach (var co in coroutines)
        co.done = true;
      coroutines.Clear();
    }

    internal void StepCoroutines()
    {
      foreach (var co in coroutines.ToList())
        if (!destroyed && gameObject.Live && !co.Step())
          coroutines.Remove(co);
    }
  }

  public class Transform : Component, IEnumerable
  {
    internal List<Transform> children = new List<Transform>();
    Transform parentField;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;

    public Transform parent
    {
      get { return parentField; }
      set
      {
        if (parentField != null)
          parentField.children.Remove(this);
        // Unity's parent setter keeps the world position and rotation. This one keeps the local
        // values, so the object takes the same offset under its new parent.
        parentField = value;
        if (value != null)
          value.children.Add(this);
      }
    }

    public IEnumerator GetEnumerator()
    {
      return children.ToList().GetEnumerator();
    }

    public Transform root
    {
      get { return parentField == null ? this : parentField.root; }
    }

    public Vector3 position
    {
      // Unity applies the parents' scale to a local position. Here localScale plays no part, so a
      // child of a scaled parent sits at its unscaled offset.
      get { return parentField == null ? localPosition : parentField.position + parentField.rotation * localPosition; }
      set { localPosition = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * (value - parentField.position); }
    }

    public Quaternion rotation
    {
      get { return parentField == null ? localRotation : parentField.rotation * localRotation; }
      set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
    }

    public Vector3 eulerAngles
    {
      get { return rotation.eulerAngles; }
      set { rotation = Quaternion.Euler(value); }
    }

    public Vector3 localEulerAngles
    {
      get { return localRotation.eulerAngles; }
      set { localRotation = Quaternion.Euler(value); }
    }

    public Vector3 forward
    {
      get { return rotation * Vector3.forward; }
    }

    public void Rotate(float x, float y, float z)
    {
      localRotation = localRotation * Quaternion.Euler(new Vector3(x, y, z));
    }
  }
}
