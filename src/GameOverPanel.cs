using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour 
{
    public Text ScoreLabel;
	public Text BestScoreLabel;
	public Text AverageScoreLabel;

    // Use this for initialization
    private void Start () 
    {
        ScoreLabel.text = GameObject.Find("Game Manager").GetComponent<GameManager>().Score.ToString();

		int totalGames = PlayerPrefs.GetInt("TotalGames");
		int totalScore = PlayerPrefs.GetInt("TotalScore");
		// Integer division truncates, e.g. 250 over 3 games shows 83. TotalGames must be nonzero
		// or this throws DivideByZeroException.
		AverageScoreLabel.text = (totalScore / totalGames).ToString();

		BestScoreLabel.text = PlayerPrefs.GetInt("HighScore").ToString();

		Invoke("ShowInterstitial", 0.5f);
    }

    private void ShowInterstitial()
    {
    }

    private void RequestNewInterstitial()
    {

    }
}
