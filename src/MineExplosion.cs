/*
 * Deals 12 damage to the player when it enters the trigger; Destroy removes the explosion object.
 */
using UnityEngine;

public class MineExplosion : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            collision.GetComponent<PlayerHealth>().TakeDamage(12);
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
