/*
 * Tracks an enemy's health and flashes its sprite red for 0.1 s on each hit. At zero or below, it
 * deactivates the object and adds one crystal. Player bullets deal 25 damage, so the default 100
 * health takes four hits.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField]
    private int health = 100;
    private SpriteRenderer spriteRenderer;

    public int Health { get { return health; } }

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        if (spriteRenderer == null)
        {
            // Falls back to a child's renderer for enemies whose sprite sits below the root
            // object.
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        }
    }
    public void RemoveHealth(int damage)
    {
        health -= damage;
        StartCoroutine(ColorFeedback());
        if (health <= 0)
        {
            Death();
        }
    }

    void Death()
    {
        gameObject.SetActive(false);
        CrystalTracker.crystals += 1;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.transform.CompareTag("PlayerBullet"))
        {
            RemoveHealth(25);
            Destroy(collision.gameObject);
        }
    }

    IEnumerator ColorFeedback()
    {
        spriteRenderer.color = Color.red;
        yield return new WaitForSeconds(0.1f);
        spriteRenderer.color = Color.white;
    }
}
