/*
 * Unity component with no behaviour that holds a RectTransform and two Text labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlockedCellCollection : MonoBehaviour
{
    public RectTransform rectTransform;
    public Text mainText, dmgText;
}
