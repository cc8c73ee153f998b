/*
 * Moves the player over the ground from joystick input and takes damage that enemies send,
 * updating the HUD, playing a hurt or death sound and setting Game's playerIsDead when health
 * reaches zero. Awake publishes the static instance, derives health and speed through
 * GameCalculator and subscribes to FreezGame, which OnDestroy unsubscribes. Update does nothing
 * while the player is frozen or dead.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
	public static PlayerController instance;
	public static bool isImmortal;
	
	public Transform shadow;
	public Renderer render;
	public Transform crossfire;
	public Joystick moveJoystick;
	public int baseHealth = 100;
	public float baseSpeed = 4;
	
	[HideInInspector]
	public int health;
	[HideInInspector]
	public int maxHealth;
	private float speed;
	private bool isFreezed;
	private bool isDead;
	
	void Awake()
	{
		instance = this;
		isImmortal = false;
		maxHealth = GameCalculator.PlayerHealth(baseHealth);
		health = maxHealth;
		speed = GameCalculator.PlayerSpeed(baseSpeed);
		EventManager.AddListener("FreezGame", OnFreez);
	}
	
	void Update()
	{
		if(isFreezed || isDead || !moveJoystick)
			return;
		Vector2 dir = moveJoystick.position;
		// Joystick x and y drive world x and z, and deltaTime makes speed a per-second rate.
		transform.position += new Vector3(dir.x, 0, dir.y) * speed * Time.deltaTime;
	}
	
	void OnFreez(object isFreez)
	{
		Freez((bool)isFreez);
	}
	
	public void Freez(bool isFreez)
	{
		isFreezed = isFreez;
	}
	
	/// <summary>
	/// Receiver of the enemies' SendMessage("Damage", damage).
	/// </summary>
	public void Damage(int damage)
	{
		if(isImmortal || isDead)
			return;
		// With 30 health and 50 damage, health clamps to 0; the clamp also caps health at
		// maxHealth.
		health = Mathf.Clamp(health - damage, 0, maxHealth);
		EventManager.Invoke("PlayerAttacked", damage);
		HUDController.instance.SetHealth((float)health / maxHealth);
		if(health == 0)
		{
			isDead = true;
			PlaySound(SoundManger.instance == null ? null : SoundManger.instance.playerDie);
			Game.instance.playerIsDead = true;
		}
		else
		{
			PlaySound(SoundManger.instance == null ? null : SoundManger.instance.playerDamage);
		}
	}
	
	static void PlaySound(SoundFX fx)
	{
		if(fx != null && fx.clip != null)
		{
			SoundManger.instance.PlayFX(fx);
		}
	}
	
	void OnDestroy()
	{
		EventManager.RemoveListener("FreezGame", OnFreez);
	}
}
