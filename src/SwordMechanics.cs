using System.Security;
using UnityEngine;

public class SwordMechanics : MonoBehaviour
{
    public GameObject player; // grab player, move the swipe of the gameobject to the transform to be in a static position where the player currently is
    public Animator animator; // animator
    public GameObject swordSwipe; // swipe animate
    public float speedMultiplier = 5; // this will set the speed of the swipe animation
    public float swipeDuration = 1f; // this is the length of the swipe effects
    /// <summary>
    /// The timer starts above 0, so the first 0.2 s run the swipe branch. Because hasSwiped starts
    /// true, that opening window plays no sound or animation.
    /// </summary>
    private float timer = .2f; // swipe timer

    [SerializeField]
    private PlayerMechanics mechanics; // axis movement of the player
    [SerializeField]
    private SpriteRenderer sr; // cicrlet attached to the player , highlighting the attack radius
    [SerializeField]
    private AudioClip slash;
    private bool hasSwiped; // to make sure we don't continuously play the slash sound over and over

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>(); // grab animator component
        swordSwipe = GameObject.Find("Sword Swipe"); // cache sword swipe
        player = GameObject.Find("Player"); // cache player
        mechanics = player.GetComponent<PlayerMechanics>();
        sr = GetComponent<SpriteRenderer>(); // grab spriterendered

        hasSwiped = true; // hasSwiped has been set true and we want the player to swipe so wrap this in an if to prevent swipes when hasSwiped has been set false
    }
    
    // Update is called once per frame
    void Update()
    {
        if(Input.GetMouseButtonDown(0)) // check if left click is used
        {
            // The click frame only resets the timer, and the swipe starts on the next frame.
            // Clicking during a swipe extends it without replaying the sound, because hasSwiped
            // stays true until the timer runs out.
            timer = .2f; // if left click is clicked then set timer at .2f

        }
        else if(timer > 0) // if left click key is not clicked then check if the time is above 0
        {
            if (!hasSwiped)
            {
                sr.enabled = true;
                // Horizontal input wins over vertical. With no input, no animator bool is set, yet
                // the circle shows and the sound still plays.
                if (mechanics.horizontal != 0) // if not going up or down or if neither key is being clicked go behind set the swipe bool in the animator to true
                {
                    animator.SetBool("Swipe", true);
                }
                else if (mechanics.vertical < 0) // if going down then the animator will activate the down swipe part of the code
                {
                    animator.SetBool("SwipeDown", true);
                }
                else if (mechanics.vertical > 0)// if going up then the animator will activate the up swipe part of the code
                {
                    animator.SetBool("SwipeUp", true);
                }
                SoundManager.Instance.Play(slash);
                hasSwiped = true;
            }
            
            swordSwipe.SetActive(true); // access the swipe part of the sword object
            // This runs about 0.2 s of frames, around 12 at 60 fps.
            timer -= Time.deltaTime;    // minus time from sword swipe so the timer can be less when checked above in if statement
        }
        else // anything not above
        {
            sr.enabled = false;
            swordSwipe.SetActive(false); // turn off sword swipe animation
            animator.SetBool("Swipe", false); // turn all parts of the animation off to prevent it playing
            animator.SetBool("SwipeDown", false);
            animator.SetBool("SwipeUp", false);

            // Resetting this here lets only the next click play the sound and animation again.
            hasSwiped = false;



        }

        
        // The swipe follows this object every frame, even while it is inactive.
        swordSwipe.transform.position = transform.position; // move sword piece to the player trasform
    }
}
