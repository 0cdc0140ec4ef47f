/*
 * Grants one random artifact the player does not own yet, then plays a short reveal. On enable it
 * collects every artifact whose level is zero and raises one of them to level 1. It then moves the
 * next unlock wave further out, refreshes the UI and saves. After that it cycles loading sprites
 * through chained Invoke calls before showing the picked artifact's icon, name and description.
 * Update counts elapsed time, so continue only closes the panel once the reveal has had time to
 * finish.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ArtifactsLoadingNewPanel : MonoBehaviour
{
    public GameObject loadingPanel, donePanel;
    public Image loadingIcon, artIcon;
    public Text artName, artDesc;
    public List<Sprite> useListSprites;
    public List<Sprite> artSprites;
    public List<string> artNames, artDescs;

    /// <summary>
    /// Zero-based artifact index from 0 to 9, shared by OnEnable and the reveal. It also indexes
    /// artSprites, artNames and artDescs, so those lists must follow the same order.
    /// </summary>
    int pickedArt;
    int onImageNum;
    float timeCounter, timeToContinue;

    void OnEnable()
    {
        // Holds zero-based indices of artifacts still at level 0. The integer Random.Range
        // excludes its upper bound, so each entry is equally likely. The list must hold at least
        // one entry when this runs, since indexing an empty list throws.
        List<int> possibleArtLevels = new List<int>();
        if (GameManager.Instance.artLvl1 == 0)
        {
            possibleArtLevels.Add(0);
        }
        if (GameManager.Instance.artLvl2 == 0)
        {
            possibleArtLevels.Add(1);
        }
        if (GameManager.Instance.artLvl3 == 0)
        {
            possibleArtLevels.Add(2);
        }
        if (GameManager.Instance.artLvl4 == 0)
        {
            possibleArtLevels.Add(3);
        }
        if (GameManager.Instance.artLvl5 == 0)
        {
            possibleArtLevels.Add(4);
        }
        if (GameManager.Instance.artLvl6 == 0)
        {
            possibleArtLevels.Add(5);
        }
        if (GameManager.Instance.artLvl7 == 0)
        {
            possibleArtLevels.Add(6);
        }
        if (GameManager.Instance.artLvl8 == 0)
        {
            possibleArtLevels.Add(7);
        }
        if (GameManager.Instance.artLvl9 == 0)
        {
            possibleArtLevels.Add(8);
        }
        if (GameManager.Instance.artLvl10 == 0)
        {
            possibleArtLevels.Add(9);
        }
        pickedArt = possibleArtLevels[Random.Range(0, possibleArtLevels.Count)];
        if (pickedArt == 0)
        {
            GameManager.Instance.artLvl1++;
        }
        else if (pickedArt == 1)
        {
            GameManager.Instance.artLvl2++;
        }
        else if (pickedArt == 2)
        {
            GameManager.Instance.artLvl3++;
        }
        else if (pickedArt == 3)
        {
            GameManager.Instance.artLvl4++;
        }
        else if (pickedArt == 4)
        {
            GameManager.Instance.artLvl5++;
            // Artifact 5 lowers enemy base HP, so the wave panel is redrawn to match.
            UIManager.Instance.updateWavePanel();
        }
        else if (pickedArt == 5)
        {
            GameManager.Instance.artLvl6++;
        }
        else if (pickedArt == 6)
        {
            GameManager.Instance.artLvl7++;
        }
        else if (pickedArt == 7)
        {
            GameManager.Instance.artLvl8++;
        }
        else if (pickedArt == 8)
        {
            GameManager.Instance.artLvl9++;
        }
        else if (pickedArt == 9)
        {
            GameManager.Instance.artLvl10++;
        }
        // The count still includes the artifact just granted. Picking from seven or more unowned
        // artifacts pushes the next unlock 20 waves out; picking from six or fewer pushes it 30
        // waves out.
        if (possibleArtLevels.Count <= 6)
        {
            GameManager.Instance.artNextLvl += 30;
        }
        else
        {
            GameManager.Instance.artNextLvl += 20;
        }
        UIManager.Instance.checkForNewArtifact();
        DataManager.Instance.saveData(true);
        timeCounter = 0f;
        onImageNum = 0;
        loadingPanel.SetActive(true);
        donePanel.SetActive(false);
        loadingIcon.sprite = useListSprites[0];
        // The done panel appears about 1 + 0.1 per sprite seconds in, and continue unlocks one
        // second later. With 8 sprites, the reveal lands near 1.8 s and continue works from 2.8 s.
        timeToContinue = 2f + useListSprites.Count * .1f;
        Invoke("updateImage", 1f);
    }

    void updateImage()
    {
        // The first call repeats sprite 0, which OnEnable already showed, then steps one sprite
        // every 0.1 s until the list runs out.
        if (onImageNum < useListSprites.Count)
        {
            loadingIcon.sprite = useListSprites[onImageNum];
            onImageNum++;
            Invoke("updateImage", .1f);
        }
        else
        {
            loadingPanel.SetActive(false);
            donePanel.SetActive(true);
            SoundManager.Instance.playSpawn();
            artIcon.sprite = artSprites[pickedArt];
            artName.text = artNames[pickedArt];
            artDesc.text = artDescs[pickedArt];
        }
    }

    public void clickedContinue()
    {
        // Clicks made before the time has passed are ignored, not queued.
        if (timeCounter < timeToContinue)
        {
            return;
        }
        gameObject.SetActive(false);
    }

    void Update()
    {
        timeCounter += Time.deltaTime;
    }
}
