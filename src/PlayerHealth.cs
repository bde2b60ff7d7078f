using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PlayerHealth : MonoBehaviour
{
    /// <summary>
    /// Health is static, so it carries across scene loads and is shared by every instance. It goes
    /// back to 5 only on death.
    /// </summary>
    public static int health = 5; // set health at 5
    private GameObject healthBar; // used for display
    private SpriteRenderer spriteRenderer; // used for flashes red when taking damager
    public AudioClip deathClip;

    private GameObject fade;
    // Start is called before the first frame update
    void Start()
    {
        healthBar = GameObject.Find("HealthBar");
        // When a scene starts, the slider shows the carried-over health, not 5.
        healthBar.GetComponent<Slider>().value = health; // modify healthbar 

        spriteRenderer = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>(); // used to flash color feedback

        fade = GameObject.Find("Fade"); 
    }
    public void TakeDamage(int damage) // function to take decrement the health
    {
        health -= damage; // decrement integer health by the amount of damage given
        healthBar.GetComponent<Slider>().value = health; // health bar will modified on how much the player has left

        StartCoroutine(PlayerColorFeedback()); // color feedback

        // Every hit taken while health is at or below 0, before the restart runs, queues another
        // death sound and restart.
        if (health <= 0) // is the player dead
        {
            fade.GetComponent<Animator>().SetBool("Fade",true); // fade when dying
            SoundManager.Instance.Play(deathClip);
            Invoke(nameof(PlayerDeathRestart), .4f); // let the animator finish , before getting rid of player
        }
    }

    public float GetHealth() // getter function
    {
        return health;
    }
    /// <summary>
    /// Trigger hits land here, and solid hits go through RangedBullet. Both paths deal 1 damage.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision) // Check when player damage colliders with enemy bullet
    {
        if (collision.gameObject.tag == "EnemyBullet")
        {
            TakeDamage(1); // 1 is standard for all enemy bullets so the player is going to always be taking damage one at time
        }
    }

    IEnumerator PlayerColorFeedback() // color feedback taking damage process
    {
        spriteRenderer.color = Color.red; // set color
        // Each hit starts its own 0.1 s flash. When hits overlap, the first flash to finish sets
        // the colour back to white.
        yield return new WaitForSeconds(.1f);
        spriteRenderer.color = Color.white; // set back to white
    }

    void PlayerDeathRestart() // restart level , and player back to beggining(Static)
    {
        health = 5; // health back to 5 
        SceneManager.LoadScene(Key.sceneNumber); // load scene back to beggining , sceneNumber refers to static int stored in Key
        transform.position = Key.respawnPoint; // move player to respown(beggining)
    }
}
