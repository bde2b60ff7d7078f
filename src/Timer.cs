using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Timer : MonoBehaviour
{
    /// <summary>
    /// Time and position are static, so they carry across scene loads. Start does not reset them.
    /// </summary>
    public static float time = initialTime;
    public static float initialPositionX = 5.2f;

    public const float initialTime = 300f; // initial time
    public const float initialLength = 5f; // initial local position of time bar


    float length; // if divided by 5f will set timer bar at current set length

    float increment, iterations;
    void Start()
    {
        // 5 / 300 = 0.016667 scale per second, so with 150 s left the bar's x scale is 2.5.
        increment = initialLength / initialTime; // amount per second is .016667 to complete whole timer bar
        length = initialLength; // set integer length

        iterations = 0;

        Debug.Log(increment);
    }

    void Update()
    {
        iterations++; // iterations will increment

        time -= Time.deltaTime; // time will decrement based on time per frame

        length = increment * time; // length is now increment * time

        transform.localScale = new Vector3(length, transform.localScale.y); // length on x changes gameobject scale on the x

        // Shifting right by half of this frame's shrink keeps one edge of the bar in place. The
        // next line stores the new x for the following frame.
        transform.position = new Vector3(initialPositionX + increment * Time.deltaTime/2, transform.position.y, 0); // to fix asymetrical growth from scaling down we do this

        string seconds; // string variable to calculate time
        // For time 125.7, the remainder is 5.7, which gives "05", so the text shows "2:05".
        if (time % 60 < 10)
            seconds = "0" + ((int)time % 60).ToString();
        else
            seconds = ((int)time % 60).ToString();

        GameObject.FindGameObjectWithTag("TimerText").GetComponent<TextMeshProUGUI>().text = ((int)time / 60).ToString() + ":" + seconds; // set tmpro

        if (Input.GetKeyDown(KeyCode.Space)) // add cheat for struggling students
        {
            addTime(5); // add time by 5
        }

        initialPositionX = transform.position.x;

        // Time stays below 0, so this load is requested on every frame that runs before the scene
        // changes.
        if(time < 0) // simple load once timer is at 0
        {
            SceneManager.LoadScene(21);
        }
       
    }

    public void addTime(float additionalTime) // add time can set a game object int additional time 
    {
        time += additionalTime;

        // This mirrors the per-frame shift. Adding 5 s grows the scale by 0.083, so the bar moves
        // left by half of that.
        transform.position = new Vector3(initialPositionX - additionalTime * increment / 2, transform.position.y, 0); // this will only effect the scale on the x
    } 
}
