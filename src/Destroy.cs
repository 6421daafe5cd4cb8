/*
 * Removes its object after a delay that is either fixed or drawn at random between the two bounds,
 * both ends included.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{
    public enum Type { one, random };
    public Type type;
    public float one_t;
    public float random_t1;
    public float random_t2;
    void Start()
    {
        if(type == Type.one)
            Destroy(gameObject, one_t);
        if(type == Type.random)
            Destroy(gameObject, Random.Range(random_t1, random_t2));
    }
}
