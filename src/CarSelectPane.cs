/*
 * Drives the car selection menu. Toggle opens it on the last played car, the left and right
 * actions cycle through carDetails with wraparound, and skin buttons retexture the shown car and
 * remember the choice per car in PlayerData. Select builds the race setup from the shown car and
 * saves. SelectCar must update currentCarNum before calling SetSkin and RefreshLock, because both
 * read it. While enabled, the pane listens for premium unlocks and escape presses.
 */
using UnityEngine;

public class CarSelectPane : Pane, IEscapeBackable
{
  public CarDetails[] carDetails;
  public TextMesh carNameDisplay;
  public CarStatsDisplay carStatsDisplay;
  public GameObject unlockButton;
  public GameObject selectButton;
  int currentCarNum;
  int currentSkinNum;

  public Renderer[] skinButtonRenderers;
  public Renderer currentSkinButtonRenderer;
  public Material skinButtonSelectedMat, skinButtonUnselectedMat;
  


  public void Init()
  {

  }

  void OnEnable()
  {
    // Removed again in OnDisable, so a disabled pane reacts to neither premium unlocks nor the
    // escape key.
    PlayerData.PremiumUnlockedEvent += RefreshLock;
    EscapeButtonHandler.Register(this);
  }

  void OnDisable()
  {
    PlayerData.PremiumUnlockedEvent -= RefreshLock;
    EscapeButtonHandler.Deregister(this);
  }

  public override void Toggle(bool enable)
  {
    base.Toggle(enable);
    if (enable)
      SelectCar(PlayerData.lastPlayedCarNum);
  }

  void SelectCar(int carNum)
  {
    // Hides the previously shown model before currentCarNum moves on. On the first open this hides
    // index 0, which is shown again if 0 is the car selected.
    carDetails[currentCarNum].model.SetActive(false);

    var newCar = carDetails[carNum];
    newCar.model.SetActive(true);
    carNameDisplay.text = newCar.carName;
    carStatsDisplay.SetStats(newCar.speedStat, newCar.accelStat, newCar.handlingStat);

    // Must be set before SetSkin and RefreshLock run, since both index by currentCarNum.
    currentCarNum = carNum;

    SetSkin(PlayerData.lastPlayerCarSkinNums[carNum]);
    RefreshLock();
  }

  void RefreshLock()
  {
    if (PlayerData.IsCarUnlocked(currentCarNum))
    {
      unlockButton.SetActive(false);
      selectButton.SetActive(true);
    }
    else
    {
      unlockButton.SetActive(true);
      selectButton.SetActive(false);
    }
  }

  public void SetSkin(int skinNum)
  {
    var car = carDetails[currentCarNum];
    car.mat.mainTexture = car.skins[skinNum];

    // The old button is reset only if one is highlighted; on the first call none is.
    if (currentSkinButtonRenderer)
      currentSkinButtonRenderer.material = skinButtonUnselectedMat;
    currentSkinButtonRenderer = skinButtonRenderers[skinNum];
    currentSkinButtonRenderer.material = skinButtonSelectedMat;
  }

  public void ChangeSkinAction(int skinNum)
  {
    SetSkin(skinNum);
    // Unlike a bare SetSkin, this records the choice, so SelectCar and SelectAction reuse it for
    // this car.
    PlayerData.lastPlayerCarSkinNums[currentCarNum] = skinNum;
  }

  [CalledBySendMessage]
  public void SetNextSkinAction()
  {
    var skin = PlayerData.lastPlayerCarSkinNums[currentCarNum];

    // Cycles skins 0 to 3: 2 becomes 3, and 3 wraps to 0.
    if (skin == 3)
      skin = 0;
    else
      skin++;

    ChangeSkinAction(skin);
  }

  void CarLeftAction()
  {
    // From car 0, this wraps to the last index.
    if (currentCarNum <= 0)
      SelectCar(carDetails.Length - 1);
    else
      SelectCar(currentCarNum - 1);
  }

  void CarRightAction()
  {
    // From the last index, this wraps back to 0.
    if (currentCarNum >= carDetails.Length - 1)
      SelectCar(0);
    else
      SelectCar(currentCarNum + 1);
  }

  void SelectAction()
  {
    // The model comes from the Car component on the shown entry and the skin from the saved
    // choice. The race gets 3 opponents.
    Global.raceData = new RaceData(new CarInfo(carDetails[currentCarNum].GetComponent<Car>().type, PlayerData.lastPlayerCarSkinNums[currentCarNum]), 3);
    // Stored and saved so the next Toggle opens on this car.
    PlayerData.lastPlayedCarNum = currentCarNum;
    PlayerData.Save();

    MenuController.instance.ContinueFromCarSelect();
  }

  void UnlockAction()
  {
    MenuController.instance.ShowStore();
  }

  void BackAction()
  {
    MenuController.instance.BackFromCarSelect();
    PlayerData.Save();
  }

  public void EscapeButtonAction()
  {
    BackAction();
  }
}
