/*
 * Trigger hook that checks overlapping objects by their exact name.
 */
using UnityEngine;

public class Swipe : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }

   
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Exact name match: instantiated copies are named Enemy(Clone) and fail this test.
        if (collision.gameObject.name == "Enemy")
        {
        }
    }
}
