/*
 * Doubles each listed object's current scale over 0.3 s when TriggerRainbow runs, so every call
 * compounds from the present size.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Rainbow : MonoBehaviour
{
    public List<GameObject> RainBows;

    void Start()
    {

    }

    void Update()
    {

    }

    public void TriggerRainbow()
    {
        foreach (var rainbow in RainBows)
        {
            Vector3 dest = rainbow.transform.localScale * 2f;
            rainbow.transform.DOScale(dest, 0.3f);
        }
    }
}
