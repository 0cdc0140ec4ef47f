using UnityEngine;

/// <summary>
/// Shield that follows one enemy and turns itself off when that enemy dies.
/// </summary>
public class EnemyShield: MonoBehaviour {

    public Enemy targetEnemy;
    private float enemyYPos = 0.1f;
    private float bossYPos = 1.25f;
    private Vector3 enemyScale = new Vector3(0.5f, 0.5f, 0.6f);
    private Vector3 bossScale = new Vector3(0.75f, 0.75f, 1.25f);

    /// <summary>
    /// targetEnemy must be set before the shield is enabled. The shield sits at a fixed height
    /// rather than the enemy's own height, with a larger scale for bosses and mini bosses.
    /// </summary>
    private void OnEnable() {
        if (targetEnemy.isBoss == false && targetEnemy.isMiniBoss == false) {
            //Regular enemy
            gameObject.transform.localScale = enemyScale;
            gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, enemyYPos, targetEnemy.transform.position.z);
        }
        else {
            //Boss
            gameObject.transform.localScale = bossScale;
            gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, bossYPos, targetEnemy.transform.position.z);
        }
    }

    public void initObject() {
        targetEnemy = null;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update() {
        if (targetEnemy != null) {
            // The shield is removed at once on death, unless the enemy died while skill 1 has not
            // healed yet.
            if (targetEnemy.currHp <= 0) {
                //This enemy is dead, kill this shield
                //First check to see if this enemy died to a skill, if so check if it's healed yet
                if (targetEnemy.skillNum == 1 && targetEnemy.skillHasHealedYet == false) {
                    //Don't kill this shield, wait for the heal first
                }
                else {
                    initObject();
                    return;
                }
            }
            if (targetEnemy.isBoss == false && targetEnemy.isMiniBoss == false) {
                //Regular enemy
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, enemyYPos, targetEnemy.transform.position.z);
            }
            else {
                //Boss
                gameObject.transform.position = new Vector3(targetEnemy.transform.position.x, bossYPos, targetEnemy.transform.position.z);
            }
        }
        else {
            initObject();
        }
    }
}
