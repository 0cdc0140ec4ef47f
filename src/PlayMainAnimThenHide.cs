/*
 * Plays the Animator state "Main" on enable and deactivates the object after hideTime seconds,
 * zeroing the timer for reuse.
 */
using UnityEngine.UI;
using UnityEngine;

public class PlayMainAnimThenHide : MonoBehaviour
{
  public Animator animator;
  public float hideTime;
  private float spawnTimer;



  private void OnEnable()
  {
    animator.Play("Main");
  }



  private void Update()
  {
    spawnTimer += Time.deltaTime;
    if (spawnTimer >= hideTime)
    {
      spawnTimer = 0f;
      this.gameObject.SetActive(false);
    }
  }

}
