/*
 * Progress bar that sets both its transform's x scale and its texture's x scale to the given
 * fraction, so only that fraction of the texture shows across the shortened bar.
 */
using UnityEngine;

public class LoadingBar : MonoBehaviour {
  public Transform tf;

  Material barMaterial;
  Vector2 currentTextureScale;
  Vector3 initialScale;

  /// <summary>
  /// Must run before SetProgress, which uses the material and initial scale captured here.
  /// </summary>
  public void Init()
  {
    barMaterial = tf.renderer.material;
    currentTextureScale = barMaterial.mainTextureScale;
    initialScale = tf.localScale;
  }

  public void SetProgress(float progress)
  {
    // Out-of-range values are clamped, so 1.3 gives a full bar.
    progress = Mathf.Clamp01(progress);

    tf.localScale = new Vector3(initialScale.x * progress, initialScale.y, initialScale.z);
    currentTextureScale.x = progress;
    barMaterial.mainTextureScale = currentTextureScale;
  }
}
