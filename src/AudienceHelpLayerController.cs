/*
 * Builds the audience-poll bar chart for four answer choices. GeneratePercent draws a random share
 * for the right answer, with a lower range for later questions, and splits the rest randomly among
 * the other choices. It gives any leftover to the first nonzero entry and then calls SetPercent,
 * which scales each bar by its share and moves its label to match. Shares stay in _percents
 * between calls, and Awake must run first to find the bars and labels under the Popup child.
 */
using UnityEngine;

public class AudienceHelpLayerController : MonoBehaviour {
	// Transform of each answer
	private Transform _percentA;
	private Transform _percentB;
	private Transform _percentC;
	private Transform _percentD;

	private Transform _percentTextA;
	private Transform _percentTextC;
	private Transform _percentTextB;
	private Transform _percentTextD;

	/// <summary>
	/// Shares for choices A to D, indexed the same way as rightChoice and availableChoices; an
	/// entry still at zero is what the fill loops treat as unassigned.
	/// </summary>
	private int[] _percents;

	void Awake () {
        _percents = new int[4];
		_percentA = transform.Find("Popup").Find("PercentA");
		_percentB = transform.Find("Popup").Find("PercentB");
		_percentC = transform.Find("Popup").Find("PercentC");
		_percentD = transform.Find("Popup").Find("PercentD");
		_percentTextA = transform.Find("Popup").Find("PercentContentA");
		_percentTextB = transform.Find("Popup").Find("PercentContentB");
		_percentTextC = transform.Find("Popup").Find("PercentContentC");
		_percentTextD = transform.Find("Popup").Find("PercentContentD");
	}

	void Update () {
	}

	/// <summary>
	/// Generates the percent.
	/// </summary>
	/// <param name="currentQuestion">Current question.</param>
	/// <param name="rightChoice">Right choice.</param>
	/// <param name="availableChoices">Available choices.</param>
	public void GeneratePercent(int currentQuestion, 
		int rightChoice, int[] availableChoices) {
		int remainChoiceNumber = 0;
		int remainPercent = 100;
		int rightPercent = 0; // For avoiding possible negtive result

		// Integer Random.Range excludes its upper bound, so the right share is 30 to 79 below
		// question 5, 25 to 74 below question 10, and 10 to 49 after that.
		if (currentQuestion < 5) {
			rightPercent = UnityEngine.Random.Range(0, 50) + 
				30;
		} else if (currentQuestion < 10) {
			rightPercent = UnityEngine.Random.Range(0, 50) + 
				25;
		} else {
			rightPercent = UnityEngine.Random.Range(0, 40) + 
				10;
		}

		_percents[rightChoice] = rightPercent;
		remainPercent -= rightPercent;

		// Counts the choices flagged 1; fewer than four means some were removed, so only the
		// flagged ones receive a share below.
		for (int i = 0; i < 4; i++) {
			if (availableChoices[i] == 1) {
				remainChoiceNumber++;
			}
		}

		if (remainChoiceNumber < 4) {
			for (int i = 0; i < 4; i++) {
				if (availableChoices[i] == 1 && _percents[i] == 0) {
					// Each pick is drawn from what is still left, so the picks cannot exceed the
					// remainder; e.g. a right share of 60 leaves 40, and a pick of 15 leaves 25
					// for the next. The right choice is skipped because its entry is already
					// nonzero.
					_percents[i] = UnityEngine.Random.Range(0, remainPercent);
					remainPercent -= _percents[i];
				}
			}
		} else {
			for (int i = 0; i < 4; i++) {
				if (_percents[i] == 0) {
					_percents[i] = UnityEngine.Random.Range(0, remainPercent);
					remainPercent -= _percents[i];
				}
			}
		}

		// Assign all remain percents to the first enable answer.
		if (remainPercent > 0) {
			// Leftover is added to the first nonzero entry in A to D order, which need not be the
			// right choice.
			if (_percents[0] > 0) {
				_percents[0] += remainPercent;
			} else if (_percents[1] > 0) {
				_percents[1] += remainPercent;
			} else if (_percents[2] > 0) {
				_percents[2] += remainPercent;
			} else if (_percents[3] > 0) {
				_percents[3] += remainPercent;
			}
		}

		SetPercent();
	}

	/// <summary>
	/// Sets the percent on each note.
	/// </summary>
	private void SetPercent() {
		// Reads the bar height before the bar's scale changes, so each label drops by the
		// uncovered part of the full bar; e.g. a share of 40 on a bar 2 units tall lowers the
		// label by 1.2 and scales the bar to 0.4 of its current height.
		_percentTextA.position = new Vector3(_percentTextA.position.x, 
			_percentTextA.position.y - 
			_percentA.GetComponent<Renderer>().bounds.size.y * (1f - _percents[0] / 100f), 
			_percentTextA.position.z);
		_percentTextA.GetComponent<TextMesh>().text =_percents[0] + "%";
		_percentA.localScale = new Vector3(_percentA.localScale.x,
			_percentA.localScale.y * _percents[0] / 100f, _percentA.localScale.z);

		_percentTextB.position = new Vector3(_percentTextB.position.x, 
			_percentTextB.position.y - 
			_percentB.GetComponent<Renderer>().bounds.size.y * (1f - _percents[1] / 100f), 
			_percentTextB.position.z);
		_percentTextB.GetComponent<TextMesh>().text =_percents[1] + "%";
		_percentB.localScale = new Vector3(_percentB.localScale.x,
			_percentB.localScale.y * _percents[1] / 100f, _percentB.localScale.z);

		_percentTextC.position = new Vector3(_percentTextC.position.x, 
			_percentTextC.position.y - 
			_percentC.GetComponent<Renderer>().bounds.size.y * (1f - _percents[2] / 100f), 
			_percentTextC.position.z);
		_percentTextC.GetComponent<TextMesh>().text =_percents[2] + "%";
		_percentC.localScale = new Vector3(_percentC.localScale.x,
			_percentC.localScale.y * _percents[2] / 100f, _percentC.localScale.z);

		_percentTextD.position = new Vector3(_percentTextD.position.x, 
			_percentTextD.position.y - 
			_percentD.GetComponent<Renderer>().bounds.size.y * (1f - _percents[3] / 100f), 
			_percentTextD.position.z);
		_percentTextD.GetComponent<TextMesh>().text =_percents[3] + "%";
		_percentD.localScale = new Vector3(_percentD.localScale.x,
			_percentD.localScale.y * _percents[3] / 100f, _percentD.localScale.z);
	}
}
