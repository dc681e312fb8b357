/*
 * Passes taps from a child tap gesture to the register together with the parent Interactable. The
 * register turns the 2D collider and the gesture on and off together while a character is
 * captured.
 */
using UnityEngine;
using TouchScript.Gestures;
using System;

public class CashRegisterDrawer : MonoBehaviour
{
    public CashRegister register;

    private BoxCollider2D touchDetector;
    private TapGesture tapGesture;
    private Interactable interactable;

    public void DisableTouchDetector()
    {
        tapGesture.enabled = false;
        touchDetector.enabled = false;
    }

    public void EnableTouchDetector()
    {
        tapGesture.enabled = true;
        touchDetector.enabled = true;
    }

    void OnTap(object obj, EventArgs ev)
    {
        register.OnTouchDetectorTap(interactable);
    }

    void Awake()
    {
        interactable = GetComponentInParent<Interactable>();
        touchDetector = GetComponent<BoxCollider2D>();
        tapGesture = GetComponentInChildren<TapGesture>();
        tapGesture.Tapped += OnTap;
    }
}
