/*
 * Runs a boss that paces left and right along its own right axis while chaining attacks without
 * end. Start launches the pacing coroutine and the first attack. Each attack coroutine calls
 * StartRandomAttack when it finishes, so one attack follows another. An attack is either three
 * aimed three-bullet volleys or a batch of mines at random points in a fixed box.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossEnemy : MonoBehaviour
{
    [SerializeField] Transform player;
    Rigidbody2D rb;
    public float idleSpeed = 5;
    public float projectileSpeed = 6;
    public float maxSpread = 2;
    public float spreadRandomness = 0.8f;
    [SerializeField] GameObject bullet;
    [SerializeField] GameObject mine;
    [SerializeField] GameObject shuriken;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(IdleMovement());
        StartRandomAttack();
    }

    IEnumerator IdleMovement() //Boss runs around the left and right sides of the map
    {
        while (true)
        {
            // Velocity is set only at each switch, so at the default idleSpeed the boss covers
            // about 10 units each way.
            rb.velocity = transform.right * idleSpeed;
            yield return new WaitForSeconds(2);
            rb.velocity = -transform.right * idleSpeed;
            yield return new WaitForSeconds(2);
        }
    }

    IEnumerator BulletShot()
    {
        yield return new WaitForSeconds(5);
        for (int i = 0; i < 3; i++)
        {
            GameObject bullet1 = Instantiate(bullet, transform.position, Quaternion.identity);
            GameObject bullet2 = Instantiate(bullet, transform.position, Quaternion.identity);
            GameObject bullet3 = Instantiate(bullet, transform.position, Quaternion.identity);

            Destroy(bullet1, 20);
            Destroy(bullet2, 20);
            Destroy(bullet3, 20);

            bullet1.name = "Bullet";
            bullet2.name = "Bullet";
            bullet3.name = "Bullet";

            Vector3 shootDir = (player.position - transform.position).normalized;

            float x = 0;
            float y = 0;

            // The random offsets share the signs of the perpendicular (shootDir.y, -shootDir.x),
            // so they only lengthen it. Example: with the player straight below, shootDir is
            // (0,-1), and x and y both fall in [-0.8,0]. With x = -0.5 and y = -0.2 the
            // perpendicular is (-1.5,-0.2), and maxSpread 2 aims the side bullets at the player ±
            // (-3,-0.4).
            if (shootDir.y > 0)
            {
                x = Random.Range(0, spreadRandomness);
            }
            else
            {
                x = Random.Range(-spreadRandomness, 0);
            }

            if (-shootDir.x > 0)
            {
                y = Random.Range(0, spreadRandomness);
            }
            else
            {
                y = Random.Range(-spreadRandomness, 0);
            }

            Vector3 spreadPerpendicularShootDir = new Vector3(shootDir.y + x, -shootDir.x + y);

            Vector3 shootDirSpread1 = (player.position + spreadPerpendicularShootDir * maxSpread - transform.position).normalized;
            Vector3 shootDirSpread2 = (player.position - spreadPerpendicularShootDir * maxSpread - transform.position).normalized;

            bullet1.GetComponent<Rigidbody2D>().velocity = shootDir * projectileSpeed;
            bullet2.GetComponent<Rigidbody2D>().velocity = shootDirSpread1 * projectileSpeed;
            bullet3.GetComponent<Rigidbody2D>().velocity = shootDirSpread2 * projectileSpeed;

            // With the 5 s lead-in and three 3 s gaps, this attack lasts about 14 s before the
            // next one is picked.
            yield return new WaitForSeconds(3);
        }
        StartRandomAttack();

    }

    IEnumerator MineAttack()
    {
        yield return new WaitForSeconds(8);
        for (int i = 0; i < 4; i++)
        {
            // With this box, mines land at x in [-10,10] and y in [-4.25,2.25], wherever the boss
            // or player is.
            Instantiate(mine, RandomPointInBox(new Vector2(0, -1), new Vector2(20, 6.5f)), Quaternion.identity);
        }
        StartRandomAttack();
    }

    void StartRandomAttack()
    {
        // With two int arguments, Random.Range excludes the maximum, so the result is 0 or 1, and
        // each value leads to one attack.
        float randomNum = Random.Range(0, 2);
        if (randomNum == 0)
        {
            StartCoroutine(BulletShot());
        }
        else if (randomNum == 1)
        {
            StartCoroutine(MineAttack());
        }
        else
        {
            Debug.LogError("Something wrong with boss enemy");
        }
    }

    Vector2 RandomPointInBox(Vector2 center, Vector2 size)
    {
        return center + new Vector2(
            (Random.value - 0.5f) * size.x,
            (Random.value - 0.5f) * size.y
        );
    }
}
