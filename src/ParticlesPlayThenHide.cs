using UnityEngine;
using UnityEngine.UI;

public class ParticlesPlayThenHide : MonoBehaviour
{
  public ParticleSystem particleSystem;
  public float hideAfterTime; //After time passes, get rid of it
  private float spawnCounter;



  /// <summary>
  /// Plays again every time the object is re-enabled from a pool.
  /// </summary>
  private void OnEnable()
  {
    particleSystem.Play();
  }



  private void initObject()
  {
    spawnCounter = 0;
    this.gameObject.SetActive(false);
  }



  /// <summary>
  /// The counter is reset only when the object hides, so each activation waits the full
  /// hideAfterTime.
  /// </summary>
  private void Update()
  {
    spawnCounter += Time.deltaTime;
    if (spawnCounter >= hideAfterTime)
    {
      initObject();
    }
  }

} //End of script
