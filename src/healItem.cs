/*
 * Heals a Player who overlaps it and is below MaxHp, then destroys itself. At full health it stays
 * in place.
 */
using UnityEngine;

public class healItem : MonoBehaviour
{
    public float healAmount;
    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            Player_Origin player = collision.GetComponent<Player_Origin>();
            // Because this runs on every stay, a player who lost health while standing on the item
            // is healed at once.
            if (player.curHp != player.MaxHp)
            {
                player.RestoreHP(healAmount);
                Destroy(this.gameObject);
            }
        }
    }
}
