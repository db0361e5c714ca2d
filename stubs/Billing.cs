// Stand-in for the app store's billing service. It answers on a later frame, and answers unpaid:
// only a test's own call sets `paid`.
using System;
using UnityEngine;

public static class Billing
{
  public static bool paid;
  public static bool canRestore = true;

  public static event Action<string> PurchaseSucceededEvent, PurchaseFailedEvent;

  public static void Init(string[] productIds)
  {
    Console.WriteLine("[billing] products " + string.Join(", ", productIds));
  }

  public static void Purchase(string productId)
  {
    Console.WriteLine("[billing] purchase " + productId);
    Answer(productId);
  }

  public static void RestorePurchases(string productId)
  {
    Console.WriteLine("[billing] restore");
    Answer(productId);
  }

  static void Answer(string productId)
  {
    Engine.Later(() =>
    {
      Console.WriteLine("[billing] " + productId + (paid ? " paid" : " not paid"));
      if (paid)
        PurchaseSucceededEvent?.Invoke(productId);
      else
        PurchaseFailedEvent?.Invoke(productId);
    });
  }
}
