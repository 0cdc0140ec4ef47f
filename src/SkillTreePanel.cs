/*
 * Writes the resSps balance, grouped per culture, into keysText.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillTreePanel : MonoBehaviour
{
    public Text keysText;

    public void updatePanel()
    {
        keysText.text = GameManager.Instance.resSps.ToString("n0");
    }
}
