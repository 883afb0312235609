/*
 * Shakes the object's scale with DOTween every 5 seconds. The integer start offset of 0–2 staggers
 * objects, so the first shake comes after 3–5 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class Comm_AniBtn : MonoBehaviour
{
    private float counter;
    void Start()
    {
        counter = Random.Range(0, 3);
    }

    // Update is called once per frame
    void Update()
    {
        counter += Time.deltaTime;
        if (counter >= 5f)
        {
            counter = 0;
            transform.DOShakeScale(4, 0.1f, 5);
        }
    }
}
