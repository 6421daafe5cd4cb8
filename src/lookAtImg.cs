/*
 * Each frame, finds the objects tagged "streetLight" and points up to three indicator images at
 * them. Indicator i follows target i; indicators beyond the number found are hidden. The
 * streetLight script retags lights as "streetLightOn" when they are switched on, so lit lights
 * drop out of this search. lookatImg needs at least three entries, because all three slots are
 * accessed every frame.
 */
using UnityEngine;

public class lookAtImg : MonoBehaviour
{
    public GameObject[] target;
    public GameObject[] lookatImg;
   
    // Update is called once per frame
    void Update()
    {

        target = GameObject.FindGameObjectsWithTag("streetLight");
        if (target != null)
        {
            if(target.Length >= 1)
            {
                lookatImg[0].gameObject.SetActive(true);
                Vector2 direction = target[0].transform.position - lookatImg[0].transform.position;
                // Atan2 gives the direction in degrees, and 45 is subtracted to align the image.
                // For example, a target straight above gives 90, so the rotation is 45.
                float rotateZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                lookatImg[0].transform.rotation = Quaternion.Euler(0, 0, rotateZ - 45f);
            }
            else
            {
                lookatImg[0].gameObject.SetActive(false);
            }
            if (target.Length >= 2)
            {
                lookatImg[1].gameObject.SetActive(true);
                Vector2 direction = target[1].transform.position - lookatImg[1].transform.position;
                float rotateZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                lookatImg[1].transform.rotation = Quaternion.Euler(0, 0, rotateZ - 45f);
            }
            else
            {
                lookatImg[1].gameObject.SetActive(false);
            }
            if (target.Length >= 3)
            {
                lookatImg[2].gameObject.SetActive(true);
                Vector2 direction = target[2].transform.position - lookatImg[2].transform.position;
                float rotateZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
                lookatImg[2].transform.rotation = Quaternion.Euler(0, 0, rotateZ - 45f);
            }
            else
            {
                lookatImg[2].gameObject.SetActive(false);
            }


        }
    }
}
