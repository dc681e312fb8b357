/*
 * Dispenses bills from an ATM when it is tapped. The bills start as inactive children of
 * billGroup. Each tap takes the last child, pops it out of the slot with a tween and leaves it
 * ready to drag. The isBusy flag lets only one bill out at a time, and here it is cleared only by
 * OnBillRemoved, which ATM_Money calls when the dispensed bill is first dragged. That drag also
 * reparents the bill, so the child count drops. UpdateView shows the empty view once billGroup has
 * no children.
 */
using System;
using TouchScript.Gestures;
using UnityEngine;
using DG.Tweening;

public class ATM : MonoBehaviour 
{
    public Transform billGroup;
    public GameObject emptyATMView;

    private TapGesture tapGesture;
    private bool isBusy;

    public void UpdateView()
    {
        if (billGroup.childCount == 0)
        {
            emptyATMView.SetActive(true);
        }
        else
        {
            emptyATMView.SetActive(false);
        }
    }

    public void OnBillRemoved()
    {
        isBusy = false;
    }

    private void OnTap(object obj, EventArgs ev)
    {
        if (billGroup.childCount > 0)
        {
            if (!isBusy)
            {
                isBusy = true;

                Gesture gesture = obj as Gesture;
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.GenericButton, CalviLioKit.SoundKitChannel.SFX_CHANNEL);
                EffectsController.instance.ShowTapParticles(gesture.ScreenPosition);

                // The last child is taken. A dispensed bill stays in billGroup until it is
                // dragged, and isBusy blocks taps until then, so the next tap always gets a fresh
                // bill.
                Interactable bill = billGroup.GetChild(billGroup.childCount - 1).GetComponent<Interactable>();
                bill.transform.localScale = Vector3.one;
                bill.transform.localPosition = new Vector3(0, 0.15f, 0.15f);
                // The bill is made kinematic with no gravity so that only the tween moves it. Its
                // OnComplete makes it non-kinematic again but leaves gravity off.
                bill.rigidbody.isKinematic = true;
                bill.rigidbody.useGravity = false;
                bill.gameObject.SetActive(true);
                bill.SetBusy(true);
                bill.gameObject.GetComponent<ATM_Money>().isOnAtm = true;

                bill.transform.DOLocalMove(new Vector3(0, -0.15f, -0.15f), 0.6f).OnComplete(() =>
                {
                    bill.rigidbody.isKinematic = false;
                    bill.SetBusy(false);
                });

                GameManager.instance.soundKit.PlayClip(SceneSound.instance.onTapOnAtm);

                // The bill is still a child of billGroup here, so the count is unchanged. The
                // empty view can only appear after ATM_Money reparents the last bill and calls
                // UpdateView again.
                UpdateView();
            }
        }
    }
    
    // Use this for initialization
    void Start () {
        // Hides every stored bill so each one appears only when it is dispensed.
        for (int i = 0; i < billGroup.childCount; i++)
        {
            billGroup.GetChild(i).gameObject.SetActive(false);
        }

        tapGesture = GetComponentInChildren<TapGesture>();
        tapGesture.Tapped += OnTap;

        UpdateView();
    }
}
