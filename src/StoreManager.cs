/*
 * Wraps the store's billing for one product: InitIAP registers it, GetItem and Restore request a
 * purchase or restore, and the object Create keeps across scene loads hears successes between
 * Awake and OnDestroy, unlocking premium only if it is not yet owned.
 */
using UnityEngine;

/// <summary>
/// The premium unlock through the store's billing; a listener kept across scenes for its answers.
/// </summary>
public class StoreManager : MonoBehaviour
{
  static readonly string[] productIds = { "premium_unlock" };

  public static void Create()
  {
    DontDestroyOnLoad(CreationHelper.SpawnScriptInstance<StoreManager>(null).gameObject);
  }

  void Awake()
  {
    Billing.PurchaseSucceededEvent += PurchaseSucceeded;
  }

  void OnDestroy()
  {
    Billing.PurchaseSucceededEvent -= PurchaseSucceeded;
  }

  public static void InitIAP()
  {
    Billing.Init(productIds);
  }

  public static void GetItem(int index)
  {
    // Only index 0 exists; any other index throws IndexOutOfRangeException.
    Billing.Purchase(productIds[index]);
  }

  public static void Restore()
  {
    Billing.RestorePurchases(productIds[0]);
  }

  public static bool CanRestore()
  {
    return Billing.canRestore;
  }

  void PurchaseSucceeded(string productId)
  {
    if (productId == productIds[0] && !PlayerData.premiumVersion)
      PlayerData.PremiumBought();
  }
}
