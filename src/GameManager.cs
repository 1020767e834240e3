/*
 * Runs one play session: it builds track ahead, counts down before play, tracks score and
 * distance, handles pickups and stores statistics in PlayerPrefs. Awake picks a chunk colour and
 * chains four chunks from the one already in the scene. Start finds the audio, UI and player, then
 * runs a countdown that repeats each second until GO speeds the player up. Update tracks distance
 * and the magnet only once CountDown reaches zero. ChunkColour changes every ten seconds for
 * MaterialColourizer to follow. GameOver, ContinueGame and BankGems move totals between this run
 * and the stored preferences.
 */
using System;
using UnityEngine;
using UnityEngine.PostProcessing;

public class GameManager : MonoBehaviour {
    public GameObject[] PossibleChildren;
    public GameObject TestChunk;
    public Color[] PossibleColours;

    public int Score;
    public bool Paused;

    PlayerController player;
    Transform playerTransform;
    Vector3 startPos;
    Chunk LastChunk;
    UniversalAudio universalAudio;
    UIManager uiManager;
    [SerializeField]
    PostProcessingProfile postProcessingProfile;

    public bool Magnet;
    /// <summary>
    /// Start time of the current magnet; Update turns it off 8000 ms later.
    /// </summary>
    DateTime lastMagnet = DateTime.Now;
    public float DistanceTravelled;

    [SerializeField]
    GameObject goalPrefab;
    [SerializeField]
    GameObject magnetParticle;
    bool spawnedGoal;
    public Color ChunkColour = Color.red;
    public Color PreviousColour = Color.blue;
    public int ScoreModifier = 1;
    /// <summary>
    /// Begins at 4, so the first DoCountDown shows 3; the sequence is 3, 2, 1, then GO, leaving 0,
    /// which Update treats as running.
    /// </summary>
    public int CountDown = 4;

    private void Awake()
    {
        // Chosen before the chunks below are spawned, because their MaterialColourizer reads it.
        ChunkColour = PossibleColours[UnityEngine.Random.Range(0, PossibleColours.Length)];
        // The chunk already placed in the scene starts the chain that each NextChunk extends.
        LastChunk = FindObjectOfType<Chunk>();
        NextChunk();
        NextChunk();
        NextChunk();
        NextChunk();
    }

    // Use this for initialization
    void Start () {
        universalAudio = GameObject.Find("Universal Audio").GetComponent<UniversalAudio>();
        uiManager = GetComponent<UIManager>();
        playerTransform = GameObject.Find("Player").transform;
        player = playerTransform.gameObject.GetComponent<PlayerController>();
        InvokeRepeating("NewColour", 10, 10);
        Time.timeScale = 1;
        DoCountDown();
    }

    void DoCountDown()
    {
        // Clears any other pending call so only one countdown chain continues, for example when
        // ResetCountdown schedules one while another is waiting.
        CancelInvoke("DoCountDown");
        universalAudio.PlayCountDown();
        if (CountDown > 1)
        {
            CountDown--;
            uiManager.ShowMessage(CountDown.ToString());
            Invoke("DoCountDown", 1);            
        }
        else
        {
            uiManager.ShowMessage("GO");
            player.IncreaseSpeed();
            FindObjectOfType<MusicManager>().FadeUp();
            CountDown--;
        }
    }

    public void ResetCountdown()
    {
        player.Stop();
        CountDown = 4;
        // Setting CountDown above zero again also pauses Update's distance and magnet tracking
        // until GO.
        Invoke("DoCountDown", 1);
    }

    // Update is called once per frame
    void Update () {
        if (CountDown > 0) return;

        // Only the z difference from startPos counts, so sideways movement adds nothing.
        float dist = Vector3.Distance(startPos, new Vector3(startPos.x, startPos.y, playerTransform.position.z));

        // Keeps the furthest distance reached, so moving back never lowers it.
        if (dist > DistanceTravelled)
            DistanceTravelled = dist;

        if (Magnet)
        {
            // Measured with DateTime.Now, so the 8000 ms runs in wall-clock time regardless of
            // Time.timeScale.
            if ((DateTime.Now - lastMagnet).TotalMilliseconds > 8000)
                StopMagnet();
        }
    }

