/*
 * Mouse input drives ObjectPools here: the middle button spawns player at the origin through
 * SwpanObject. The left and right buttons spawn players[0] or players[1] through SwpanObject2 and
 * start the pool's IEDestory2 coroutine on each with 5f.
 */
using UnityEngine;

public class ObjectPollsTest : MonoBehaviour {


    public GameObject player;
    /// <summary>
    /// Must hold at least two prefabs, because index 1 is read on a right click.
    /// </summary>
    public GameObject[] players;

   
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetMouseButtonDown(2))
        {
            GameObject tmpGo = ObjectPools.GetInstance().SwpanObject(player, Vector3.zero, Quaternion.identity);
        }

        if (Input.GetMouseButtonDown(0))
        {
            GameObject tmpGo = ObjectPools.GetInstance().SwpanObject2(players[0]);
            StartCoroutine(ObjectPools.GetInstance().IEDestory2(tmpGo, 5f));
        }

        if (Input.GetMouseButtonDown(1))
        {
            GameObject tmpGo = ObjectPools.GetInstance().SwpanObject2(players[1]);
            StartCoroutine(ObjectPools.GetInstance().IEDestory2(tmpGo, 5f));
        }
    }
   
}
