/*
 * Tracks the base's money bags and the count shown on the HUD. Init, called after Awake, collects
 * child MoneyBags: in Defend mode it registers and counts each one, and in other modes it destroys
 * them. In Endless mode it disables the component instead. Enemies ask GetNearestBag for a free
 * bag, and SetBagIsOutOfgame removes a bag, flagging the base as empty once none remain. The
 * static bagsInTruck is raised by BagReturned and lowered by SetBagIsStolen, and it sets the HUD
 * figure.
 */
using UnityEngine;
using System.Collections.Generic;


public class Base : MonoBehaviour
{
    public static int bagsInTruck = 0;

    MoneyBag[] _basePieces;

    public int totalBags = 0;

    public static float radius;

    public Vector3 center;
	
	private List<MoneyBag> bags;

    SphereCollider _collider;

    public static Base instance;
	
	int length; //чтобы больше не считалось

    void Awake ()
    {
        instance = this;
        // Static fields outlive a scene, so Awake resets them.
        bagsInTruck = 0;
        radius = 6f;
        _collider = collider as SphereCollider;
        center = transform.position;
        bags = new List<MoneyBag>();
    }

    public void Init()
    {		
        if(Game.gameMode == GameMode.Endless)
        {
            enabled = false;
            return;
        }
        Debug.Log("Base was inited");
        _basePieces = GetComponentsInChildren<MoneyBag>();
		length = _basePieces.Length;

        for(int i = 0; i < length; i++)
        {
            MoneyBag _piece = _basePieces[i];
            if(Game.gameMode == GameMode.Defend)
            {
                AddBag(_piece);
                // Each starting bag counts as returned, so after the loop the HUD figure equals
                // the number of child bags.
                BagReturned();
                _piece.Init();
                _piece.isInBase = true;
            }
            else
            {
                Destroy(_piece.gameObject);
            }     
        }
        HUDController.instance.SetBagCount(bags.Count);
    }

    /// <summary>
    /// Replaces the list outright with the caller's list; totalBags keeps its value and is what
    /// gets shown.
    /// </summary>
    public void Resume(List<MoneyBag> _bags)
    {
        Debug.Log("base was resumed");
		bags = _bags;
		HUDController.instance.SetBagCount(totalBags);
    }

    //PUBLIC METODS
    MoneyBag nearestBag;
    float distance;
    float _d;
    public MoneyBag GetNearestBag(Vector3 from)
    {
        // The starting threshold is compared with squared distance, so only bags nearer than 10
        // units qualify: a bag 9 units away gives 81 and can be picked, one 11 away gives 121 and
        // cannot. Null means none qualified.
        distance = 100;
        nearestBag = null;
		length = bags.Count;
        for (int i = 0; i < length; i++)
        {
            _d = (from - bags[i].bag.position).sqrMagnitude;
            // Busy bags are skipped even when nearer.
            if(_d < distance && !bags[i].isBusy)
            {
                nearestBag = bags[i];
                distance = _d;
            }
        }
        return nearestBag;
    }
	
    public void SetBagIsOutOfgame(MoneyBag bag)
    {
        totalBags--;
        // Remove on a bag not in the list does nothing, but totalBags has already dropped.
        bags.Remove(bag);
        if (bags.Count == 0)
        {
            Game.instance.baseIsEmpty = true;
        }
    }

    public void SetBagIsStolen()
    {
        bagsInTruck--;
        EventManager.Invoke("BagStolen");
        HUDController.instance.SetBagCount(bagsInTruck);
    }
	
	public List<MoneyBag> GetAllBagsInGame(){
		// Returns the live list, so callers' changes alter the base's own state.
		return bags;
	}
	
	public void BagReturned()
	{
		bagsInTruck++;
		HUDController.instance.SetBagCount(bagsInTruck);
	}
	
	public void AddBag(MoneyBag bag)
	{
		bags.Add(bag);
		bag.isInGame = true;
		totalBags++;
	}
}
