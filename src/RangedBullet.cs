using UnityEngine;


public class RangedBullet : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
       if (collision.transform.CompareTag("Player")) // get player since bullet is in nested gameobject
        {
            collision.gameObject.GetComponent<PlayerHealth>().TakeDamage(1); // each enemy bullet deals 1 damage
        }
       // The bullet is destroyed on any collision, so enemy bullets never bounce.
       Destroy(gameObject); // destroy bullet if it is on a Player or no
    }
}
