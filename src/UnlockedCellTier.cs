/*
 * Unity component with no behaviour that holds a RectTransform and one Text label.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCellTier : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text mainText;
}
