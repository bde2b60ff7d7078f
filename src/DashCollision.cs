/*
 * Child trigger of the player that takes 15 health from any layer-8 collider it touches while the
 * parent's PlayerMechanics is dashing.
 */
using UnityEngine;

public class DashCollision : MonoBehaviour
{
    PlayerMechanics mechanics;
    void Start()
    {
        mechanics = transform.parent.GetComponent<PlayerMechanics>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (mechanics.dashing)
        {
            if (collision.gameObject.layer == 8)
            {
                collision.GetComponent<EnemyHealth>().RemoveHealth(15);
            }
        }
    }
}
