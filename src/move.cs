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
            // The agent walks the transform to its destination; within a unit of the goal it has
            // arrived.
            if (Vector3.Distance(transform.position, goal.position) < 1f)
            {
                GetComponent<Animation>().Play("HUMAN_IDLE");
                // The upper bound is exclusive, so any of the destinations can be chosen.
                int i = Random.Range(0, destinations.Length);
                goal = destinations[i];
                agent.destination = goal.position;
                Debug.Log("destination = "+i);
            }
        }
    }
}
