using UnityEngine;

/// <summary>
/// Aims this object at the object named "Player" every frame. The child sprite is flipped on Y when
/// the player is to the left, because the rotation alone would turn it upside down.
/// </summary>
public class PillagerGunRotate : MonoBehaviour
{
    public Transform player; // find player transform to move towards direction

    private SpriteRenderer sr; // used in flipping the spriterendered to make the joke gun face the right direction

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("Player").transform;

        sr = gameObject.transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 distance = player.transform.position - transform.position; // Set distance between pillager and player to vector3

        float angle = Mathf.Atan2(distance.y, distance.x) * Mathf.Rad2Deg;  // Atan2 is used to set the transform's rotation axis's depending on where the player is at, this is used to emulate the gun pointing towards player
        // When distance.x is exactly 0, neither branch runs, so the flip and rotation from the
        // last frame stay.
        if (distance.x > 0) // Does the gun need flipping?
        {
            sr.flipY = false; // Doesn't need flipping
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward); // Sets the transform angle axis depending on the players angle
        }
        else if (distance.x < 0) // Does the gun need flipping?
        {
            sr.flipY = true; // Yes, then flip.
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward); // Sets the transfrom angle axis depending on players angle.
        }
    }

}
