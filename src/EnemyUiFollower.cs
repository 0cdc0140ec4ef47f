using UnityEngine;

/// <summary>
/// Marker held 0.5 units above an enemy, kept for 0.75 seconds after it dies.
/// </summary>
public class EnemyUiFollower: MonoBehaviour {

    public Enemy thisEnemy;

    #region Private Attributes
    public RectTransform _rectTransform;
    private float waitToHideTimer;
    #endregion

    private void initObject() {
        thisEnemy = null;
        waitToHideTimer = 0f;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// thisEnemy must be assigned before the object is enabled, or this throws.
    /// </summary>
    private void OnEnable() {
        if (_rectTransform == null) {
            _rectTransform = GetComponent<RectTransform>();
        }
        UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 0.5f, 0f));
    }

    // Update is called once per frame
    private void Update() {
        if (thisEnemy == null) {
            //Doesn't have an enemy linked to it, turn this off permanently
            initObject();
            return;
        }
        if (thisEnemy.currHp <= 0) {
            //First check to see if this enemy died to a skill, if so check if it's healed yet
            if (thisEnemy.skillNum == 1 && thisEnemy.skillHasHealedYet == false) {
                //Don't kill this uiFollower, wait for the heal first
            }
            else {
                waitToHideTimer += Time.deltaTime;
                if (waitToHideTimer >= 0.75f) {
                    //This enemy is dead, kill this uiFollower
                    initObject();
                    return;
                }
            }
        }
        UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 0.5f, 0f));
    }
}
