using UnityEngine;

public class Pit : MonoBehaviour
{
    private GameObject fade;
    private Transform player;

    [SerializeField]
    private AudioClip pitSound;
    // Start is called before the first frame update
    void Start()
    {
        fade = GameObject.Find("Fade");
        player = GameObject.Find("Player").transform;
    }

    private void OnTriggerEnter2D(Collider2D collision) // Check if player and pit collides
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            fade.GetComponent<Animator>().SetTrigger("Fade"); // Fade when player step on pit
            SoundManager.Instance.Play(pitSound);
            // Damage and the move happen 0.4 s later, once the fade has played. Entering the pit
            // again within that time queues another call, so each entry costs one health.
            Invoke(nameof(MovePlayer), .4f); // Let the fade finish before moving player
        }
    }
    void MovePlayer() {
        player.GetComponent<PlayerHealth>().TakeDamage(1);
        player.position = Door.currentDoorPos; // Move player back to the door
        // Door.currentDoorPos , this is the current door the player is on , the veriable is static 
    }
}
