/*
 * Three seconds after start, if a static flag is set, unlocks the tutorial achievement once,
 * through AchievementController on Android and CrystalUnityBasic elsewhere, then clears the flag.
 */
using UnityEngine;
using System.Collections;

public class AchievmentsChecker : MonoBehaviour
{
    public static bool tutrialisdone;
	
	
	IEnumerator Start ()
    {
		yield return new WaitForSeconds(3);
		if(tutrialisdone)
        {
	        Debug.Log("TUTORIAL IS DONE!");
	        if (Application.platform == RuntimePlatform.Android)
	        {
		        AchievementController.UnlockAchievement(AchievementController.skillful);
	        }
	        else
	        {
		        CrystalUnityBasic.Instance.PostAchievement("2422119161", true,"Congratulations! Now you're ready to fight", false, "24221191611");
	        }
			// Clearing it keeps a later start from posting again.
			tutrialisdone = false;
		}
	}
}
