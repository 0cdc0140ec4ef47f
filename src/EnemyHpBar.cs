/*
 * Keeps a world-space health slider above one linked enemy. OnEnable places it and shows the armor
 * icons that match the enemy's armorType, and Update then refreshes the fill, the armor pips and
 * the position every frame. The bar stays tied to thisEnemy until the link is lost or the enemy
 * has been dead for half a second. Then initObject clears the link, hides every armor icon and
 * deactivates the object, so it can be enabled again for another enemy. thisEnemy must be set
 * before the object is enabled, since OnEnable reads it at once.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class EnemyHpBar: MonoBehaviour {

    /// <summary>
    /// Read in OnEnable and on every Update; when it is null, Update shuts the bar down through
    /// initObject.
    /// </summary>
    [Header("Automatically Set Attributes")]
    public Enemy thisEnemy;

    [Header("Manually Set Attributes")]
    public GameObject lightArmor;
    public GameObject lightArmor1;
    public GameObject lightArmor2;
    public GameObject lightArmor3;
    public GameObject heavyArmor;
    public GameObject heavyArmor1;
    public GameObject heavyArmor2;
    public GameObject heavyArmor3;
    public GameObject heavyArmor4;
    public GameObject heavyArmor5;

    #region Private Attributes
    private RectTransform _rectTransform;
    private Slider _slider;
    /// <summary>
    /// Adds up frame time only while the enemy is dead and not waiting for a skill heal; initObject
    /// sets it back to 0.
    /// </summary>
    private float waitToHideTimer;
    #endregion

    // Start is called before the first frame update
    private void Start() {
        _rectTransform = GetComponent<RectTransform>();
        _slider = GetComponent<Slider>();
        // A 0 to 1 range lets Update assign the hp fraction to value directly.
        _slider.minValue = 0f;
        _slider.maxValue = 1f;
    }

    private void OnEnable() {
        // OnEnable runs before Start on first activation, so the RectTransform may not be cached
        // yet.
        if (_rectTransform == null) {
            _rectTransform = GetComponent<RectTransform>();
        }

        // armorType 1 shows the four light-armor objects and 2 shows the six heavy-armor ones;
        // Update then hides the numbered pips that armorHp no longer covers.
        if (thisEnemy.armorType == 1) {
            lightArmor.SetActive(true);
            lightArmor1.SetActive(true);
            lightArmor2.SetActive(true);
            lightArmor3.SetActive(true);
        }
        else if (thisEnemy.armorType == 2) {
            heavyArmor.SetActive(true);
            heavyArmor1.SetActive(true);
            heavyArmor2.SetActive(true);
            heavyArmor3.SetActive(true);
            heavyArmor4.SetActive(true);
            heavyArmor5.SetActive(true);
        }

        if (thisEnemy.isBountyBoss) {
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 4.5f, 0f));
        }
        else if (thisEnemy.isBoss || thisEnemy.isMiniBoss || thisEnemy.isEpicBoss) {
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 2.5f, 0f));
        }
        else {
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 1.5f, 0f));
        }
    }

    /// <summary>
    /// Returns the bar to its idle state: all armor is hidden so a reused bar shows nothing left
    /// from its last enemy, then the object is deactivated.
    /// </summary>
    private void initObject() {
        thisEnemy = null;
        waitToHideTimer = 0f;
        if (lightArmor != null) {
            //Turn off all light armor
            lightArmor.SetActive(false);
            lightArmor1.SetActive(false);
            lightArmor2.SetActive(false);
            lightArmor3.SetActive(false);
            //Turn off all heavy armor
            heavyArmor.SetActive(false);
            heavyArmor1.SetActive(false);
            heavyArmor2.SetActive(false);
            heavyArmor3.SetActive(false);
            heavyArmor4.SetActive(false);
            heavyArmor5.SetActive(false);
        }
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    private void Update() {
        if (thisEnemy == null) {
            //Doesn't have an enemy linked to it, turn this off permanently
            initObject();
            return;
        }
        // A dead enemy whose skillNum is 1 and that has not healed yet keeps its bar and no timer
        // runs; otherwise the bar hides once 0.5 seconds of frames at zero or less hp add up.
        if (thisEnemy.currHp <= 0) {
            //First check to see if this enemy died to a skill, if so check if it's healed yet
            if (thisEnemy.skillNum == 1 && thisEnemy.skillHasHealedYet == false) {
                //Don't kill this hp bar, wait for the heal first
            }
            else {
                waitToHideTimer += Time.deltaTime;
                if (waitToHideTimer >= 0.5f) { //Half a second
                    //This enemy is dead, kill this hp bar
                    initObject();
                    return;
                }
            }
        }
        // Pip n shows while armorHp exceeds n - 1, so light armor with armorHp 2 shows pips 1 and
        // 2 and hides pip 3; the unnumbered base objects stay as OnEnable set them.
        if (thisEnemy.armorType == 1) {
            //Light Armor
            if (thisEnemy.armorHp > 0) {
                lightArmor1.SetActive(true);
            }
            else {
                lightArmor1.SetActive(false);
            }

            if (thisEnemy.armorHp > 1) {
                lightArmor2.SetActive(true);
            }
            else {
                lightArmor2.SetActive(false);
            }

            if (thisEnemy.armorHp > 2) {
                lightArmor3.SetActive(true);
            }
            else {
                lightArmor3.SetActive(false);
            }
        }
        else if (thisEnemy.armorType == 2) {
            //Heavy Armor
            if (thisEnemy.armorHp > 0) {
                heavyArmor1.SetActive(true);
            }
            else {
                heavyArmor1.SetActive(false);
            }

            if (thisEnemy.armorHp > 1) {
                heavyArmor2.SetActive(true);
            }
            else {
                heavyArmor2.SetActive(false);
            }

            if (thisEnemy.armorHp > 2) {
                heavyArmor3.SetActive(true);
            }
            else {
                heavyArmor3.SetActive(false);
            }

            if (thisEnemy.armorHp > 3) {
                heavyArmor4.SetActive(true);
            }
            else {
                heavyArmor4.SetActive(false);
            }

            if (thisEnemy.armorHp > 4) {
                heavyArmor5.SetActive(true);
            }
            else {
                heavyArmor5.SetActive(false);
            }
        }
        // Both operands are cast to float so the result is a fraction: currHp 30 of maxHp 120
        // gives 0.25. Negative hp is clamped to 0 below.
        var percent = (float)thisEnemy.currHp / (float)thisEnemy.maxHp;
        if (percent <= 0) {
            //Little extra check for low numbers
            percent = 0;
        }
        _slider.value = percent;
        // Uses the same height offsets as OnEnable, so the bar follows the enemy without a jump
        // after enabling.
        if (thisEnemy.isBountyBoss) {
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 4.5f, 0f));
        }
        else if (thisEnemy.isBoss || thisEnemy.isMiniBoss || thisEnemy.isEpicBoss) {
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 2.5f, 0f));
        }
        else {
            UtilityMethods.MoveUiElementToWorldPosition(_rectTransform, thisEnemy.transform.position + new Vector3(0f, 1.5f, 0f));
        }
    }
}
