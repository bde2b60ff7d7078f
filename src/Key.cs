/*
 * Keys are remembered by id in a static array, so a key already taken stays hidden when its scene
 * reloads; id must be 0, 1 or 2. Pickup also records the player's position and the current scene
 * as the respawn point and counts the key in Door.keysCollected.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Key : MonoBehaviour
{
    public static Vector2 respawnPoint = new Vector2(0, -2);
    public static int sceneNumber = 1;

    public static bool[] keysDestroyed = new bool[3];
    public int id;

    public AudioClip keyPickup;

    private void Start()
    {
        if (keysDestroyed[id] == true)
        {
            this.gameObject.SetActive(false);
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            SoundManager.Instance.Play(keyPickup);
            keysDestroyed[id] = true;
            respawnPoint = collision.gameObject.transform.position;
            Door.keysCollected++;
            sceneNumber = SceneManager.GetActiveScene().buildIndex;
            this.gameObject.SetActive(false);
        }
    }

}
