/*
 * Handles taps on the vending machine. When no bottle is waiting and the cluster still has
 * members, it squashes the machine view, marks a bottle as waiting, enables dragging from the
 * cluster and has VendingMachineReceiver drop the bottle. isBusy blocks taps until the squash
 * tween ends. isBottleWaiting blocks them until the receiver clears it when the bottle is taken.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;
using DG.Tweening;

public class VendingMachineTap : MonoBehaviour {

    public Transform vendingView;

    [HideInInspector]
    public bool isBottleWaiting;

    private DragAndDropFromCluster dragAndDropFromCluster;
    private VendingMachineReceiver vendingMachineReceiver;
    private TapGesture tapGesture;
    private ReceiverCluster cluster;
    private bool isBusy;

    private void OnTap(object obj, EventArgs ev)
    {
        if (isBusy) return;

        if (!isBottleWaiting)
        {
            if (cluster.ActualClusterMembers > 0)
            {
                isBusy = true;

                Gesture gesture = obj as Gesture;
                EffectsController.instance.ShowTapParticles(gesture.ScreenPosition);
                vendingView.localScale = new Vector3(1.2f, 0.8f, 1.2f);
                vendingView.DOScale(Vector3.one, 0.7f).SetEase(Ease.OutElastic).OnComplete(() => { isBusy = false; });

                // Set before ReleaseWaterBottle, whose stock view counts the waiting bottle as one
                // more hidden slot.
                isBottleWaiting = true;
                dragAndDropFromCluster.enabled = true;

                vendingMachineReceiver.ReleaseWaterBottle();

                GameManager.instance.soundKit.PlayClip(SceneSound.instance.vendingMachineHit);
            }
        }
    }

    // Use this for initialization
    void Start () {
        tapGesture = GetComponent<TapGesture>();
        dragAndDropFromCluster = GetComponent<DragAndDropFromCluster>();
        vendingMachineReceiver = transform.parent.GetComponentInChildren<VendingMachineReceiver>();
        cluster = transform.parent.GetComponentInChildren<ReceiverCluster>();
        tapGesture.Tapped += OnTap;
        // Disabled at start so nothing can be pulled out of the cluster before the first
        // successful tap.
        dragAndDropFromCluster.enabled = false;
    }
}
