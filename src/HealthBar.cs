/*
 * Shows health as a bar whose x scale eases toward the last given fraction and whose colour blends
 * from red at 0 to green at 1. UpdateHealthShow sets the target and colour at once, and Update
 * moves the shown value one step toward it each frame.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Transform bar;

    private float health_lerp = 1f;

    private float health_cur = 1f;

    private float health_lerp_speed = 6f;

    private Material mat;

    private float defScale;

    private Vector3 curentScale;

    private Vector3 firstScale;

    private void Awake()
    {
        mat = bar.renderer.material;
        firstScale = bar.localScale;
    }

    private void Start()
    {
        bar.localScale = firstScale;
        curentScale = firstScale;
        defScale = curentScale.x;
    }

    private void Update()
    {
        // Exact equality ends the work only once the lerp lands on the target; until then Update
        // keeps rescaling.
        if (health_lerp == health_cur)
        {
            return;
        }
        // Covers 6 times deltaTime of the remaining gap: at 60 fps going from 1 to 0.5, the first
        // frame shows 0.95.
        health_lerp = Mathf.Lerp(health_lerp, health_cur, health_lerp_speed * Time.deltaTime);
        curentScale.x = defScale * health_lerp;
        bar.localScale = curentScale;
    }

    public void UpdateHealthShow(float percent)
    {
        health_cur = percent;
        mat.SetColor("_Color", Color.Lerp(Color.red, Color.green, percent));
    }
}
