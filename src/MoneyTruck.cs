/*
 * Destructible truck target for Attack mode; it removes itself in any other mode. Start strips
 * physics from the money pieces and hides them. MakeDamage flashes the truck red, lowers health
 * and updates the bar. At zero or below it records the reward amount and flag, plays a crash
 * sound, raises the Attacked event, swaps the truck for the money, ends the level and stops the
 * timer. Later hits are ignored.
 */
using UnityEngine;

public class MoneyTruck : MonoBehaviour
{
    public static MoneyTruck instance;

    public HealthBar healthBar;

    public int health;

    public int hasMoneyBag;

    public GameObject truck;

    public GameObject money;

    private int curentHealth;

    public bool destroyed;

    private Material mat;

    private void Awake()
    {
        instance = this;
		if(Game.gameMode != GameMode.Attack)
			Destroy(gameObject);
    }

    private void Start()
    {
        curentHealth = health;
        mat = renderer.material;
		
		//disable money physics
		foreach(SphereCollider moneyCollider in money.GetComponentsInChildren<SphereCollider>())
		{
			// Removing both the rigidbody and the collider leaves each money piece without physics
			// when it is shown.
			Destroy(moneyCollider.rigidbody);
			Destroy(moneyCollider);
		}
		
        money.SetActiveRecursively( false );
    }

    public void MakeDamage(int damage)
    {
        if (destroyed)
        {
            return;
        }
        mat.SetColor("_Color", Color.red);
        // ResetColor runs 0.12 seconds later, and every hit schedules its own.
        Invoke("ResetColor", 0.12f);
        curentHealth -= damage;
        // Float division: with health 100 and 30 left, the bar gets 0.3.
        healthBar.UpdateHealthShow((float)curentHealth / (float)health);
        if (curentHealth <= 0)
        {
            destroyed = true;
			RewardsController.moneyFromTruck = hasMoneyBag;
            SoundManger.instance.PlayFX(SoundManger.instance.boxCrash);
            EventManager.Invoke("Attacked");
            RewardsController.isTruckDestroyed = true;
            truck.SetActiveRecursively( false );
            money.SetActiveRecursively( true );
            Game.instance.levelIsDone = true;
            Timer.instance.StopTimer();
        }
    }

    protected void ResetColor()
    {
        mat.SetColor("_Color", Color.white);
    }
}
