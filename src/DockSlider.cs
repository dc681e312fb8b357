/*
 * Moves a dock panel up and down when the user drags or taps its handle, using TouchScript
 * gestures and DOTween. Start hooks the gesture events. A drag adds each frame's movement to
 * deltaY, starting from the dock's current local y, clamps the dock between 0 and
 * expandedPosition, and squashes the handle when it is pulled past either end. On release, the
 * dock opens if it ended higher than it started. dockOpened makes OpenDock and CloseDock act only
 * on a real change. dragging pauses the idle wobble in Update.
 */
using UnityEngine;
using TouchScript.Gestures;
using System;
using DG.Tweening;

public class DockSlider : MonoBehaviour
{	
	
	public CharacterSelectionDock selectionDock; // Dock
	public Transform dockTransform;
	public Transform dragger;
	float expandedPosition = 0.83f;
	/// <summary>
	/// Never assigned in this class, so it keeps its default of 0 and collapsing moves the dock to
	/// local y 0, which is also the lower clamp while dragging.
	/// </summary>
	float collapsedPosition;
	
	TransformGesture transformGesture;
	TapGesture tapGesture;
	
	float deltaY;
	float touchStart;
	
	public bool dockOpened;
	bool dragging;
	
	void OnTouchStarted (object obj, EventArgs ev)
	{
		dragging = true;
		
		deltaY = dockTransform.localPosition.y;
		touchStart = deltaY;
	}
	
	void OnTouching (object obj, EventArgs ev)
	{
		dragging = true;
		
		TransformGesture gesture = obj as TransformGesture;
		
		// Accumulates the raw movement, including overshoot past the clamps, so the stretch below
		// can grow with it.
		deltaY = deltaY + gesture.DeltaPosition.y;
		
		float coordinateToMove = deltaY;
		
		float stretch = 0;
		
		if(coordinateToMove < 0){
			coordinateToMove = 0;
			// Below 0 the stretch is half the overshoot: deltaY -0.4 gives stretch 0.2 and handle
			// scale (1.2, 0.9). Past an overshoot of 2 the gesture is cancelled, and Cancelled
			// also runs OnTouchEnded.
			stretch = Mathf.Abs(deltaY*0.5f);

			if(stretch > 1){
				gesture.Cancel();
			}
			
		}else if(coordinateToMove > expandedPosition){
			coordinateToMove = expandedPosition;
			// Above the top the stretch is negative: deltaY 1.0 gives 0.83 - 1.0 = -0.17 and scale
			// (0.83, 1.085). The gesture cancels once deltaY exceeds 1.18.
			stretch = expandedPosition - Mathf.Abs( deltaY);

			if(stretch < -0.35f){
				gesture.Cancel();
			}
		}
		
		dockTransform.localPosition = new Vector3(0, coordinateToMove,0);
	
		dragger.localScale = new Vector3(1+stretch, 1-(stretch*0.5f),1);
	}
	
	void OnTouchEnded (object obj, EventArgs ev)
	{
		// Any upward net move opens the dock, however small; no move or a downward move closes it.
		if(touchStart < deltaY){
			OpenDock();
		}else{
			CloseDock();
		}	
		
		// dragging is cleared only after the elastic return ends, so the Update wobble doesn't
		// overwrite this scale tween.
		dragger.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutElastic).OnComplete(()=>{
			dragging = false;
		});

	}
	
	void OnTap(object obj, EventArgs ev)
	{

		if(dockOpened){
			CloseDock();
			
			dragger.DOScale(new Vector3(0.8f, 1.2f,1), 0.1f);
		}else{
			OpenDock();
			
			dragger.DOScale(new Vector3(1.2f, 0.8f,1), 0.1f);
		}
		
		// Starts after the 0.1 s squash above has finished, then springs the handle back to normal
		// size.
		dragger.DOScale(Vector3.one, 0.5f).SetDelay(0.15f).SetEase(Ease.OutElastic);
	}
	
	void OpenDock()
	{
		if(!dockOpened){
			selectionDock.Show();

			dockOpened = true;
			
			dockTransform.DOLocalMoveY(expandedPosition, 0.5f).SetEase(Ease.OutExpo);

			GameManager.instance.soundKit.PlayClip(SceneSound.instance.OpenWindow,  CalviLioKit.SoundKitChannel.SFX_CHANNEL);
		}
		
	}
	
	public void CloseDock(bool shouldPlaySound = true)
	{
		if(dockOpened){
			selectionDock.Hide();
			dockOpened = false;
			
			dockTransform.DOLocalMoveY(collapsedPosition, 0.5f).SetEase(Ease.OutExpo);

			if(shouldPlaySound){
				GameManager.instance.soundKit.PlayClip(SceneSound.instance.ParentalGateWrongButton,  CalviLioKit.SoundKitChannel.SFX_CHANNEL);
			}
		}
		
	}
	
	public void HideDockForIntroduction()
	{
		// Places the dock at y -0.5, below the collapsed position of 0.
		dockTransform.localPosition = new Vector3(dockTransform.localPosition.x, -0.5f, dockTransform.localPosition.z);
	}
	
	public void ShowDockAfterIntroduction()
	{
		// Marks the dock closed without calling Hide or playing a sound, then slides it up to the
		// collapsed position after a 0.5 s delay.
		dockOpened = false;
		dockTransform.DOLocalMoveY(collapsedPosition, 0.5f).SetDelay(0.5f).SetEase(Ease.OutExpo);
	}
	
	void Start ()
	{
		if(transformGesture == null){
			transformGesture = GetComponent<TransformGesture>();
		}
		
		if(tapGesture == null){
			tapGesture = GetComponent<TapGesture>();
		}
		
		transformGesture.TransformStarted += OnTouchStarted;
		transformGesture.Transformed += OnTouching;
		transformGesture.Cancelled += OnTouchEnded;
		transformGesture.TransformCompleted += OnTouchEnded;
		
		tapGesture.Tapped += OnTap;
	}
	
	void Update ()
	{	
		if(dragging == false){
			// The idle wobble varies each axis by ±0.02 at 6 rad/s, about one cycle every 1.05 s.
			float scaleX = 1f + (0.02f * Mathf.Cos(6 * Time.time));
			float scaleY = 1f + (0.02f * Mathf.Sin(6 * Time.time));
			
			dragger.transform.localScale = new Vector3(scaleX, scaleY, 1);

		}
	}
}
