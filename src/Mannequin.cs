/*
 * Dresses a mannequin at random on Start. One of the first two outfits is shown and the others are
 * hidden. In the shown outfit, the child with the same number is activated in each garment group,
 * so the top, bottom and both sleeves always come from the same outfit number. The leg groups are
 * used only when legUpLGroup is set, and the other three leg groups are then expected to be set
 * too.
 */
using UnityEngine;

 public class Mannequin : MonoBehaviour
{
    public MannequinOutfit[] outfits;

    public void Start()
    {
        // Range(0, 2) gives 0 or 1, so outfits needs at least two entries. Range(0, 5) gives 0 to
        // 4, so every garment group needs at least five children.
        int randomOutfitViewIndex = UnityEngine.Random.Range(0, 2);
        int randomOutfitNumber = UnityEngine.Random.Range(0, 5);

        for (int i = 0; i < outfits.Length; i++){
            outfits[i].mannequinGroup.gameObject.SetActive(i == randomOutfitViewIndex);

            outfits[randomOutfitViewIndex].topGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
            outfits[randomOutfitViewIndex].bottomGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
            outfits[randomOutfitViewIndex].sleeveLGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
            outfits[randomOutfitViewIndex].sleeveRGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
            
            if (outfits[randomOutfitViewIndex].legUpLGroup != null)
            {
                outfits[randomOutfitViewIndex].legUpLGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
                outfits[randomOutfitViewIndex].legUpRGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
                outfits[randomOutfitViewIndex].legDwLGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
                outfits[randomOutfitViewIndex].legDwRGroup.GetChild(randomOutfitNumber).gameObject.SetActive(true);
            }
        }
    }
}

/// <summary>
/// Serializable so that the outfits array can be filled in the Inspector. Each group holds one
/// child per outfit number.
/// </summary>
[System.Serializable]
public class MannequinOutfit
{
    public Transform mannequinGroup;
    public Transform topGroup;
    public Transform bottomGroup;
    public Transform sleeveLGroup;
    public Transform sleeveRGroup;
    public Transform legUpLGroup;
    public Transform legUpRGroup;
    public Transform legDwLGroup;
    public Transform legDwRGroup;
}
