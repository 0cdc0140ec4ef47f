/*
 * Deactivates its object one second after activation and resets the timer, so the object can be
 * reused.
 */
using UnityEngine;

public class HitParticles : MonoBehaviour
{
    private float spawnCounter = 0;

    void Start()
    {

    }

    void initObject()
    {
        spawnCounter = 0;
        gameObject.SetActive(false);
    }

    void Update()
    {
        spawnCounter += Time.deltaTime;

        if (spawnCounter >= 1f)
        {
            initObject();
        }
    }
}
