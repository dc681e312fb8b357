using UnityEngine;

public class ButtonHatsPool : MonoBehaviour {
    ButtonHat[] hats;

    //Returns the hat object in the pool with the same script that the parameter
    public ButtonHat GetHat(InteractableWearable wearable)
    {
        // Stays null when no pooled hat references this wearable.
        ButtonHat buttonHat = null;

        for (int i = 0; i < hats.Length; i++)
        {
            if (hats[i].originalHat == wearable)
            {
                buttonHat = hats[i];
                return buttonHat; //Work it only if we find the item in the pool
            }
        }

        return buttonHat;
    }

    void Awake(){
        // This runs once, so hats added later are never searched. GetComponentsInChildren without
        // arguments skips inactive children.
        hats = GetComponentsInChildren<ButtonHat>(); //Retrieve all hats with the component ButtonHat inside
    }
}
