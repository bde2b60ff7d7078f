using UnityEngine;

public class PlayerSprite : MonoBehaviour
{
    private PlayerMechanics mechanics; // axis of player
    private Animator animator; // animator

    // Start is called before the first frame update
    void Start()
    {
        mechanics = GetComponent<PlayerMechanics>();
        animator = GetComponent<Animator>(); // assinging veriables


       
    }

    // Update is called once per frame
    void Update()
    {
        // Horizontal input always wins. The up and down animations play only when horizontal is
        // exactly 0.
        if (mechanics.horizontal > 0) // going to the right
        {
            animator.Play("PlayerRun"); // playerRun animation
            transform.rotation = Quaternion.identity; // no rotation on transform
        }

        if (mechanics.horizontal < 0) // going to the left
        {
            animator.Play("PlayerRun"); // playerRun animation
            // A 180° turn around Y mirrors the whole object and its children, not only the sprite.
            transform.rotation = Quaternion.Euler(0, 180, 0); // flip the sprite to face the other way
        }

        if (mechanics.vertical < 0 && mechanics.horizontal == 0) // going down
        {
            animator.Play("PlayerRunDown"); // play playerRun down animation
            transform.rotation = Quaternion.identity; // no rotation on transform
        }

        if (mechanics.vertical > 0 && mechanics.horizontal == 0) // going up
        {
            animator.Play("PlayerRunUp"); // play up animation
            transform.rotation = Quaternion.identity; // no rotation on transform
        }

        // Idle keeps the last rotation, so the player still faces left after stopping.
        if (mechanics.vertical == 0 && mechanics.horizontal == 0) // not moving
        {
            animator.Play("PlayerIdle"); // play player idle animation
        }
    }
}
