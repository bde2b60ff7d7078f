/*
 * Keeps a trigger body moving with the object named "Player" by copying its velocity each physics
 * step. It snaps back onto the player whenever the player's body touches layer 9. Dash casts a ray
 * and logs any layer-8 hits without acting on them.
 */
using System.Collections.Generic;
using UnityEngine;

public class DashTriggerMechanics : MonoBehaviour
{
    public Rigidbody2D rb;
    GameObject player;
    private Vector2 initialPosition;
    private Vector2 finalPosition;

    void Start()
    {
        player = GameObject.Find("Player");
        rb = GetComponent<Rigidbody2D>();
    }
    void FixedUpdate()
    {
        rb.velocity = player.GetComponent<PlayerMechanics>().rb.velocity;
        if (player.GetComponent<Rigidbody2D>().IsTouchingLayers(1 << 9))
        {
            transform.position = player.transform.position;
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {

    }

    public void Dash(Vector2 initial, Vector2 final)
    {
        Debug.Log("DashTrigger found");
        List<RaycastHit2D> hits = new List<RaycastHit2D>();
        // final sets only the direction, because this overload casts with no distance limit.
        Physics2D.Raycast(initial, final - initial, new ContactFilter2D(), hits);
        Debug.Log("RayCast completed");
        for (int i = 0; i < hits.Count; i++)
        {
            if (hits[i].collider.gameObject.layer == 8)
            {
                Debug.Log("Enemy hit");
            }
        }
    }
}
