/*
 * Opens a capsule when it is tapped. The prize in interactableInsideBall, hidden in Start, is
 * activated, moved into the current room's interactables group, given an identity local rotation
 * and tossed with smoke and a sound at the tap point. The capsule itself is deactivated whether or
 * not it held a prize.
 */
using UnityEngine;
using System;
using TouchScript.Gestures;

public class GachaponBall : MonoBehaviour {

    public Interactable interactableInsideBall;

    private Interactable interactable;
    private TapGesture tapGesture;

    private void OnTap(object obj, EventArgs ev)
    {
        Gesture gesture = obj as Gesture;
        
        if (interactableInsideBall != null)
        {
            interactableInsideBall.gameObject.SetActive(true);
            interactableInsideBall.transform.SetParent(SceneController.instance.GetActualRoom().interactablesGroup);
            interactableInsideBall.transform.localRotation = Quaternion.identity;
            // The force is 100 upward, with x and z each drawn from -50 to 50.
            interactableInsideBall.rigidbody.AddForce(new Vector3(UnityEngine.Random.Range(-50f,50f), 100, UnityEngine.Random.Range(-50f,50f)));

            EffectsController.instance.ShowSmokeParticles(gesture.ScreenPosition);
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnSmoke);
        }        
        gameObject.SetActive(false);
    }

    void Awake()
    {
        interactable = GetComponent<Interactable>();
    }

    void Start()
    {
        if (interactableInsideBall != null)
            interactableInsideBall.gameObject.SetActive(false);

        // The tap is read from the Interactable's touch detector, which relies on Awake having
        // already found the Interactable.
        tapGesture = interactable.touchDetector.GetComponent<TapGesture>();
        tapGesture.Tapped += OnTap;
    }
}
