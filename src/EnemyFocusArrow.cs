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
                if (curFocusEnemy.isBoss == false && curFocusEnemy.isMiniBoss == false) {
                    // Regular enemies get the arrow 1.5 units above their origin, bosses and mini
                    // bosses 2.5, so it clears their taller models.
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
