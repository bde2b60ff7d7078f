/*
 * Moves the player between scenes through paired doors. Entering a door's trigger fades the
 * screen, and 0.33 s later TeleportPlayer stores the destination door number in static fields and
 * loads the target scene. There, the door whose thisDoor matches places the player at its first
 * child. Key doors instead need a solid hit from the player and at least three collected keys.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Door : MonoBehaviour
{
    [SerializeField] int scene;
    private Transform spawnTransform;
    private Transform player;
    [SerializeField] int thisDoor;
    [SerializeField] int teleportDoor;
    static int currentDoor = 0;
    public static Vector3 currentDoorPos = new Vector3(0, -2, 0);
    public static bool canTeleport = false;

    //For functioning as an exit to a hidden level
    public bool isKeyDoor = false;
    public static int keysCollected = 0;

    Animator screenFade;
    // Start is called before the first frame update
    void Start()
    {
        spawnTransform = transform.GetChild(0); //access child index 0 of attached gameobject's transform
        player = GameObject.Find("Player").transform;
        screenFade = GameObject.Find("Fade").GetComponent<Animator>();
        // canTeleport stays false until a door has been used, so the scene's own start position is
        // kept until then.
        if(currentDoor == thisDoor)
        {
            if (canTeleport == true)
            {
                player.transform.position = spawnTransform.position;
                currentDoorPos = spawnTransform.position;
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            screenFade.SetTrigger("Fade");
            Invoke("TeleportPlayer", 0.33f);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (isKeyDoor == true)
        {
            if (keysCollected >= 3 && collision.gameObject.tag == "Player")
            {
                Invoke("TeleportPlayer", 0.33f);
            }
        }
    }

    void TeleportPlayer()
    {
        currentDoor = teleportDoor;
        canTeleport = true;
        SceneManager.LoadScene(scene);
    }
}
