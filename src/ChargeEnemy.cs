/*
 * Runs an enemy that homes in on the object named "Player", charges in a straight line from time
 * to time while firing sideways, and on contact damages the player and shoves them away.
 * FixedUpdate steers only while neither isFrozen nor isCharging is set. The charge and knockback
 * coroutines raise those flags so FixedUpdate does not overwrite their velocity. The knockback
 * also sets the player's PlayerMechanics.isFrozen, which keeps the player's own movement from
 * cancelling the push.
 */
using System.Collections;
using UnityEngine;

public class ChargeEnemy : MonoBehaviour
{
    [SerializeField] float walkSpeed = 1.3f;
    [SerializeField] float chargeSpeed = 3f;
    [SerializeField] float knockbackSpeed = 3f;
    [SerializeField] float projectileSpeed = 6f;

    Transform player;
    PlayerHealth playerHealth;
    float currentSpeed;
    Rigidbody2D rb;
    [SerializeField] GameObject projectile;
    bool isFrozen = false;
    bool isCharging = false;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        player = GameObject.Find("Player").transform;
        playerHealth = player.GetComponent<PlayerHealth>();
        currentSpeed = walkSpeed;
        StartCoroutine(ChargeTimer());
    }

    void FixedUpdate()
    {
        if (!isFrozen && !isCharging)
        {
            // The direction is recomputed every physics step, so the walk follows the player at
            // currentSpeed.
            rb.velocity = (player.position - transform.position).normalized * currentSpeed;
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            playerHealth.TakeDamage(1);
            StartCoroutine(KnockBackPlayer());
        }
    }

    IEnumerator KnockBackPlayer()
    {
        isFrozen = true;
        rb.velocity = Vector3.zero;
        float time = 0.3f;
        PlayerMechanics mechanics = player.GetComponent<PlayerMechanics>();
        mechanics.isFrozen = true;
        // The push is reapplied every frame for roughly 0.3 s, at knockbackSpeed, along the
        // current line from this enemy to the player.
        while (time >= 0)
        {
            mechanics.rb.velocity = (player.position - transform.position).normalized * knockbackSpeed;
            time -= Time.deltaTime;
            yield return null;
        }
        mechanics.isFrozen = false;
        //Stunning AI for  a few seconds
        yield return new WaitForSeconds(1f);
        isFrozen = false;
    }

    IEnumerator ChargeTimer()
    {
        // Charges start at 4 s, and each later one begins 7 s after the previous one ends: 4, 13
        // and 22 s and so on, each lasting 2 s.
        yield return new WaitForSeconds(4);
        isCharging = true;
        currentSpeed = chargeSpeed;
        // The charge direction is fixed here, and FixedUpdate leaves it alone while isCharging is
        // true. ShootOnCharge must start after this line because it reads this velocity.
        rb.velocity = (player.position - transform.position).normalized * currentSpeed;
        StartCoroutine(ShootOnCharge());
        yield return new WaitForSeconds(2);
        isCharging = false;
        currentSpeed = walkSpeed;
        while (true)
        {
            yield return new WaitForSeconds(7);
            isCharging = true;
            currentSpeed = chargeSpeed;
            rb.velocity = (player.position - transform.position).normalized * currentSpeed;
            StartCoroutine(ShootOnCharge());
            yield return new WaitForSeconds(2);
            isCharging = false;
            currentSpeed = walkSpeed;
        }
    }

    IEnumerator ShootOnCharge()
    {
        // Vector2.Perpendicular turns the velocity 90° counter-clockwise, and bullets go both ways
        // along that line. If the velocity is zero, the direction is zero and the bullets do not
        // move.
        Vector3 projectileDir = Vector2.Perpendicular(rb.velocity).normalized;

        GameObject bullet1 = Instantiate(projectile, transform.position, Quaternion.identity);
        bullet1.GetComponent<Rigidbody2D>().velocity = projectileDir * projectileSpeed;
        bullet1.name = "Bullet";
        Destroy(bullet1, 20);

        GameObject bullet2 = Instantiate(projectile, transform.position, Quaternion.identity);
        bullet2.GetComponent<Rigidbody2D>().velocity = -projectileDir * projectileSpeed;
        bullet2.name = "Bullet";
        Destroy(bullet2, 20);
        // Three pairs fire, at 0, 1 and 2 s, across the 2 s charge.
        yield return new WaitForSeconds(1);
        GameObject bullet3 = Instantiate(projectile, transform.position, Quaternion.identity);
        bullet3.GetComponent<Rigidbody2D>().velocity = projectileDir * projectileSpeed;
        bullet3.name = "Bullet";
        Destroy(bullet3, 20);

        GameObject bullet4 = Instantiate(projectile, transform.position, Quaternion.identity);
        bullet4.GetComponent<Rigidbody2D>().velocity = -projectileDir * projectileSpeed;
        bullet4.name = "Bullet";
        Destroy(bullet4, 20);

        yield return new WaitForSeconds(1);
        GameObject bullet5 = Instantiate(projectile, transform.position, Quaternion.identity);
        bullet5.GetComponent<Rigidbody2D>().velocity = projectileDir * projectileSpeed;
        bullet5.name = "Bullet";
        Destroy(bullet5, 20);

        GameObject bullet6 = Instantiate(projectile, transform.position, Quaternion.identity);
        bullet6.GetComponent<Rigidbody2D>().velocity = -projectileDir * projectileSpeed;
        bullet6.name = "Bullet";
        Destroy(bullet6, 20);
    }
}
