/*
 * Pulses a renderer's material between black and gray while this object's step is current. Start
 * destroys the object at once unless the game is in inmode. Otherwise it counts listenAction
 * events, and the pulse runs when the count equals pulseStep, or from the start when pulseStep is
 * 0. Any other count clears doimpulse, so the running coroutine ends after its current cycle and
 * destroys the object.
 */
using UnityEngine;
using System.Collections;

public class Pulsar : MonoBehaviour {

    public int pulseStep = 0;
    private int counter = 0;
    public GameMode inmode;
    public string listenAction;
    public Renderer render;
    private Material mat;
    public float impulseSpeed;
    private WaitForSeconds pause;
    private bool doimpulse;

	
    // Use this for initialization
    void Start()
    {		
        if (Game.gameMode != inmode)
        {
            Destroy(gameObject);
            return;
        }
        // One WaitForSeconds is reused for every half-cycle, so each colour lerp and each pause
        // last impulseSpeed seconds.
        pause = new WaitForSeconds(impulseSpeed);

        mat = render.material;
        counter = 0;

        if (pulseStep == 0)
        {
            doimpulse = true;
            StartCoroutine(ImpulseTheMaterial(Color.black, Color.gray, mat));
        }

        EventManager.AddListener(listenAction, OnChangeState);
    }

    private void OnChangeState()
    {
        counter++;
        // Example with pulseStep 2: the first event sets counter to 1 and nothing starts, and the
        // second starts pulsing. The third clears doimpulse, so the object is destroyed after its
        // current black-gray-black cycle.
        if (counter == pulseStep)
        {
            doimpulse = true;
            StartCoroutine(ImpulseTheMaterial(Color.black, Color.gray, mat));
        }
        else
        {
            doimpulse = false;
        }
    }

    private void OnDisable()
    {
        EventManager.RemoveListener(listenAction, OnChangeState);
    }

    private IEnumerator ImpulseTheMaterial(Color from, Color to, Material mat)
    {		
        // doimpulse is only checked between full cycles, so a stop request still lets both
        // half-cycles finish.
        while (doimpulse)
        {	
			StartCoroutine(Mathfx.LerpColor (from, to, impulseSpeed, mat, to));
			yield return pause;
			
			StartCoroutine (Mathfx.LerpColor (to, from, impulseSpeed, mat, from));			
			yield return pause;
        }

        Destroy(gameObject);
    }		
	
}
