/*
 * A zombie version of EnemyOne that plays zombie voices and can lock onto a crystal. While
 * oncrystal is set, LookForTarget does nothing, so the crystal transform stays the target.
 * OnCrystalEnd releases the lock only when the crystal that ends is the current target, then
 * searches again.
 */
using UnityEngine;

public class Zombie : EnemyOne
{
    protected void Start()
    {
        base.Start();
		Voices.PlayRandom(Voices.instance.zWalk);
    }

    private bool oncrystal;

    protected override void LookForTarget()
    {
        if (oncrystal)
            return;

        base.LookForTarget();
    }
	
    private void OnCrystal(object sender)
    {
        oncrystal = true;
        // The sender is cast to Transform, so it must be the crystal's transform.
        target = (Transform)sender;
    }
	
    private void OnCrystalEnd(object sender)
    {
        // Ignores ends from other crystals, so the current lock is kept.
        if(target.Equals(sender))
        {
            oncrystal = false;
            LookForTarget();
        }
    }
	
	protected override void PlayDieSound()
	{
		// Only types 1 and 3 have death clips; any other type plays no death sound.
		switch(type)
		{
			case 1:
				PlayRandomSound(Voices.instance.zDie);	
			break;
			case 3:
				PlayRandomSound(Voices.instance.zDieBig);	
			break;
		}
	}
	
	protected override void PlayFightFX()
	{
		Voices.PlayRandom(Voices.instance.zFight);
	}
	
	private static void PlayRandomSound(AudioClip[] clips)
	{
		// Picks an index below the clip count; the int Range leaves out its max.
		int clipIndex = UnityEngine.Random.Range(0, clips.Length);

		Enemy.soundManager.PlayFX(clips[clipIndex], 0.85f);
	}
}
