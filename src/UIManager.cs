using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's HUD beside GameManager: messages, the run's score, and the game-over panel with
/// its Continue button.
/// </summary>
public class UIManager : MonoBehaviour 
{
    [SerializeField]
    private Text labelScore;

    [SerializeField]
    private GameObject gameOverPanel;

    [SerializeField]
    private Text labelDistance;

    private GameManager gameManager;
    private HUDMessage hudMessage;

    private void Awake()
    {
        // GameManager.Start shows the first countdown message before this Start runs.
        gameManager = GetComponent<GameManager>();
        hudMessage = GameObject.Find("HUD Message").GetComponent<HUDMessage>();
    }

    private void Start()
    {
        FindObjectOfType<MusicManager>().PlayMusic(MusicMode.Game);
    }

    public void ShowMessage(string message)
    {
        hudMessage.ShowMessage(message);
    }

    public void UpdateScore(int score)
    {
        labelScore.text = score.ToString();
    }

    public void GameOver(float distance)
    {
        labelDistance.text = ((int)distance).ToString();
        gameOverPanel.SetActive(true);
    }

    /// <summary>
    /// The Continue button's handler. The panel stays up when the run has fewer than 100 gems.
    /// </summary>
    public void ContinueClicked()
    {
        if (gameManager.ContinueGame())
        {
            gameOverPanel.SetActive(false);
        }
    }
}
