/*
 * Resets a coin: its Rigidbody is stopped, its BoxCollider disabled and its sprite made opaque
 * white. One second later the sprite fades out over one second and the object is deactivated.
 * Start runs this cycle once, and Reinit can run it again.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Reinit();
    }

    public void Reinit()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<SpriteRenderer>().color = Color.white;
        // Invoke looks the method up by its name string, so renaming ActivateFade breaks this
        // without a compile error.
        Invoke("ActivateFade", 1f);
    }

    private void ActiveCollider()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    private void ActivateFade()
    {
        GetComponent<SpriteRenderer>().DOFade(0f, 1f).OnComplete(() =>
        {
            gameObject.SetActive(false);
        });
    }
}
