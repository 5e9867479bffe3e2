/*
 * Grows the object at a fixed rate and fades its sprites until its scale reaches maxSize, then
 * destroys it.
 */
using UnityEngine;

public class SizeChanger : MonoBehaviour
{
    public SpriteRenderer[] rends;
    Vector3 startSize;
    public float speed = 10f, maxSize = 2;

    void Start()
    {
        startSize = transform.localScale;
    }

    void Update()
    {
        transform.localScale += startSize * speed * Time.deltaTime;
        if (transform.localScale.magnitude >= maxSize)
        {
            Destroy(gameObject);
        }
        if (rends != null)
        {
            foreach (SpriteRenderer s in rends)
            {
                // Alpha falls as scale grows: a start scale of (1,1,1) with maxSize 2 gives about
                // 0.13 from the start.
                s.color = new Color(s.color.r, s.color.g, s.color.b, 1f - transform.localScale.magnitude / maxSize);
            }
        }
    }
}
