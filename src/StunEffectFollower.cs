/*
 * Keeps a marker above an enemy while it is stunned, confused or lightninged. It clears its target
 * and deactivates when none of these hold, when the enemy dies, or when no target is set.
 */
using UnityEngine;

public class StunEffectFollower : MonoBehaviour
{
    public Enemy targetEnemy;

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

            // The marker is shared by three conditions, so it stays while any one of them remains
            // true.
            if (!targetEnemy.isStunned && !targetEnemy.isConfused && !targetEnemy.isLightninged)
            {
                initObject();
                return;
            }

            // Bosses get a higher offset, 2.5 instead of 1.5, so the marker sits above them.
            if (!targetEnemy.isBoss)
            {
                this.gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
            }
            else
            {
                this.gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
            }
        }
        else
        {
            initObject();
        }
    }
}
