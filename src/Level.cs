/*
 * Keeps the current level number and a per-level list of mission checks that decide whether a
 * mission was won. InitCheckers fills the list once, with entry i for level i+1, and callers such
 * as the end-of-level banner index it with the level number minus one. Each check reads game
 * state, such as the bags in the truck or whether the truck was destroyed, according to the mode
 * passed in.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level : MonoBehaviour {
    public delegate bool CheckHandler(GameMode mode);

	private static Level _instance;

	/// <summary>
	/// Shared by every check; a mode with no case in the switch returns whatever the last check
	/// stored here.
	/// </summary>
	private static bool check;
	
	private static int _curentLevelNumber;

    public static List<CheckHandler> missions;

	public static Level instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake ()
	{
		// Only the first Level to wake becomes the instance; later ones leave it unchanged.
		if(Level.instance == null)
		{
			_instance = this;
		}
	}

	public static int curentLevelNumber
	{
		get
		{
			// Any stored value of 0 or less reads as 1, e.g. 0 gives 1 and 4 gives 4; the setter
			// stores the raw value.
			return _curentLevelNumber > 0? _curentLevelNumber : 1;
		}
		set
		{
			_curentLevelNumber = value;
		}
	}

    public static void InitCheckers()
    {
        // Runs once; later calls keep the existing list.
        if(missions != null)
        {
            return;
        }
        missions = new List<CheckHandler>();
        // Five entries, for levels 1 to 5 in order.
        missions.Add(CheckMission1);
        missions.Add(CheckMission2);
        missions.Add(CheckMission3);
        missions.Add(CheckMission4);
        missions.Add(CheckMission5);
    }

    /// <summary>
    /// Robbery and Defend win when the truck holds at least the bags required for the current mode
    /// and level, e.g. 10 needed and 10 in the truck is a win; Attack wins if the truck was
    /// destroyed; Survival always wins.
    /// </summary>
    public static bool CheckMission1(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.Robbery:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Defend:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Attack:
                check = RewardsController.isTruckDestroyed;
                break;

            case GameMode.Survival:
                check = true;
                break;
        }
        return check;
    }

    /// <summary>
    /// Same rules as CheckMission1; the five checks differ only in their slot in the list.
    /// </summary>
    public static bool CheckMission2(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.Robbery:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Defend:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Attack:
                check = RewardsController.isTruckDestroyed;
                break;

            case GameMode.Survival:
                check = true;
                break;
        }
        return check;
    }

    public static bool CheckMission3(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.Robbery:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Defend:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Attack:
                check = RewardsController.isTruckDestroyed;
                break;

            case GameMode.Survival:
                check = true;
                break;
        }
        return check;
    }

    public static bool CheckMission4(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.Robbery:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Defend:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Attack:
                check = RewardsController.isTruckDestroyed;
                break;

            case GameMode.Survival:
                check = true;
                break;
        }

        return check;
    }

    public static bool CheckMission5(GameMode mode)
    {
        switch (mode)
        {
            case GameMode.Robbery:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Defend:
                check = Base.bagsInTruck >= GameCalculator.levels_params[Game.gameMode][Level.curentLevelNumber - 1].bags;
                break;

            case GameMode.Attack:
                check = RewardsController.isTruckDestroyed;
                break;

            case GameMode.Survival:
                check = true;
                break;
        }
        return check;
    }
}
