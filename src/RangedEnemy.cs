/*
 * Runs an enemy that faces the object named "Player" and, after a 3 s delay, fires a three-bullet
 * spread at it every 5 s. After each shot it runs away from the player for about 1 s with its
 * rifle child hidden and the Run animation on. If it hits a Wall during that run, it moves out
 * along the wall's contact normal until the run ends.
 */
using System.Collections;
using UnityEngine;

public class RangedEnemy : MonoBehaviour
{
    [SerializeField] float speed = 2;
    public float projectileSpeed = 6;
    public float maxSpread = 2;
    public float spreadRandomness = 0.8f;
    private Transform player;
    private Animator animator;
    private GameObject rifle;

    [SerializeField] GameObject projectile;

    Rigidbody2D rb;
    bool hitWall = false;
    Vector3 oppositeWallDir;
    public float health = 0f;
    private BoxCollider2D bc;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        bc = GetComponent<BoxCollider2D>();
        animator = GetComponent<Animator>();
        player = GameObject.Find("Player").transform;
        rifle = transform.GetChild(0).gameObject;
        StartCoroutine(ShootAtPlayer());
    }

    // Update is called once per frame
    void Update()
    {
        // A 180° turn about y mirrors the enemy to face left; when the x positions are equal, the
        // rotation is left as it is.
        Vector3 difference = transform.position - player.transform.position;
        if (difference.x < 0f)
        {
            transform.rotation = Quaternion.identity;
        }
        else if (difference.x > 0f)
        {
            transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
    }

    IEnumerator ShootAtPlayer() //Should strafe player and shoot the player after every Strafe
    {
        yield return new WaitForSeconds(3);
        while (true)
        {
            GameObject bullet1 = Instantiate(projectile, transform.position, Quaternion.identity);
            GameObject bullet2 = Instantiate(projectile, transform.position, Quaternion.identity);
            GameObject bullet3 = Instantiate(projectile, transform.position, Quaternion.identity);

            Destroy(bullet1, 20);
            Destroy(bullet2, 20);
            Destroy(bullet3, 20);
            bullet1.name = "Bullet";
            bullet2.name = "Bullet";
            bullet3.name = "Bullet";

            Vector3 shootDir = (player.position - transform.position).normalized;

            float x = 0;
            float y = 0;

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

            // The offsets share the signs of the perpendicular, so they only widen the spread.
            // Example: with the enemy at (0,0) and the player at (4,0), shootDir is (1,0), and x
            // and y fall in [-0.8,0]. With x = -0.2 and y = -0.3 the perpendicular is (-0.2,-1.3),
            // so the side bullets aim at (3.6,-2.6) and (4.4,2.6).
            Vector3 spreadPerpendicularShootDir = new Vector3(shootDir.y + x, -shootDir.x + y);

            Vector3 shootDirSpread1 = (player.position + spreadPerpendicularShootDir * maxSpread - transform.position).normalized;
            Vector3 shootDirSpread2 = (player.position - spreadPerpendicularShootDir * maxSpread - transform.position).normalized;

            bullet1.GetComponent<Rigidbody2D>().velocity = shootDir * projectileSpeed;
            bullet2.GetComponent<Rigidbody2D>().velocity = shootDirSpread1 * projectileSpeed;
            bullet3.GetComponent<Rigidbody2D>().velocity = shootDirSpread2 * projectileSpeed;

            // Strafe runs alongside this loop, and its 1 s ends well before the next shot 5 s
            // later.
            StartCoroutine(Strafe());
            yield return new WaitForSeconds(5);
        }
    }

    IEnumerator Strafe()
    {
        animator.SetBool("Run", true);
        float timer = 1;
        rifle.SetActive(false);
        while (timer >= 0)
        {
            if (!hitWall)
            {
                rb.velocity = (transform.position - player.transform.position).normalized * speed;
            }
            else
            {
                // The contact normal is a unit vector, so this push moves at 1 unit per second
                // rather than at speed.
                rb.velocity = oppositeWallDir;
            }
            timer -= Time.deltaTime;
            yield return null;
        }
        rifle.SetActive(true);
        rb.velocity = Vector3.zero;
        // Clearing hitWall lets the next strafe flee from the player again.
        hitWall = false;
        animator.SetBool("Run", false);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Wall")
        {
            hitWall = true;
            oppositeWallDir = collision.contacts[0].normal;
        }
    }
}
