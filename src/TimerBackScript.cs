/*
 * Unity component with Start and Update hooks; attaching it changes no object state.
 */
using UnityEngine;

public class TimerBackScript : MonoBehaviour
{
    void Start()
    {
    }

   
    void Update()
    {
    }
}
