using UnityEngine;

public class PlayerBullet : MonoBehaviour
{
    private float timesRicocheted; // ricochet counter
    [SerializeField]
    private int maxRicochet; // max ricochet , after that destroy the bullet
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Wall"))
        {
            timesRicocheted++;
            // With maxRicochet 2, the bullet survives two wall hits and is destroyed on the third.
            if (timesRicocheted > maxRicochet)
            {
                Destroy(gameObject); // destroy the bullet after max ricochet
            }
        }
        if (collision.gameObject.CompareTag("EnemyBullet")) 
        {
            Destroy(collision.gameObject); // destroy the enemy bullet on collision
        }
    }
}
