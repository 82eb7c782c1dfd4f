using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a game in the Play scene: questions 1 to 15, answers, the clock, the lifelines, the layers
/// and the end. Freeze stops input to the game and its clock while a layer or an answer is shown.
/// </summary>
public class PlaySceneController : MonoBehaviour
{
	public static bool Freeze;
	public static bool IsShowLayer;

	public AnswerChoiceController[] AnswerChoices;
	public GameObject ConfirmAnswerLayer;
	public GameObject QuitLayer;
	public GameObject AudienceHelpLayer;
	public GameObject CallHelpLayer;
	public GameObject BuyHelpLayer;
	public GameObject EndGameLayer;

	private const int LastQuestion = 15;
	private static readonly Vector3 LayerPosition = new Vector3(0, 0, -4);

	private QuestionController _questionController;
	private QuestionNumberController _questionNumberController;
	private ScoreController _scoreController;
	private TimeController _timeController;
	private HelpLayerController _helpLayerController;
	private AudioSource _backgroundMusic;

	private Question _currentQuestion;
	private int _questionNumber;
	private int _answerChoice;
	private readonly int[] _availableChoices = new int[4];
	private bool _wasFrozen;

	void Awake()
	{
		_questionController = FindObjectOfType<QuestionController>();
		_questionNumberController = FindObjectOfType<QuestionNumberController>();
		_scoreController = FindObjectOfType<ScoreController>();
		_timeController = FindObjectOfType<TimeController>();
		_helpLayerController = FindObjectOfType<HelpLayerController>();
		_backgroundMusic = GetComponent<AudioSource>();
	}

	void Start()
	{
		FindObjectOfType<AECanvas>().AnalyticsPlay();
		if (SettingManager.IsSoundOn)
		{
			PlayBackgroundMusic();
		}
		NewGame();
	}

	void Update()
	{
		// The clock stops while play is frozen and goes on when it is not, unless time is up.
		if (Freeze != _wasFrozen)
		{
			_wasFrozen = Freeze;
			if (Freeze)
			{
				_timeController.PauseTimer();
			}
			else if (!_timeController.IsTimeUp)
			{
				_timeController.ResumeTimer();
			}
		}
	}

	public void NewGame()
	{
		Freeze = false;
		IsShowLayer = false;
		_helpLayerController.Reset();
		_scoreController.SetScore(0);
		TrackingService.StartGameTracking();
		_questionNumber = 1;
		SetQuestion(QuestionPack.GetQuestion(_questionNumber));
	}

	private void SetQuestion(Question question)
	{
		_currentQuestion = question;
		_questionNumberController.SetQuestionNumber(_questionNumber);
		_questionController.SetQuestionContent(question.QuestionContent);
		string[] choices = { question.ChoiceA, question.ChoiceB, question.ChoiceC, question.ChoiceD };
		for (int i = 0; i < 4; i++)
		{
			AnswerChoices[i].SetAnswer(Const.ChoiceLetters[i] + ": " + choices[i]);
			_availableChoices[i] = 1;
		}
		_timeController.ResetTimer();
		_timeController.StartTimer();
	}

	public Question GetCurrentQuestion()
	{
		return _currentQuestion;
	}

	/// <summary>
	/// One entry per answer A to D: 1 while it is shown, -1 once a lifeline has removed it.
	/// </summary>
	public int[] GetAvailableChoices()
	{
		return _availableChoices;
	}

	public void SetAnswerChoice(int answerIndex)
	{
		_answerChoice = answerIndex;
		if (SettingManager.IsConfirmAnswer)
		{
			Freeze = true;
			IsShowLayer = true;
			Instantiate(ConfirmAnswerLayer, LayerPosition, Quaternion.identity);
		}
		else
		{
			ConfirmAnswer();
		}
	}

	public void CancelAnswer()
	{
		AnswerChoices[_answerChoice].CancelAnswerChoice();
	}

	public void ConfirmAnswer()
	{
		Freeze = true;
		StartCoroutine(CheckAnswer());
	}

	private IEnumerator CheckAnswer()
	{
		int rightIndex = _currentQuestion.RightChoice - 1;
		if (_answerChoice != rightIndex)
		{
			yield return StartCoroutine(ShowLost());
			yield break;
		}
		yield return new WaitForSeconds(AnswerChoices[rightIndex].SetRightAnimation());
		_scoreController.SetScore(_questionNumber);
		if (_questionNumber == LastQuestion)
		{
			EndGame(false, true);
			yield break;
		}
		_questionNumber++;
		SetQuestion(QuestionPack.GetQuestion(_questionNumber));
		Freeze = false;
	}

