using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Util;

/// <summary>
/// The legacy lobby platform: 18 places for bought cars. Each car of carPrefabList has a pool at
/// the same index of carPoolList (the index is the car's level). The cars standing on the platform
/// are in carList; their places are saved in GlobaldataManager.userCarPosInfo as
/// "used,carIndex,skinIndex" ("0,0,0" is a free place). Their profits per second add up to the
/// saved GlobaldataManager.curProfit that the part-time jobs pay by.
/// </summary>
public class PlatformManager : MonoBehaviour
{
    public List<Car> carPrefabList;
    //18个车位
    public Transform[] carPoints;
    public List<Car> carList = new List<Car>();
    public List<ComponentPool<Car>> carPoolList = new List<ComponentPool<Car>>();

    /// <summary>
    /// Makes the pools and puts the saved cars back on their places.
    /// </summary>
    void Awake()
    {
        for (int i = 0; i < carPrefabList.Count; i++)
        {
            carPoolList.Add(ComponentPool<Car>.Create(carPrefabList[i], 0, 0, 0, true, false));
        }
        foreach (KeyValuePair<int, string> place in Singleton<GlobaldataManager>.Instance.userCarPosInfo)
        {
            string[] info = place.Value.Split(',');
            if (info[0] != "1")
            {
                continue;
            }
            int index = carPrefabList.FindIndex(c => c.carIndex == int.Parse(info[1]) && c.skinIndex == int.Parse(info[2]));
            _PlaceCar(place.Key, carPoolList[index].Spawn());
        }
    }

    /// <summary>
    /// A car of this level goes on the first free place, which is saved.
    /// </summary>
    public void BuyCar(int level)
    {
        Dictionary<int, string> places = Singleton<GlobaldataManager>.Instance.userCarPosInfo;
        for (int i = 0; i < places.Count; i++)
        {
            if (places[i].Split(',')[0] == "1")
            {
                continue;
            }
            Car car = carPoolList[level].Spawn();
            _PlaceCar(i, car);
            places[i] = "1," + car.carIndex + "," + car.skinIndex;
            Singleton<GlobaldataManager>.Instance.userCarPosInfo = places;
            return;
        }
    }

    void _PlaceCar(int place, Car car)
    {
        car.transform.SetParent(carPoints[place]);
        car.transform.localPosition = Vector3.zero;
        car.transform.localEulerAngles = Vector3.zero;
        car.SetProfit();
        carList.Add(car);
        Singleton<GlobaldataManager>.Instance.curProfit = carList.Sum(c => c.profit).ToString();
    }
}
