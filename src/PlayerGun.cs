using UnityEngine;

public class PlayerGun : MonoBehaviour
{
    [SerializeField]
    private GameObject bullet;

    [SerializeField]
    private float bulletSpeed;

    [SerializeField]
    private AudioClip gunClip;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // This uses the static CrystalTracker.crystals, not PlayerCrystal. A shot needs at least
        // 4, so 7 crystals allow one shot and leave 3.
        if (Input.GetMouseButtonDown(1) && CrystalTracker.crystals >= 4) // is the player using gun, and does the player have enough crystals
        {
            SoundManager.Instance.Play(gunClip);
            CrystalTracker.crystals -= 4; // remove 4 crystals each shot

            Vector3 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position; // get direction from player to mouse

            // The bullet's local right axis points at the cursor, so the velocity set below
            // follows that direction.
            Quaternion rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, Vector3.forward); // rotate the gun and projectile depending on where the mouse is at
            GameObject newBullet = Instantiate(bullet, transform.position, rotation); // instantiate bullet gameobject

            newBullet.GetComponent<Rigidbody2D>().velocity = newBullet.transform.right * bulletSpeed; // add force to bullet
        }   


    }
}
