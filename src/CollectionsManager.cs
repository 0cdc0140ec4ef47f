/*
 * Exposes a list of card-border sprites through a static Instance that Awake assigns to the most
 * recently awakened copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class CollectionsManager : MonoBehaviour
{
    public static CollectionsManager Instance;

    public List<Sprite> listCardBorders; //By card rarity

    private void Awake()
    {
        Instance = this;
    }
}
