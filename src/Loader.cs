/*
 * Start-up loader that shows progress while the Main scene loads, then may show an entry
 * interstitial before it destroys itself. The bar goes from 0.1 to 0.2 in Awake, from 0.2 to 0.8
 * during the level load, and from 0.8 to 1 while waiting for an ad. The object lives until an ad
 * is dismissed, an ad fails to arrive, or no ad is shown.
 */
using UnityEngine;
using System.Collections;
using TBE.MoPubLib;
using TBE.MoPub.Implementation;

public class Loader : MonoBehaviour {
  float angle;
  public LoadingBar bar;
  float adLoadTimeout = 3;

  void Awake()
  {
    bar.Init();
    bar.SetProgress(0.1f);
    Global.Init();
    Shader.WarmupAllShaders();
    bar.SetProgress(0.2f);
    // Kept through the load of Main, so the coroutine and the ad event handlers outlive the scene
    // switch.
    DontDestroyOnLoad(gameObject);

    // Either ending of the interstitial, dismissed or failed, removes the loader.
    AdManager200.InterstitialDismissedEvent += DestroyLoader;
    AdManager200.InterstitialReceiveFailedEvent += DestroyLoader;
    AdManager200.InterstitialReceivedEvent += InsterstitialRecived;
  }

  void OnDestroy()
  {
    var button = GameObject.Find("ButtonUnlock");
    if (button != null)
      button.transform.GetComponent<DisableNoAdsButton>().CheckState();

    AdManager200.InterstitialDismissedEvent -= DestroyLoader;
    AdManager200.InterstitialReceiveFailedEvent -= DestroyLoader;
    AdManager200.InterstitialReceivedEvent -= InsterstitialRecived;
  }

  void Start()
  {
    Application.backgroundLoadingPriority = ThreadPriority.Low;
    this.StartCoroutine(Load);
  }

  IEnumerator Load()
  {
    // Level loading does not begin until the int stored under this key is nonzero.
    while (PlayerPrefs.GetInt("smigielko") == 0)
      yield return null;

    AsyncOperation asyncOp = Application.LoadLevelAsync("Main");

    while (!asyncOp.isDone)
    {
      // Maps load progress 0 to 1 onto 0.2 to 0.8; for example, 0.5 gives 0.5.
      bar.SetProgress(asyncOp.progress * 0.6f + 0.2f);
      yield return null;
    }

    yield return this.StartCoroutine(WaitForInterstitialCache);
  }

  IEnumerator WaitForInterstitialCache()
  {
    var timeout = adLoadTimeout;

    if (Device.IsConnected() && !PlayerData.premiumVersion)
    {
      while (!AdManager200.IsInterstitialReady() && timeout > 0)
      {
        timeout -= Time.deltaTime;
        // With the 3-second timeout, 1.5 seconds left gives 1 - 0.5 × 0.2 = 0.9, and the bar
        // reaches 1 as time runs out.
        bar.SetProgress(1 - (timeout / adLoadTimeout) * 0.2f);
        yield return null;
      }

      if (AdManager200.IsInterstitialReady() && AdManager200.Instance.AdsEnabled)
      {
        AdManager200.ShowEntryAd();
        // Leaves without destroying the loader; the dismissed or failed event calls DestroyLoader
        // later.
        yield break;
      }
    }

    DestroyLoader();
  }

  void DestroyLoader()
  {
    Destroy(gameObject);
  }

  void InsterstitialRecived()
  {
  }

}
