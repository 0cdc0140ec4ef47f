using UnityEngine;

public class EnemyFocusArrow: MonoBehaviour {

    #region Private Attributes
    private RectTransform _rectTransform;
    #endregion

    // Start is called before the first frame update
    private void Start() {
        _rectTransform = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    private void Update() {
        // Hides itself as soon as no enemy is focused; something else must reactivate it, since a
        // disabled object gets no further Update calls.
        var curFocusEnemy = TowerManager.Instance.focusEnemy;
        if (curFocusEnemy != null) {
            if (_rectTransform != null) {
                if (curFocusEnemy.isBountyBoss) {
                    UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, curFocusEnemy.transform.position + new Vector3(0f, 4.5f, 0f));
                }
                else if (curFocusEnemy.isBoss == false && curFocusEnemy.isMiniBoss == false && curFocusEnemy.isEpicBoss == false) {
                    // Regular enemies get the arrow 1.5 units above their origin, bosses, mini bosses
                    // and epic bosses 2.5 and bounty bosses 4.5, as their hp bars, so it clears their
                    // taller models.
                    UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, curFocusEnemy.transform.position + new Vector3(0f, 1.5f, 0f));
                }
                else {
                    UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, curFocusEnemy.transform.position + new Vector3(0f, 2.5f, 0f));
                }
            }
        }
        else {
            gameObject.SetActive(false);
        }
    }
}
