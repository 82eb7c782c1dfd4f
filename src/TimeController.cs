/*
 * Counts down a 30-second timer shown as "0:N" in a child TextMesh. When the time runs out it
 * calls PlaySceneController.TimeUp once. Pause and resume keep the remaining time; ResetTimer
 * restores 30 seconds and stops the timer.
 */
using UnityEngine;

public class TimeController : MonoBehaviour
{
	private TextMesh _content;
	private float _timeCountDown = 30f;

	private bool _isTimeRunning { get; set; }

	public bool IsTimeUp { get; set; }

	private void Awake()
	{
		_content = gameObject.GetComponentInChildren<TextMesh>();
		_isTimeRunning = false;
		IsTimeUp = false;
	}

	private void Start()
	{

	}

	private void Update()
	{
		if (_isTimeRunning)
		{
			_timeCountDown -= Time.deltaTime;
			// Rounding up shows 4.1 seconds left as "0:5". Seconds below 10 are not padded.
			_content.text = "0:" + Mathf.CeilToInt(_timeCountDown);
			if (_timeCountDown < 0f)
			{
				IsTimeUp = true;
				// Clearing the flag stops the countdown, so TimeUp fires once until StartTimer
				// runs again.
				_isTimeRunning = false;
				Debug.Log("Time up");
				GameObject.FindGameObjectWithTag("GameController").GetComponent<PlaySceneController>().TimeUp();
			}
		}
	}

	public void ResetTimer()
	{
		// A reset also stops the timer, so StartTimer must be called to run it again.
		_timeCountDown = 30f;
		_isTimeRunning = false;
		IsTimeUp = false;
	}

	public void StartTimer()
	{
		_isTimeRunning = true;
	}

	public void PauseTimer()
	{
		_isTimeRunning = false;
	}

	public void ResumeTimer()
	{
		_isTimeRunning = true;
	}
}
