using UnityEngine;

public class Shuriken : MonoBehaviour
{
    private float timeCounter; // graph is based on Time.delta
    public float speed; // how fast is the projectile moving
    public float width; // how much is the length is going to be if x is graphed
    public float height; // how much the height is going to be if y is graphed
    void Update()
    {
        timeCounter += Time.deltaTime * speed; // set time counter to Time.delta * speed per frame

        var x = Mathf.Cos(timeCounter) * width; // cos graph on x * width will give us how much the length of the ellipsis is going to be , cos will vary 0 to 1 and -1 (graph)
        var y = Mathf.Sin(timeCounter) * height; // sine graph on y * height will give us the height of the ellipsis , sine will vary 0 to 1 and -1 (graph)

        // This sets the world position, so the ellipse centres on the world origin whatever the
        // parent is. With width 2 and height 1, x stays in [-2, 2] and y in [-1, 1]. One loop
        // takes 2π/speed seconds.
        transform.position = new Vector2(x, y); // changing the position of the projectile every run , x and y are currently variables
    }
}
