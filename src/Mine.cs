/*
 * Waits for the length of the clip playing on animator layer 0 at start, then spawns the explosion
 * prefab in its place and removes itself.
 */
using System.Collections;
using UnityEngine;

public class Mine : MonoBehaviour
{
    Animator animator;
    public GameObject mineExplosion;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        StartCoroutine(MineExplode());
    }

    IEnumerator MineExplode()
    {
        float animationTime = animator.GetCurrentAnimatorClipInfo(0)[0].clip.length;
        yield return new WaitForSeconds(animationTime);
        Instantiate(mineExplosion, transform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
