/*
 * Plays its particle system when enabled, then deactivates its own GameObject once two seconds of
 * frame time have built up, and resets the timer so the object can be reused.
 */
using UnityEngine;

public class UseSpell : MonoBehaviour
{
    public ParticleSystem particleSystem;
    
    float spawnCounter = 0;

    void OnEnable(){
        particleSystem.Play();
    }

    void initObject(){
        spawnCounter = 0;
        gameObject.SetActive(false);


    }

    void Update(){
        spawnCounter += Time.deltaTime;

        if(spawnCounter >= 2.0f){
            initObject();
        }
        
    }


}
