using UnityEngine;

public class Message : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Screw this freaking project");
    }

    // Update is called once per frame
    void Update()
    {

    }
}
