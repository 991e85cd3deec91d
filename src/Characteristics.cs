/*
 * Static game settings and persistent progress kept through Prefs: weapon and location enums,
 * tuning constants, price tables, and money with a change event. InitCharacteristic runs at
 * start-up. On the first run it writes default prefs and then seeds keys for every car and level
 * from StartInitialiser's data. On later runs it seeds only the entries added since the stored
 * counts were saved. Car stats are read back as upgrade levels, keyed by a prefix plus the car
 * index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Characteristics : MonoBehaviour {
	/// <summary>
	/// Inside this class this nested delegate shadows System.Action, so changeMoneyEvent
	/// subscribers must take no arguments.
	/// </summary>
	public delegate void Action ();
	public static Action changeMoneyEvent;
	
	public enum locationList
	{
		StadiumSmall,
		Parking,
		Airport,
		ParkingUnderground,
		winterDocks,
		winterParking
	}

	public enum weaponType
	{
		Minigun,
		bigMinigun,
		rocket1,
		firegun,
		saw,
		mashingun,
		jackhammer,
		rpk, 
		tnt,
		selfGuidedRocket,

		special
	}
	public static locationList currentLocation;//локация на которой сейчас находится игрок
	public static int _countEnemies = 4;//количество ботов в каждом заезде
	public static int _maxLaps = 3;//количество кругов в каждом заезде
	public static int price = 100;//базовая цена прокачки характеристики на 1е деление
	public static int maxCharacteristics = 10;//максимальное кол-во делений
	public static int moneyForKills = 0;//количество монет за убийство бота
	/// <summary>
	/// There is one price per weaponType value, in enum order. The eleventh entry, 800, falls on
	/// special by position.
	/// </summary>
	public static List<int> priceWeapon = new List<int>{ 
		100,//minigun
		200,//bigGun
		300,//rocket1
		400,//firegun
		500,//saw
		500,//mashingun
		500,//jackhammer
		500,//rpk
		600,//tnt
		700,//selfGuidedRocket
		800

	}; //стоимость оружия

	/// <summary>
	/// Seven payouts rising by 50, one for each threshold named in the comments.
	/// </summary>
	public static List<int> moneyForDaily = new List<int>{ //дается монет за закрытие дневного задания
		50,//if less 60
		100,//if less 100
		150,//if less 200
		200,//if less 400
		250,//if less 600
		300,//if less 1000
		350 //if more 1000

	};
	public static int startMoney = 200, moneyForEndRace = 50;
	public static bool isAutoDrive;//включение автовождения
	public static float fireDamage = 0.5f;//урон за единицу времени от огнемета
	public static List<int> moneyInapp = new List<int>{
		500,//гарантированный джекпод
		1000 //в жопу джекпод
	};
	/// <summary>
	/// steeringSensivity divides the handling level in CarCharacteristics to get steering strengths
	/// from 0 to 1.
	/// </summary>
	public static float brakeSpeed = 5, steeringSensivity = 10;
	public static int bonusMoneyOnRemoveAds = 500;

	/// <summary>
	/// Sets firstInitiate to 2 and unlocks every car not flagged 1 in lockCar. It then calls
	/// UpdateOldChar and unlocks each level whose lockLevel flag is 0.
	/// </summary>
	static void AddOldCharacteristic()
	{
		Prefs.SetIntPrefs(Prefs.firstInitiate, 2);
		for (int i = 0; i < StartInitialiser.Instance._carData.carList.Count; i++)
		{
			if (Prefs.GetIntPrefs(Prefs.lockCar + i) == 1)
				continue;
			StartInitialiser.Instance._carData.UnlockCar(i);
		}
		StartInitialiser.Instance._carData.UpdateOldChar();
		for (int i = 0; i < StartInitialiser.Instance._levelData.levelList.Count; i++)//проверка уровней
		{
			if (Prefs.GetIntPrefs(Prefs.lockLevel + i) == 0)
				StartInitialiser.Instance._levelData.UnlockLevel(i);
		}
	}
	public static void FirstLaunch()
	{
		isAutoDrive = true;
		// Going through AddMoney also raises changeMoneyEvent for the starting 200 coins.
		AddMoney(startMoney);
		currentLocation = StartInitialiser.Instance._levelData.levelList[0].changeLocation;
		Prefs.SetIntPrefs(Prefs.currentCar, 0);
		MainMenu.currentCar = 0;
		Prefs.SetIntPrefs(Prefs.firstDaily, 0);
		Prefs.SetIntPrefs(Prefs.activeWeapon, 0);
		Prefs.SetIntPrefs(Prefs.typeMainWeapon, 0);
		Prefs.SetIntPrefs(Prefs.typeSecondWeapon, 0);
		//weapon
		Prefs.SetIntPrefs(Prefs.lockWeapon + "0", 0);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "1", 0);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "2", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "3", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "4", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "5", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "6", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "7", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "8", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "9", 1);
		Prefs.SetIntPrefs(Prefs.lockWeapon + "10", 0);

		Prefs.SetIntPrefs(Prefs.activeLevel, 0);
		Prefs.SetIntPrefs(Prefs.newActiveLevel, 0);
		Prefs.SetFloatPrefs(Prefs.soundVolume, 0.5f);

		Prefs.SetFloatPrefs(Prefs.musicVolume, 0.5f);

		Prefs.SetIntPrefs(Prefs.activeControl, 1);
		Prefs.SetIntPrefs(Prefs.allWeapon, 0);
		Prefs.SetIntPrefs(Prefs.disableAds, 0);
		Prefs.SetIntPrefs(Prefs.fullPack, 0);
		Prefs.SetIntPrefs(Prefs.nonConsInapp1, 0);
		Prefs.SetIntPrefs(Prefs.nonConsInapp2, 0);
		Prefs.SetIntPrefs(Prefs.nonConsInapp3, 0);
		Prefs.SetIntPrefs(Prefs.allCars, 0);
		Prefs.SetIntPrefs(Prefs.firstOpenLeaderboard, 0);
		Prefs.SetIntPrefs(Prefs.allKillEnemiesCount, 0);
	}

	public static void InitCharacteristic()//Записываем характеристики из StartInitialiser
	{
		// A firstInitiate value of 0 means a first run. It is set to 3 before seeding, so seeding
		// runs only once.
		if (Prefs.GetIntPrefs(Prefs.firstInitiate) == 0)//первый запуск игры
		{
			Prefs.SetIntPrefs(Prefs.firstInitiate, 3);
			FirstLaunch();
			MainInitialize();
		}
		else//2 и более запуск
		{
			LoadingInformation();
		}
	}
	public static int GetSpeed(int _car)
	{
		// The car index is appended to the key prefix, so each car keeps its own stat keys.
		return Prefs.GetIntPrefs(Prefs.carSpeed + _car);
	}
	public static int GetHanding(int _car)
	{
		return Prefs.GetIntPrefs(Prefs.carHanding + _car);
	}
	public static int GetArmor(int _car)
	{
		return Prefs.GetIntPrefs(Prefs.carArmor + _car);
	}
	public static int GetDamage(int _car)
	{
		return Prefs.GetIntPrefs(Prefs.carDamage + _car);
	}
	public static int AddMoney(int _val)
	{
		// Reads the balance, adds to it, writes it back, notifies listeners, and returns the
		// stored value. DebetMoney does the same with subtraction.
		Prefs.SetIntPrefs(Prefs.money, Prefs.GetIntPrefs(Prefs.money) + _val);
		SendChangeMoneyEvent();
		return Prefs.GetIntPrefs(Prefs.money);
	}

	public static int DebetMoney(int _val)
	{
		Prefs.SetIntPrefs(Prefs.money, Prefs.GetIntPrefs(Prefs.money) - _val);

		SendChangeMoneyEvent();
		return Prefs.GetIntPrefs(Prefs.money);
	}

	public static int GetMoney()
	{
		int _money = Prefs.GetIntPrefs(Prefs.money);
		return  _money;
	}

	public static int GetPriceSpeed(int _car)
	{
		// Upgrade cost grows with the current level: level 3 costs 300 with the base price of 100,
		// and level 0 costs nothing.
		return price * GetSpeed(_car);
	}

	public static int GetPriceHanding(int _car)
	{
		return price * GetHanding(_car);
	}
	public static int GetPriceArmor(int _car)
	{
		return price * GetArmor(_car);
	}

	public static int GetPriceDamage(int _car)
	{
		return price * GetDamage(_car);
	}

	static void FirstAddCharacteristicOnCar(int _id)//записываем характеристики из CarDataList
	{
		Prefs.SetIntPrefs(Prefs.carSpeed + _id, StartInitialiser.Instance._carData.carList[_id].carSpeed);
		Prefs.SetIntPrefs(Prefs.carDamage + _id, StartInitialiser.Instance._carData.carList[_id].carDamage);
		Prefs.SetIntPrefs(Prefs.carArmor + _id, StartInitialiser.Instance._carData.carList[_id].carArmor);
		Prefs.SetIntPrefs(Prefs.carHanding + _id, StartInitialiser.Instance._carData.carList[_id].carHanding);

		// Lock flags are stored as 1 for locked and 0 for open.
		if (StartInitialiser.Instance._carData.carList[_id].isLock)//закрытый?
			Prefs.SetIntPrefs(Prefs.lockCar + _id, 1);
		else
			Prefs.SetIntPrefs(Prefs.lockCar + _id, 0);

		Prefs.SetIntPrefs(Prefs.colorID + _id, StartInitialiser.Instance._carData.carList[_id].colorId);
	}
	static void FirstAddCharacteristicOnLevel(int _id)
	{
		if (StartInitialiser.Instance._levelData.levelList[_id].isLockLevel)//закрытый?
			Prefs.SetIntPrefs(Prefs.lockLevel + _id, 1);
		else
			Prefs.SetIntPrefs(Prefs.lockLevel + _id, 0);

		if (StartInitialiser.Instance._levelData.levelList[_id].isPassLevel)//пройден?
			Prefs.SetIntPrefs(Prefs.passedLevel + _id, 1);
		else
			Prefs.SetIntPrefs(Prefs.passedLevel + _id, 0);
	}
	static void MainInitialize()//при первом запуске игры, записываем данные
	{
		Prefs.SetIntPrefs(Prefs.countOfCar, StartInitialiser.Instance._carData.carList.Count);
		Prefs.SetIntPrefs(Prefs.countOfLevels, StartInitialiser.Instance._levelData.levelList.Count);
		for (int i = 0; i < StartInitialiser.Instance._carData.carList.Count; i++)
		{
			FirstAddCharacteristicOnCar(i);
		}
		for (int i = 0; i < StartInitialiser.Instance._levelData.levelList.Count; i++)
		{
			FirstAddCharacteristicOnLevel(i);
		}
	}
	/// <summary>
	/// Entries are added by index. For example, a stored count of 3 with 5 cars now seeds only
	/// indexes 3 and 4, then stores 5. A shorter list seeds nothing but still updates the stored
	/// count.
	/// </summary>
	static void LoadingInformation()//если добавляем ещё машины после запуска игры, то подгружаем данные
	{
		if (Prefs.GetIntPrefs(Prefs.countOfCar) != StartInitialiser.Instance._carData.carList.Count)
		{
			for (int i = 0; i < StartInitialiser.Instance._carData.carList.Count; i++)
			{
				if (i > Prefs.GetIntPrefs(Prefs.countOfCar) - 1)
				{
					FirstAddCharacteristicOnCar(i);
				}
			}
			Prefs.SetIntPrefs(Prefs.countOfCar, StartInitialiser.Instance._carData.carList.Count);
		}

		if (Prefs.GetIntPrefs(Prefs.countOfLevels) != StartInitialiser.Instance._levelData.levelList.Count)
		{
			for (int i = 0; i < StartInitialiser.Instance._levelData.levelList.Count; i++)
			{
				if (i > Prefs.GetIntPrefs(Prefs.countOfLevels) - 1)
				{
					FirstAddCharacteristicOnLevel(i);
				}
			}
			Prefs.SetIntPrefs(Prefs.countOfLevels, StartInitialiser.Instance._levelData.levelList.Count);
		}
	}

	public static void SendChangeMoneyEvent()
	{
		// The null check lets money change before any listener has subscribed.
		if (changeMoneyEvent != null)
		{
			changeMoneyEvent();
		}
	}

}
