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

		float totalGames = PlayerPrefs.GetFloat("TotalGames");
		float totalDistance = PlayerPrefs.GetFloat("TotalDistance");
		// The average distance is truncated, e.g. 250 over 3 games shows 83. GameManager.GameOver
		// has already counted this run, so TotalGames is at least 1.
		AverageScoreLabel.text = ((int)(totalDistance / totalGames)).ToString();

		BestScoreLabel.text = ((int)PlayerPrefs.GetFloat("BestDistance")).ToString();

		Invoke("ShowInterstitial", 0.5f);
    }

    private void ShowInterstitial()
    {
    }

    private void RequestNewInterstitial()
    {

    }
}
