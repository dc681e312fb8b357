using UnityEngine;

public class ButtonHatsPool : MonoBehaviour {
    ButtonHat[] hats;

    //Returns the hat object in the pool with the same script that the parameter
    public ButtonHat GetHat(InteractableWearable wearable)
    {
        for (int i = 0; i < hats.Length; i++)
        {
            if (hats[i].originalHat == wearable)
            {
                return hats[i]; //Work it only if we find the item in the pool
            }
        }

        // No pooled hat references this wearable.
        return null;
    }

    void Awake(){
        // This runs once, so hats added later are never searched. GetComponentsInChildren without
        // arguments skips inactive children.
        hats = GetComponentsInChildren<ButtonHat>(); //Retrieve all hats with the component ButtonHat inside
    }
}
