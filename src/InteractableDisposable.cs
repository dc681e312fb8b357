/*
 * Handles what happens to an interactable when Dispose is called. If a cluster component is
 * present, the object is added back to that cluster and optionally hidden. Otherwise it is
 * deactivated for good, or deactivated and then regrown at its drag start point. The respawn path
 * chains DOTween callbacks: a shrink runs Respawn, and an elastic regrow runs AfterRespawn, which
 * restores physics and clears the busy flag. Start caches the components, so Dispose relies on
 * Start having run. Afterwards every IDisposeEvents on the object is notified.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class InteractableDisposable : MonoBehaviour
{
    #region Private Attributes

    private Interactable interactable;
    private InteractableCluster cluster;
    private IDisposeEvents[] disposeEvents;

    #endregion

    #region Public Attributes

    /// <summary>
    /// Only consulted when no InteractableCluster is on the object.
    /// </summary>
    public bool RespawnAfterDispose = true;

    #endregion

    #region Public Methods

    public void Dispose()
    {
        if (cluster != null)
        {
            cluster.AddInteractableToCluster();
            if (cluster.HideAfterCollected)
            {
                cluster.gameObject.SetActive(false);
            }
        }
        else
        {
            if (RespawnAfterDispose)
            {
                DieAndRespawn();
            }
            else
            {
                Die();
            }
        }

        // Listeners run after the cluster or death handling, whichever branch was taken.
        for (int i = 0; i < disposeEvents.Length; i++)
        {
            disposeEvents[i].OnDispose();
        }
    }

    #endregion

    #region Private Methods

    private void DieAndRespawn()
    {
        interactable.dragAndDrop.GetComponent<TouchScript.Gestures.TransformGesture>().Cancel();
        interactable.gameObject.SetActive(false);

        Die();

        // Respawn is chained to the end of this 0.2 second shrink, so the busy flag set by Die
        // stays on until AfterRespawn clears it.
        interactable.view.transform.DOScale(Vector3.zero, 0.2f).OnComplete(Respawn);
    }

    private void Die()
    {
        // While busy, the drag handlers in InteractableDragAndDrop return early, so the dead
        // object cannot be picked up.
        interactable.SetBusy(true);
        interactable.rigidbody.isKinematic = true;
        interactable.rigidbody.velocity = Vector3.zero;
        interactable.surfaceCollider.isTrigger = true;
        DOTween.Kill(interactable.transform);
        DOTween.Kill(interactable.view.transform);
        interactable.gameObject.SetActive(false);
    }

    private void Respawn()
    {
        interactable.gameObject.SetActive(true);
        interactable.transform.position = interactable.dragAndDrop.GetInitialPosition();
        interactable.view.transform.localRotation = Quaternion.Euler(interactable.dragAndDrop.GetViewInitialRotation());
        interactable.view.SetActive(false);
        // The view restarts hidden and squashed. The regrow tween waits a random 0 to 0.5 seconds
        // and shows the view only when it starts, so several respawning objects pop in at
        // different moments.
        interactable.view.transform.localScale = new Vector3(0.4f, 0.8f, 0.4f);

        interactable.view.transform.DOScale(Vector3.one, 0.5f).SetDelay(UnityEngine.Random.Range(0.0f, 0.5f)).SetEase(Ease.OutElastic).OnStart(delegate() 
        {
            interactable.view.SetActive(true);
        }).OnComplete(AfterRespawn);
    }

    private void AfterRespawn()
    {
        interactable.rigidbody.isKinematic = false;
        // Gravity goes back to the interactable's start setting rather than being forced on.
        interactable.rigidbody.useGravity = interactable.useGravityOnStart;
        interactable.surfaceCollider.isTrigger = false;
        interactable.SetBusy(false);
    }

    #endregion

    #region Unity Methods

    private void Start()
    {
        interactable = GetComponent<Interactable>();
        cluster = GetComponent<InteractableCluster>();
        disposeEvents = GetComponents<IDisposeEvents>();
    }

    #endregion
}
