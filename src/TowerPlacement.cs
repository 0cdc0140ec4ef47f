using UnityEngine;

/// <summary>
/// A build spot on a map. placeNum is its index in the map's placement list plus one.
/// </summary>
public class TowerPlacement : MonoBehaviour
{
    public int placeNum;
    public Tower thisTower;
    public GameObject selectedObject;
    public GameObject emptyObject;

    /// <summary>
    /// Shows the selection marker while this is the active spot, and the empty marker while no
    /// tower stands on it.
    /// </summary>
    public void updatePlacementObject()
    {
        selectedObject.SetActive(TowerManager.Instance.activePlacement == this);
        emptyObject.SetActive(thisTower == null);
    }

    private void OnMouseDown()
    {
        TowerManager.Instance.clickedTowerPlacement(this);
    }
}
