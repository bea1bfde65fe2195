/*
 * Grows a spawned flame in, then keeps its upward speed fixed at 0.7 while its sideways speed
 * loses 5% each physics step. It shrinks from 5 s and is destroyed at 5.5 s.
 */
using UnityEngine;
using DG.Tweening;

public class Fire : MonoBehaviour
{
    Rigidbody rigidbody_;
    Vector3 v;
    float y = 0.7f;
    void Start()
    {
        transform.DOScale(1, 0.5f);
        rigidbody_ = GetComponent<Rigidbody>();
        Destroy(gameObject, 5.5f);
        Invoke("Small", 5);
    }
    void FixedUpdate()
    {
        v = rigidbody_.velocity;
        v.y = y;
        v.x *= 0.95f;
        v.z *= 0.95f;
        rigidbody_.velocity = v;
    }
    void Small()
    {
        transform.DOScale(0, 0.5f);
    }
}
