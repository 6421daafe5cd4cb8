/*
 * Lets the player drop through this tilemap: pressing the down arrow turns off its collider for
 * 0.3 seconds, then turns it back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

public class VerticalPlatform : MonoBehaviour
{
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            StartCoroutine("FallTimer");
        }
    }

    IEnumerator FallTimer()
    {
        this.GetComponent<TilemapCollider2D>().enabled = false;
        yield return new WaitForSeconds(0.3f);
        this.GetComponent<TilemapCollider2D>().enabled = true;
    }
}
