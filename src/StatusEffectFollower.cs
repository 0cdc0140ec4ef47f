/*
 * Keeps an effect visual following an enemy while that enemy carries the matching status, and
 * switches itself off once the enemy is gone, dead, or has lost the status.
 */
using UnityEngine;

public class StatusEffectFollower : MonoBehaviour
{
    public Enemy targetEnemy;
    /// <summary>
    /// Chooses which enemy flag keeps the visual alive: 1 isFrosted, 3 isBleeding, 4 isFrozen. Any
    /// other value has no flag check, so the visual follows until the target dies or is cleared.
    /// </summary>
    public int statusEffect;

    /// <summary>
    /// Because the target is cleared before deactivating, a reactivated object with no new
    /// targetEnemy switches off again on its next Update.
    /// </summary>
    void initObject()
    {
        targetEnemy = null;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (targetEnemy != null)
        {
            if (targetEnemy.currHp <= 0)
            {
                initObject();
                return;
            }

            float yValue = -1f;

            if (statusEffect == 1)
            {
                if (!targetEnemy.isFrosted)
                {
                    initObject();
                    return;
                }
            }
            else if (statusEffect == 3)
            {
                if (!targetEnemy.isBleeding)
                {
                    initObject();
                    return;
                }
            }
            else if (statusEffect == 4)
            {
                yValue = -0.5f;

                if (!targetEnemy.isFrozen)
                {
                    initObject();
                    return;
                }
            }

            // Only the enemy's x and z are copied; y stays fixed at -1, or -0.5 for code 4.
            this.gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, yValue, targetEnemy.transform.position.z);
        }
        else
        {
            initObject();
        }
    }
}
