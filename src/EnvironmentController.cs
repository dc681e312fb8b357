/*
 * Animates two pieces of scenery: a train that crosses between two fixed x positions on DOTween
 * tweens, and a bar that circles continuously in Update. Each crossing restarts itself with a
 * random direction and delay, and the loop only begins once the game state becomes Playing.
 */
using UnityEngine;
using DG.Tweening;
using CalviLioKit;

public class EnvironmentController : MonoBehaviour {

	private Tween trainTween;
	public Transform train;
	public Transform bar;
	private int direction;
	private float timeCounter;

	Vector3 leftPosition = new Vector3(-66,0.5f,14);
	Vector3 rightPosition = new Vector3(82,0.5f,14);

	private void MoveTrain () {
		
		if(trainTween != null) {
			trainTween.Kill();
		}

		// The integer Random.Range excludes its upper bound, so direction is 0 or 1, and each
		// value starts the train at one end and sends it to the other.
		direction = Random.Range(0,2);

		float finalPositionX;

		if(direction == 1) {
			train.position = leftPosition;
			train.rotation = Quaternion.Euler (new Vector3(0,180,0));
			finalPositionX = rightPosition.x;
		} else {
			train.position = rightPosition;
			train.rotation = Quaternion.Euler (new Vector3(0,0,0));
			finalPositionX = leftPosition.x;
		}

		trainTween = train.DOLocalMoveX(finalPositionX,30).SetEase(Ease.Linear).SetDelay(Random.Range(2f,6f)).OnComplete(MoveTrain);

	}

	private void OnGameStateChanged () {

		GameState gameState = GameManager.instance.gameState;

		switch (gameState) {
		case GameState.Playing:
			train.position = new Vector3(40,0.5f,14);
			trainTween = train.DOLocalMoveX(leftPosition.x,22).SetEase(Ease.Linear).OnComplete(MoveTrain);
			break;
		default:
			break;
		}
	}
	
	private void Start () {
		GameManager.instance.gameStateChanged += OnGameStateChanged;
	}

	private void Update () {
		timeCounter += Time.deltaTime*10f;
		
		// timeCounter grows by 10 per second, so the bar traces a circle of radius 0.2 about every
		// 0.63 seconds (2π/10).
		float yPos = Mathf.Cos(timeCounter)*0.2f;
		float zPos = 0.4f + Mathf.Sin(timeCounter)*0.2f;
		bar.localPosition = new Vector3(yPos,zPos,0);
	}
}
