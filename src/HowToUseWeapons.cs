/*
 * After initTime seconds it freezes the game and shows two GUI hints scaled to the screen height.
 * After showTime seconds it unfreezes, saves ExtraUsed and destroys the hints and itself.
 */
using UnityEngine;

public class HowToUseWeapons : MonoBehaviour {

    // VARIABLES

    public static HowToUseWeapons instance;
    public int initTime, showTime;
    public Transform useSec, selectSec;
    private Transform use, sel;

    // METHODS

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization [Start]

    void Start()
    {
        Invoke("ShowUseWeapons", initTime);
    }

    // METHODS

    public void ShowUseWeapons()
    {

        EventManager.Invoke("FreezGame", true);
        Game.gameFreezed = true;

        use = Instantiate(useSec) as Transform;
        sel = Instantiate(selectSec) as Transform;

        // The scale is relative to a 320-pixel height: 480 gives 1.5, and 1080 gives 3.375,
        // clamped to 2.
        float r = Mathf.Clamp(Screen.height / 320f, 0f, 2f);

        AdjustResolution(use.guiTexture, r);
        AdjustResolution(sel.guiTexture, r);

        Invoke("HideUseWeapons", showTime);

    }

    public void HideUseWeapons()
    {

        // This drops the pending timed call, so hiding early does not run a second time.
        CancelInvoke();
        instance = null;

        EncryptedPlayerPrefs.SetInt("ExtraUsed", 1);

        EventManager.Invoke("FreezGame", false);
        Game.gameFreezed = false;

        if (use) Destroy(use.gameObject);
        if (sel) Destroy(sel.gameObject);

        Destroy(this.gameObject);
    }

    private void AdjustResolution(GUITexture obj, float ratio)
    {
        // Position and size are scaled together, so the hint keeps its proportions.
        obj.pixelInset = new Rect(obj.pixelInset.x * ratio, obj.pixelInset.y * ratio, obj.pixelInset.width * ratio, obj.pixelInset.height * ratio);
    }
}
