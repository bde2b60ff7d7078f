/*
 * Keeps the crystal count in a static field, so it survives scene loads and other classes write to
 * it directly: an enemy death adds one and a dash spends two. Every frame, Update clamps the count
 * to 0–5 and shows that many of the five crystal icons, starting from crystal1.
 */
using UnityEngine;

public class CrystalTracker : MonoBehaviour
{
    public static int crystals = 5;

    [SerializeField] GameObject crystal1;
    [SerializeField] GameObject crystal2;
    [SerializeField] GameObject crystal3;
    [SerializeField] GameObject crystal4;
    [SerializeField] GameObject crystal5;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Writers elsewhere do not clamp, so the value can briefly go above 5 until this runs. For
        // example, a kill at 5 crystals gives 6, which is reset here to 5.
        if (crystals > 5)
        {
            crystals = 5;
        }
        if (crystals < 0)
        {
            crystals = 0;
        }
        Debug.Log("Crystals: " + crystals.ToString());
        // Example: 3 crystals turns on crystal1 to crystal3 and hides crystal4 and crystal5; 0
        // hides all five.
        if (crystals == 5)
        {
            crystal1.SetActive(true);
            crystal2.SetActive(true);
            crystal3.SetActive(true);
            crystal4.SetActive(true);
            crystal5.SetActive(true);
        }
        else if (crystals == 4)
        {
            crystal1.SetActive(true);
            crystal2.SetActive(true);
            crystal3.SetActive(true);
            crystal4.SetActive(true);
            crystal5.SetActive(false);
        }
        else if (crystals == 3)
        {
            crystal1.SetActive(true);
            crystal2.SetActive(true);
            crystal3.SetActive(true);
            crystal4.SetActive(false);
            crystal5.SetActive(false);
        }
        else if (crystals == 2)
        {
            crystal1.SetActive(true);
            crystal2.SetActive(true);
            crystal3.SetActive(false);
            crystal4.SetActive(false);
            crystal5.SetActive(false);
        }
        else if (crystals == 1)
        {
            crystal1.SetActive(true);
            crystal2.SetActive(false);
            crystal3.SetActive(false);
            crystal4.SetActive(false);
            crystal5.SetActive(false);
        }
        else
        {
            crystal1.SetActive(false);
            crystal2.SetActive(false);
            crystal3.SetActive(false);
            crystal4.SetActive(false);
            crystal5.SetActive(false);
        }
    }
}
