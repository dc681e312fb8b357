/*
 * Holds a row of InteractableCluster members under ClusterGroup, starting at
 * FirstMemberLocalPosition. Start collects every existing child without sound. After that, a drop
 * is accepted only when all owner doors are open and the item's ParentCluster is this receiver.
 * ReleaseInteractableCluster hands one member out to a gesture. ActualClusterMembers is the count
 * that both paths change and that sets each new member's slot, and every IClusterEvents component
 * on this object hears each collect and release.
 */
using UnityEngine;
using DG.Tweening;
using CalviLioKit;

public class ReceiverCluster : MonoBehaviour, IDragAndDropEvents
{
    public Transform ClusterGroup;
    public Transform SpawnPoint;

    public int MaxClusterMembers;
    public Vector3 FirstMemberLocalPosition;
    public Vector3 MembersLocalRotation;
    public float SeparationBetweenMembersInX;
    public float SeparationBetweenMembersInY;
    public bool HideMembers = false;

    public bool IsCovered = false;

    public AudioClip OnCollectedInteractableClip;
    public AudioClip OnReleasedInteractableClip;
    /// <summary>
    /// Kept in step with the members by collect and release; editing it changes where the next
    /// member is placed.
    /// </summary>
    public int ActualClusterMembers;

    public Door[] ownerDoors;

    private IClusterEvents[] clusterEvents;

    public void OnDraggingOver(Interactable interactable)
		{}

    public void OnDragExit(Interactable interactable)
		{}

    public bool OnDragEndedOverThis(Interactable interactable)
    {
        // An empty ownerDoors array counts as open.
        if (!CheckIfDoorOpen()) return false;

        if (interactable.cluster != null && interactable.cluster.ParentCluster == this)
        {
            CollectInteractableCluster(interactable.cluster);
            return true;
        }

        return false;
    }

    public void ReleaseInteractableCluster(TouchScript.Gestures.Gesture gesture)
    {
        if (ActualClusterMembers > 0)
        {
            if (OnReleasedInteractableClip != null)
                GameManager.instance.soundKit.PlayClip(OnReleasedInteractableClip, SoundKitChannel.SFX_CHANNEL);
            else
                GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnDrag, SoundKitChannel.SFX_CHANNEL);                      

            Interactable interactable = null;

            // Walks children from last to first, overwriting the pick each time, so the chosen
            // member is the non-busy child with the lowest index; for example, with children 0 to
            // 3 and only child 0 busy, child 1 is picked.
            for (int i = ClusterGroup.childCount; i > 0; i--)
            {
                if (!ClusterGroup.GetChild(i - 1).GetComponent<Interactable>().GetBusy())
                {
                    interactable = ClusterGroup.GetChild(i - 1).GetComponent<Interactable>();                    
                }
            }

            if (interactable != null)
            {
                // Members hidden on collect are shown again before being moved to SpawnPoint and
                // released to the gesture.
                if(HideMembers || interactable.cluster.HideAfterCollected)
                    interactable.gameObject.SetActive(true);

                if (SpawnPoint != null)
                    interactable.transform.position = SpawnPoint.position;

                if(interactable.cluster != null)
                    interactable.cluster.ReleaseFromCluster(gesture);

                // Other members keep their slots, so the next collect is placed at the slot after
                // the reduced count.
                ActualClusterMembers--;

                for (int i = 0; i < clusterEvents.Length; i++)
                {
                    clusterEvents[i].OnInteractableReleased(interactable);
                }
            }
        }
    }

    public void CollectInteractableCluster(InteractableCluster interactableCluster, bool isStart = false)
    {
        // A maximum of zero turns collecting off, at Start too.
        if (MaxClusterMembers == 0) return;

        if (ActualClusterMembers < MaxClusterMembers && !interactableCluster.IsInCluster)
        {
            if (OnCollectedInteractableClip != null && !isStart)
                GameManager.instance.soundKit.PlayClip(OnCollectedInteractableClip, SoundKitChannel.SFX_CHANNEL);                       
               
            ActualClusterMembers++;
            // Slot n sits at FirstMemberLocalPosition plus (n-1) times each separation; for
            // example, with first (0,0,0), X separation 0.5 and Y separation 0, the third member
            // lands at (1,0,0).
            Vector3 localPos = FirstMemberLocalPosition + new Vector3(SeparationBetweenMembersInX * (ActualClusterMembers - 1), SeparationBetweenMembersInY * (ActualClusterMembers - 1), 0f);

            // Only the first receiver to collect a cluster claims it, and that claim is what lets
            // OnDragEndedOverThis take it back later.
            if (interactableCluster.ParentCluster == null)
            {
                interactableCluster.ParentCluster = this;
            }

            interactableCluster.CollectInCluster(localPos, MembersLocalRotation, isStart);
                 
            if(HideMembers)
                interactableCluster.gameObject.SetActive(false);

            for (int i = 0; i < clusterEvents.Length; i++)
            {
                clusterEvents[i].OnInteractableCollected(interactableCluster.GetComponent<Interactable>());
            }
        }
    }

    private bool CheckIfDoorOpen()
    {
        for (int i = 0; i < ownerDoors.Length; i++)
        {
            if (!ownerDoors[i].GetIfDoorOpen())
                return false;
        }

        return true;
    }

    // Use this for initialization
    void Start ()
    {
        // Listeners are gathered before the initial collect, so they hear about the starting
        // members too.
        clusterEvents = GetComponents<IClusterEvents>();

        // Every child needs an InteractableCluster; children past MaxClusterMembers are not
        // collected.
        for (int i = 0; i < ClusterGroup.childCount; i++)
        {
            InteractableCluster childCluster = ClusterGroup.GetChild(i).GetComponent<InteractableCluster>();
            CollectInteractableCluster(childCluster, true);

            if(HideMembers)
                childCluster.gameObject.SetActive(false);
        }
	}
}
