/*
 * Shows one artifact slot as owned or locked each time the slot becomes active. The instance's
 * artNum picks which of the ten GameManager artifact levels to read. A level above zero shows the
 * icon in its own colours with the unlocked panel. A level of zero tints the icon black as a
 * silhouette and shows the locked panel. The level is read only in OnEnable, so a change made
 * while the cell stays active appears only after the cell is disabled and enabled again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArtifactCell : MonoBehaviour
{
    /// <summary>
    /// Which artifact this cell shows, from 1 to 10. Any other value matches no branch and leaves
    /// the icon colour and both panels exactly as they were before OnEnable ran.
    /// </summary>
    public int artNum;
    /// <summary>
    /// The icon is tinted, not swapped. White multiplies the sprite by one and keeps its colours,
    /// while black turns every opaque pixel black.
    /// </summary>
    public Image icon;
    /// <summary>
    /// For artNum 1 to 10, exactly one of these two panels is active once OnEnable finishes.
    /// </summary>
    public GameObject unlockedPanel, lockedPanel;

    /// <summary>
    /// Unity calls this each time this object or a parent becomes active, such as when the
    /// collection view is opened, so the cell re-reads the level then.
    /// </summary>
    void OnEnable()
    {
        // Each branch runs the same test on a different field: level 0 means not yet found, and
        // any positive level means owned. For example, artNum 3 with artLvl3 at 2 gives a white
        // icon and the unlocked panel.
        if (artNum == 1)
        {
            if (GameManager.Instance.artLvl1 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 2)
        {
            if (GameManager.Instance.artLvl2 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 3)
        {
            if (GameManager.Instance.artLvl3 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 4)
        {
            if (GameManager.Instance.artLvl4 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 5)
        {
            if (GameManager.Instance.artLvl5 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 6)
        {
            if (GameManager.Instance.artLvl6 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 7)
        {
            if (GameManager.Instance.artLvl7 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 8)
        {
            if (GameManager.Instance.artLvl8 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 9)
        {
            if (GameManager.Instance.artLvl9 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
        else if (artNum == 10)
        {
            if (GameManager.Instance.artLvl10 > 0)
            {
                icon.color = Color.white;
                unlockedPanel.SetActive(true);
                lockedPanel.SetActive(false);
            }
            else
            {
                icon.color = Color.black;
                unlockedPanel.SetActive(false);
                lockedPanel.SetActive(true);
            }
        }
    }
}
