/*
 * Shows the vending machine's stock and the dropped bottle. VendingMachineTap calls
 * ReleaseWaterBottle, which refreshes the stock, drops the bottle with a bounce and a sound, and
 * enables dragging it out of the cluster. When that bottle is taken, OnInteractableReleased clears
 * the tap's waiting flag, hides the bottle and turns dragging off. SetViewMembers hides slots from
 * the start of clusterMembers: one for each missing cluster member, plus one for a bottle waiting
 * in the tray.
 */
using UnityEngine;
using DG.Tweening;
using TouchScript.Gestures;

public class VendingMachineReceiver : MonoBehaviour, IClusterEvents  {
    
    public Transform[] clusterMembers;
    public Transform rotatedWaterBottle;
    public TransformGesture dragAndDropFromClusterGesture;

    private VendingMachineTap vendingMachineTap;
    private ReceiverCluster cluster;

    public void ReleaseWaterBottle()
    {
        SetViewMembers();

        rotatedWaterBottle.localPosition = new Vector3(0.293f, 1f, -0.861f);
        rotatedWaterBottle.gameObject.SetActive(true);

        rotatedWaterBottle.DOLocalMoveY(0.436f, 0.6f).SetEase(Ease.OutBounce).SetDelay(0.4f);
        // The sound plays after 0.55 seconds, just after the drop tween's 0.4-second delay ends.
        DOTween.Sequence().AppendInterval(0.55f).AppendCallback(() =>
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.vendingMachineDrop) );

        dragAndDropFromClusterGesture.enabled = true;
    }

    void IClusterEvents.OnInteractableCollected(Interactable interactable)
    {
        SetViewMembers();
    }

    void IClusterEvents.OnInteractableReleased(Interactable interactable)
    {
        vendingMachineTap.isBottleWaiting = false;
        rotatedWaterBottle.gameObject.SetActive(false);
        dragAndDropFromClusterGesture.enabled = false;
    }

    private void SetViewMembers(int clusterMemberDelta = 0)
    {
        // For example, with a maximum of 5, 3 actual members and a bottle waiting,
        // hiddenMemberCount is 3. Members 0 to 2 are hidden and members from 3 onward are shown.
        int hiddenMemberCount = cluster.MaxClusterMembers - cluster.ActualClusterMembers + clusterMemberDelta;
        if (vendingMachineTap.isBottleWaiting)
            hiddenMemberCount++;

        for (int i = 0; i < clusterMembers.Length; i++)
        {
            // The <= comparison also includes index hiddenMemberCount, the first shown member, so
            // that member gets the squash-and-settle tween along with the hidden ones.
            if(i <= hiddenMemberCount)
            {
                clusterMembers[i].gameObject.transform.localScale = new Vector3(1.2f, 0.6f, 1.2f);
                clusterMembers[i].gameObject.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
            }
            clusterMembers[i].gameObject.SetActive(i >= hiddenMemberCount);
        }
    }

    void Awake()
    {
        cluster = GetComponent<ReceiverCluster>();
        vendingMachineTap = transform.parent.GetComponentInChildren<VendingMachineTap>();
        dragAndDropFromClusterGesture.enabled = false;
        rotatedWaterBottle.gameObject.SetActive(false);
    }
}
