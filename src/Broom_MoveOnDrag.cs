/*
 * Animates a broom while it is dragged. On drag the view turns back to zero rotation, the broom
 * swings in an endless yoyo loop with a sound at each swing end, and dust shows. On drop the view
 * turns to 90 degrees in Y, the swing stops and resets, and the dust hides.
 */
using DG.Tweening;
using UnityEngine;
using CalviLioKit;

public class Broom_MoveOnDrag : MonoBehaviour, IWhileDragAndDropEvents
{
    public Transform BroomView;
    public Transform BroomObj;
    public GameObject DustParticles;
    Tween broomTween;

    AudioSource broomSoundSource;

    public void OnDrag()
    {
        BroomView.DOLocalRotate(Vector3.zero, 0.2f).SetEase(Ease.OutQuint);
        // Snapping to -20 first makes the yoyo swing evenly between -20 and 20 degrees.
        BroomObj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -20));
        BroomObj.DOLocalRotate(new Vector3(0, 0, 20), 0.35f).SetEase(Ease.InOutQuint).SetLoops(-1, LoopType.Yoyo).OnStepComplete(PlayBroomSound);
        DustParticles.SetActive(true);
    }
    public void OnDrop(bool isCaptured)
    {
        BroomView.DOLocalRotate(new Vector3(0, 90, 0), 0.2f).SetEase(Ease.OutQuint);
        BroomObj.DOKill();
        BroomObj.transform.localRotation = Quaternion.identity;
        DustParticles.SetActive(false);
    }

    void PlayBroomSound()
    {
        broomSoundSource = GameManager.instance.soundKit.PlayClip(SceneSound.instance.DusterBroom, SoundKitChannel.SFX_CHANNEL);
        // Range 80 to 120 times .01 gives a pitch between 0.8 and 1.2.
        broomSoundSource.pitch = Random.Range(80f, 120f) * .01f;
    }

    void Start()
    {
        DustParticles.SetActive(false);
    }
}
