/*
 * Keeps a particle object 0.1 units above its tower while the tower's spell timer runs, and
 * deactivates it once spellActiveTimer reaches 0 or less.
 */
using UnityEngine;

public class ExoticSpellParticles: MonoBehaviour {

    public Tower thisTower;

    private void OnEnable() {
        gameObject.transform.position = thisTower.transform.position + new Vector3(0f, 0.1f, 0f);
    }

    private void initObject() {
        gameObject.SetActive(false);
    }

    void Update() {
        gameObject.transform.position = thisTower.transform.position + new Vector3(0f, 0.1f, 0f);
        if (thisTower.spellActiveTimer <= 0) {
            initObject();
        }
    }
}
