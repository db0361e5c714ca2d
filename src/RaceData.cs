/*
 * Race setup in which car slot 0 is the player and later slots are opponents, plus an optional
 * track. Constructors that take an opponent count fill slot 0, then randomize the opponents and
 * assign names. The array constructors keep the given cars as they are. EqualizeOpponents instead
 * gives every opponent the player's model.
 */
using System.Linq;

public class RaceData
{
  public bool single;
  public CarInfo[] carInfos;
  public TrackInfo trackInfo;

  public RaceData(CarInfo[] carInfos)
  {
    this.carInfos = carInfos;
  }

  public RaceData(CarInfo carInfo)
  {
    this.carInfos = new CarInfo[] { carInfo };
  }

  public RaceData() : this(3) { }

  public RaceData(int opponentCount)
  {
    carInfos = new CarInfo[opponentCount + 1];
    // With no player car given, slot 0 is a Vice with skin 2.
    carInfos[0] = new CarInfo(CarModel.Vice, 2);
    RandomizeOpponents();
  }

  public RaceData(CarInfo carInfo, int opponentCount)
  {
    carInfos = new CarInfo[opponentCount + 1];
    carInfos[0] = carInfo;
    RandomizeOpponents();
  }

  public RaceData(TrackInfo trackInfo)
    : this()
  {
    this.trackInfo = trackInfo;
  }

  public RaceData(int opponentCount, TrackInfo trackInfo)
    : this(opponentCount)
  {
    this.trackInfo = trackInfo;
  }

  void FillOpponentsWithCar(CarModel car)
  {
    for (int i = 1; i < carInfos.Length; i++)
      carInfos[i] = new CarInfo(car, i);
  }

  void FillOpponentsRandomly()
  {
    var playerCarModel = carInfos[0].model;
    // The opponent slots are shuffled so that which slot gets which rule below is random. With two
    // opponents, only slots 1 and 2 are used.
    var opponentIndices = new int[] { 1, 2, 3 }.Take(carInfos.Length - 1).ToArray();
    opponentIndices.Shuffle();

    if (carInfos.Length > 1)
    {
      // First shuffled slot: a Tsunami if the player drives one, otherwise any model.
      if (playerCarModel == CarModel.Tsunami)
        carInfos[opponentIndices[0]] = new CarInfo(CarModel.Tsunami);
      else
        carInfos[opponentIndices[0]] = new CarInfo();
    }
    
    if (carInfos.Length > 2)
    {
      // Second slot: any model if the player drives an R18, otherwise one from
      // GetRandomUpToMidTier.
      if (playerCarModel == CarModel.R18)
        carInfos[opponentIndices[1]] = new CarInfo();
      else
        carInfos[opponentIndices[1]] = CarInfo.GetRandomUpToMidTier();
    }

    if (carInfos.Length > 3)
      carInfos[opponentIndices[2]] = CarInfo.GetRandomUpToMidTier();
  }

  void GenerateNames()
  {
    // The player keeps the profile name, and opponents draw random names from NameManager.
    carInfos[0].name = PlayerData.name;
    for (int i = 1; i < carInfos.Length; i++)
      carInfos[i].name = NameManager.GetRandomName();
  }

  public void EqualizeOpponents()
  {
    FillOpponentsWithCar(carInfos[0].model);
    GenerateNames();
  }

  public void RandomizeOpponents()
  {
    FillOpponentsRandomly();
    GenerateNames();
  }
}
