/*
 * Singleton, set in Awake, that hands out pooled coins after calling Reinit on each.
 */
using UnityEngine;

public class PoolingCoins : MonoBehaviour
{
    public static PoolingCoins instance;

    public ObjectPool CoinPool;

    void Awake()
    {
        instance = this;
    }

    public GameObject GetCoin()
    {
        var coin = CoinPool.GetNext().GetComponent<Coin>();
        coin.Reinit();
        return coin.gameObject;
    }
}
