using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class move : MonoBehaviour {
    public Transform[] destinations;

    public Transform goal;

    /// <summary>
    /// Static, so setting it to false stops the loop on every instance.
    /// </summary>
    public static bool rand;
    NavMeshAgent agent;
    // Use this for initialization
    void Start () {
        agent = GetComponent<NavMeshAgent>();
        agent.destination = goal.position;
        GetComponent<Animation>().Play("HUMAN_WALK");
        rand = true;
        StartCoroutine(randomDestination());
	}



    private IEnumerator randomDestination()
    {
        while (rand) 
        {
            // A zero wait resumes roughly every frame.
            yield return new WaitForSeconds( 0.0f); 
            Debug.Log("randomDestination");
            if (agent.destination == goal.position)
            {
                GetComponent<Animation>().Play("HUMAN_IDLE");
                // The upper bound is exclusive, giving 0 to 3, so destinations needs at least four
                // entries.
                int i = Random.Range(0, 4);
                goal = destinations[i];
                agent.destination = goal.position;
                Debug.Log("destination = "+i);
            }
        }
    }
}