	/// <summary>
	/// Shows the wrong answer, if one was picked, and the right one, then ends the game.
	/// </summary>
	private IEnumerator ShowLost()
	{
		if (_answerChoice >= 0)
		{
			AnswerChoices[_answerChoice].SetWrongAnimation();
		}
		yield return new WaitForSeconds(AnswerChoices[_currentQuestion.RightChoice - 1].SetRightAnimation());
		EndGame(false, false);
	}

	public void TimeUp()
	{
		Freeze = true;
		_answerChoice = -1;
		StartCoroutine(ShowLost());
	}

	/// <summary>
	/// Ends the game. A player who stops keeps the money of the last question answered; a wrong
	/// answer or time up keeps only the last milestone passed (5 or 10), below 5 nothing.
	/// </summary>
	public void EndGame(bool isStop, bool isWin)
	{
		Freeze = true;
		IsShowLayer = true;
		_timeController.PauseTimer();
		int passed = _questionNumber - 1;
		if (isWin)
		{
			passed = LastQuestion;
		}
		else if (!isStop)
		{
			passed = passed >= 10 ? 10 : (passed >= 5 ? 5 : 0);
		}
		int score = _scoreController.GetScoreAtQuestion(passed);
		ScoreManager.SaveScore(score);
		TrackingService.EndGameTracking(passed);
		GameObject layer = Instantiate(EndGameLayer, LayerPosition, Quaternion.identity);
		layer.GetComponent<EndGameLayerController>().SetResult(passed, score);
	}

	public void BackKeyPressed()
	{
		if (IsShowLayer)
		{
			return;
		}
		Freeze = true;
		IsShowLayer = true;
		Instantiate(QuitLayer, LayerPosition, Quaternion.identity);
	}

	/// <summary>
	/// Removes two wrong answers that are still shown, never the right one. A bought 50:50 comes
	/// from the buy layer, which froze play.
	/// </summary>
	public void UseFiftyHelp(bool isBought)
	{
		int rightIndex = _currentQuestion.RightChoice - 1;
		List<int> wrongChoices = new List<int>();
		for (int i = 0; i < 4; i++)
		{
			if (i != rightIndex && _availableChoices[i] == 1)
			{
				wrongChoices.Add(i);
			}
		}
		for (int removed = 0; removed < 2 && wrongChoices.Count > 0; removed++)
		{
			int pick = wrongChoices[Random.Range(0, wrongChoices.Count)];
			wrongChoices.Remove(pick);
			_availableChoices[pick] = -1;
			AnswerChoices[pick].DeleteAnswer();
		}
		if (isBought)
		{
			Freeze = false;
		}
		IsShowLayer = false;
	}

	public void UseAudienceHelp()
	{
		Freeze = true;
		GameObject layer = Instantiate(AudienceHelpLayer, LayerPosition, Quaternion.identity);
		layer.GetComponent<AudienceHelpLayerController>().GeneratePercent(_questionNumber, _currentQuestion.RightChoice - 1, _availableChoices);
	}

	public void UseCallHelp()
	{
		Freeze = true;
		Instantiate(CallHelpLayer, LayerPosition, Quaternion.identity);
	}

	/// <summary>
	/// Replaces the question with another of the same level, with a fresh clock.
	/// </summary>
	public void UseChangeQuestionHelp()
	{
		SetQuestion(QuestionPack.GetQuestion(_questionNumber));
		Freeze = false;
		IsShowLayer = false;
	}

	/// <summary>
	/// Offers a used lifeline for xu: 1 audience, 2 fifty-fifty, 3 call, 4 change question.
	/// </summary>
	public void UseBuyHelp(int helpIndex)
	{
		AEGlobals.HELP_INDEX = helpIndex;
		Freeze = true;
		Instantiate(BuyHelpLayer, LayerPosition, Quaternion.identity);
	}

	public void PlayBackgroundMusic()
	{
		_backgroundMusic.Play();
	}

	public void StopBackgroundMusic()
	{
		_backgroundMusic.Stop();
	}
}