    public bool ContinueGame()
    {
        // Continuing costs 100 from this run's score; with less, nothing changes and false is
        // returned.
        int cost = 100;

        if(Score >= cost)
        {
            Score -= cost;

            float TotalGames = PlayerPrefs.GetFloat("TotalGames");
            float TotalDistance = PlayerPrefs.GetFloat("TotalDistance");
            // Reverses the increments GameOver makes to these totals, so a continued run is
            // counted once.
            PlayerPrefs.SetFloat("TotalGames", TotalGames - 1);
            PlayerPrefs.SetFloat("TotalDistance", TotalDistance - DistanceTravelled);
            ResetCountdown();
            player.ContinueGame();
            
            return true;
        }

        return false;
    }

    public void NextChunk()
    {
        GameObject next = LastChunk.NextChunk();

        // Only a newly spawned chunk becomes LastChunk; if the last one had already spawned, it
        // stays.
        if (next != null)
            LastChunk = next.GetComponent<Chunk>();

        Vector3 nextChunkPos = next.transform.position;

        float dist = Vector3.Distance(startPos, new Vector3(startPos.x, startPos.y, nextChunkPos.z)); ;
        float bestDist = PlayerPrefs.GetFloat("BestDistance");

        // Places the goal once, on the first chunk beyond the stored best distance; a bestDist of
        // 0 means no record yet, and dist > 10 skips the opening chunks.
        if (!spawnedGoal && bestDist != 0 && dist > 10 && dist > bestDist)
        {
            // Mirrored chunks (x scale -1) take the offset toward negative x, others toward
            // positive x.
            if (next.transform.localScale.x == -1)
            {
               nextChunkPos = new Vector3(nextChunkPos.x - 0.634f, nextChunkPos.y, nextChunkPos.z);
            }
            else
            {
                nextChunkPos = new Vector3(nextChunkPos.x + 0.634f, nextChunkPos.y, nextChunkPos.z);
            }
            // Parented to the chunk, so it is destroyed when the chunk is.
            Instantiate(goalPrefab, nextChunkPos, Quaternion.identity, next.transform);
            spawnedGoal = true;
        }
    }

    void NewColour()
    {
        PreviousColour = ChunkColour;
        ChunkColour = PossibleColours[UnityEngine.Random.Range(0, PossibleColours.Length)];
    }

    public void StartMotionBlur()
    {
        // The settings are a struct copy, so they are changed and then assigned back; 0.75 frame
        // blending turns the blur on and 0 turns it off.
        var settings = postProcessingProfile.motionBlur.settings;
        settings.frameBlending = 0.75f;
        postProcessingProfile.motionBlur.settings = settings;
    }

    public void StopMotionBlur()
    {
        var settings = postProcessingProfile.motionBlur.settings;
        settings.frameBlending = 0f;
        postProcessingProfile.motionBlur.settings = settings;
    }

    public void StartMagnet()
    {
        // Picking up another magnet while one is active restarts the 8000 ms window.
        lastMagnet = DateTime.Now;
        Magnet = true;
        magnetParticle.SetActive(true);
    }

    public void StopMagnet()
    {
        Magnet = false;
        magnetParticle.SetActive(false);
    }

    public void PickupItem(PickupType item)
    {
        switch (item)
        {
            case PickupType.Gem:
                // ScoreModifier is 1 until a boost sets it to 2; nothing here sets it back, so
                // later gems score 2.
                Score += ScoreModifier;
                universalAudio.PlayGem();
                uiManager.UpdateScore(Score);
                break;
            case PickupType.Boost:
                ScoreModifier = 2;
                player.Boost();
                universalAudio.PlayBoost();
                break;
            case PickupType.Magnet:
                StartMagnet();
                universalAudio.PlayMagnet();
                break;
        }
    }

    public void GameOver()
    {
        StopMagnet();
        StopMotionBlur();
        // The best distance only ever rises, while the game and distance totals always accumulate.
        float BestDistance = PlayerPrefs.GetFloat("BestDistance");
        if (DistanceTravelled > BestDistance)
            PlayerPrefs.SetFloat("BestDistance", DistanceTravelled);

        float TotalGames = PlayerPrefs.GetFloat("TotalGames");
        float TotalDistance = PlayerPrefs.GetFloat("TotalDistance");
        PlayerPrefs.SetFloat("TotalGames", TotalGames + 1);
        PlayerPrefs.SetFloat("TotalDistance", TotalDistance + DistanceTravelled);

        uiManager.GameOver(DistanceTravelled);
        FindObjectOfType<MusicManager>().FadeDown();
    }

    public void BankGems()
    {
        int banked = PlayerPrefs.GetInt("Gems");
        // Adds this run's score to the stored Gems and zeroes it, so a second call adds nothing.
        banked += Score;
        PlayerPrefs.SetInt("Gems", banked);
        Score = 0;
    }
}
