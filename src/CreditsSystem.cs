/*
 * Steps through four credit panels on a fixed timeline. The first panel shows for 4 s and the
 * others for 3 s. Each swap happens 1 s after the Fade trigger is set, and a final fade ends the
 * sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CreditsSystem : MonoBehaviour
{
    public GameObject teamCreds1;
    public GameObject teamCreds2;
    public GameObject instructorCreds;
    public GameObject schoolCreds;

    public Animator fade;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(Credits());
    }

    IEnumerator Credits()
    {
        yield return new WaitForSeconds(4);
        fade.SetTrigger("Fade");
        yield return new WaitForSeconds(1);
        teamCreds1.SetActive(false);
        teamCreds2.SetActive(true);
        // The trigger is cleared after each swap so that one the animator has not used cannot fire
        // the fade again.
        fade.ResetTrigger("Fade");
        yield return new WaitForSeconds(3);
        fade.SetTrigger("Fade");
        yield return new WaitForSeconds(1);
        teamCreds2.SetActive(false);
        instructorCreds.SetActive(true);
        fade.ResetTrigger("Fade");
        yield return new WaitForSeconds(3);
        fade.SetTrigger("Fade");
        yield return new WaitForSeconds(1);
        instructorCreds.SetActive(false);
        schoolCreds.SetActive(true);
        fade.ResetTrigger("Fade");
        yield return new WaitForSeconds(3);
        fade.SetTrigger("Fade");
    }
}
