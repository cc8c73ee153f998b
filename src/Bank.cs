/*
 * In Defend mode, drops a pooled money bag at the bank's position every two seconds, unless
 * something on layer 13 already lies within radius one. The loop starts or stops on the
 * GameStarted event, and the listener is removed on disable.
 */
using UnityEngine;
using System.Collections;

public class Bank : MonoBehaviour
{
    public GameObject bagPrefab;

    public float maxAtTime;
	
	/// <summary>
	/// One cached wait object reused by every pass of the loop.
	/// </summary>
	WaitForSeconds pause = new WaitForSeconds(2);

    public static Bank instance;

	void Awake ()
    {
        instance = this;
        EventManager.AddListener("GameStarted", StartIt);
	}
	
    public void StartIt()
    {
        if(Game.gameMode == GameMode.Defend)
        {
            StartMakeMoney();
        }
        else
        {
            // Other modes halt invoked methods and coroutines, including a loop left from an
            // earlier Defend start.
            CancelInvoke();
            StopAllCoroutines();
        }
    }

    private void StartMakeMoney()
    {
        StartCoroutine_Auto(MakeMoney());
    }

    private void StoptMakeMoney()
    {
		StopAllCoroutines();
    }

    private IEnumerator MakeMoney()
    {
        while (true)
        {
            // The mask 1 << 13 selects only that layer; an empty result means the spot is clear.
            var hits = Physics.OverlapSphere(transform.position, 1, 1 << 13);//со слоем кристалла начинается 13
            if (hits.Length == 0)
            {
                GameObject go = ObjectPoolManager.CreatePooled(this.bagPrefab, this.transform.position, Quaternion.identity);
                go.GetComponent<MoneyBag>().Init();
            }
			
			yield return pause;
        }		
    }

    void OnDisable()
    {
        EventManager.RemoveListener("GameStarted", StartIt);
    }
}
