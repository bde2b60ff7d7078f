using UnityEngine;


public class SwordCollision : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Every collider on layer 8 must carry EnemyHealth. Each trigger entry removes 5.
        if (collision.gameObject.layer == 8) // enemy check
        {
            collision.GetComponent<EnemyHealth>().RemoveHealth(5); // remove 5 health from the enemy
        }
    }

}
