/*
 * Bobs the object up and down by Length around y = -1, with x held at 0; one cycle takes 2π/Speed
 * seconds.
 */
using UnityEngine;

public class LogoAnim : MonoBehaviour
{
    public float Speed;
    public float Length;

    float move;
    void Update()
    {
        move += Time.deltaTime * Speed;
        float posY = Mathf.Sin(move) * Length;
        transform.position = new Vector2(0,posY - 1);
    }
}
