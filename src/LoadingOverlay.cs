/*
 * Full-screen loading cover reached through a static instance. FadeIn shows the renderer and
 * collider, fades from transparent to opaque black and then from black to white, starts the dot
 * animation and the hint, and only then runs the stored callback. FadeOut fades from white to
 * transparent and then hides both renderer and collider.
 */
using UnityEngine;
using System.Collections;

public class LoadingOverlay : MonoBehaviour {

  public static LoadingOverlay instance;
  /// <summary>
  /// Static and read only at the end of the fade, so a second FadeIn before the first finishes
  /// replaces the callback the first one runs.
  /// </summary>
  static System.Action actionAfterFade;
  Material mat;
  public bool enabledAtStart;

  public GameObject hint;

  public GameObject[] dots;
  int visibleDotCount;
  public Renderer loadingRenderer;
  public Collider loadingCollider;

  void Awake()
  {
    instance = this;
    mat = loadingRenderer.material;
    loadingCollider.enabled = loadingRenderer.enabled = enabledAtStart;
  }

  public static void FadeIn(System.Action actionAfter)
  {
    actionAfterFade = actionAfter;
    instance.FadeInInstance();
  }

  [CalledBySendMessage]
  public void FadeInInstance()
  {
    loadingRenderer.enabled = true;
    loadingCollider.enabled = true;
    this.StartCoroutine(FadeInBlack);
  }

  public static void FadeOut()
  {
    instance.FadeOutInstance();
  }

  public void FadeOutInstance()
  {
    this.StartCoroutine(FadeOutColor);
  }

  IEnumerator FadeInBlack()
  {
    const float time = 0.3f;
    float timer = time;

    mat.color = new Color(0, 0, 0, 0);
    yield return null;

    // The decrement happens in the condition, so each frame's alpha is 1 - remaining/0.3; with
    // 0.15 seconds left, that gives 0.5.
    while ((timer -= Time.deltaTime) >= 0)
    {
      mat.SetAlpha(1 - timer / time);
      yield return null;
    }

    // Set exactly, because the loop exits before alpha reaches 1.
    mat.SetAlpha(1);

    yield return this.StartCoroutine(FadeInColor);

    // Runs only after both fades have finished.
    actionAfterFade();
  }

  IEnumerator FadeInColor()
  {
    const float time = 0.3f;
    float timer = time;

    while ((timer -= Time.deltaTime) >= 0)
    {
      // The lerp parameter falls from 1 to 0, so the colour moves from black to white.
      mat.color = Color.Lerp(Color.white, Color.black, timer / time);
      yield return null;
    }

    mat.color = Color.white;

    if (dots != null && dots.Length > 0)
      this.InvokeRepeating(AnimDots, 0.1f, 0.5f);

    if (hint != null)
      hint.SetActive(true);

    yield return null;
  }

  IEnumerator FadeOutColor()
  {
    const float time = 0.3f;
    float timer = time;

    mat.color = Color.white;
    var whiteAlpha = new Color(1, 1, 1, 0);

    while ((timer -= Time.deltaTime) >= 0)
    {
      // Alpha falls from 1 to 0 as the parameter rises to 1.
      mat.color = Color.Lerp(Color.white, whiteAlpha, 1 - timer / time);
      yield return null;
    }

    loadingRenderer.enabled = false;
    loadingCollider.enabled = false;
  }

  void AnimDots()
  {
    visibleDotCount++;
    // Counts 1, 2, and on up to dots.Length, then 0. With three dots, the frames show 1, 2, 3, 0,
    // 1 dots.
    if (visibleDotCount > dots.Length)
      visibleDotCount = 0;

    for (int i = 0; i < visibleDotCount; i++)
      dots[i].SetActive(true);

    for (int i = visibleDotCount; i < dots.Length; i++)
      dots[i].SetActive(false);
  }
}
