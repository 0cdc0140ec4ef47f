/*
 * Keeps a spinning marker over targetEnemy, 1.5 units up for ordinary enemies and 2.5 for boss
 * types. It deactivates itself once the target is null, has no HP left, or has goldLustMark back
 * at 1.
 */
using UnityEngine;

public class GoldLustMark : MonoBehaviour
{
    public Enemy targetEnemy;

    /// <summary>
    /// Positions the marker right away so it does not appear at its old spot for a frame. There is
    /// no null check here, so targetEnemy must be set before activation.
    /// </summary>
    void OnEnable()
    {
        if (!targetEnemy.isBoss && !targetEnemy.isMiniBoss && !targetEnemy.isEpicBoss)
        {
            gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
        }
        else
        {
            gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
        }
    }

    void initObject()
    {
        targetEnemy = null;
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (targetEnemy != null)
        {
            if (targetEnemy.currHp <= 0)
            {
                initObject();
                return;
            }

            if (targetEnemy.goldLustMark == 1)
            {
                initObject();
                return;
            }

            if (!targetEnemy.isBoss && !targetEnemy.isMiniBoss && !targetEnemy.isEpicBoss)
            {
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 1.5f, targetEnemy.transform.position.z);
            }
            else
            {
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, 2.5f, targetEnemy.transform.position.z);
            }

            // Spins 180 degrees per second around world up.
            gameObject.transform.Rotate(Vector3.up * Time.deltaTime * 180f, Space.World);
        }
        else
        {
            initObject();
        }
    }
}
