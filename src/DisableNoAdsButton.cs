using UnityEngine;

public class DisableNoAdsButton : MonoBehaviour
{
  /// <summary>
  /// The unlock button hides once premium is bought.
  /// </summary>
  public void CheckState()
  {
    gameObject.SetActive(!PlayerData.premiumVersion);
  }
}
