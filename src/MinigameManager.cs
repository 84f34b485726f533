/*
 * Runs the zombie game's rounds. Start shows the menu, StartGame resets the score and launches a
 * spawn loop, and GameOver stops the spawns, frees the cursor and shows the game-over panel. Every
 * clone is kept in one list so the next StartGame, which RestartGame also calls, can destroy the
 * previous round's zombies.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The zombie game on the tower's computer: a menu, waves of zombies walking at the player, the
/// score, game over when one reaches the player, restart, and the view in or out of full screen.
/// </summary>
public class MinigameManager : MonoBehaviour
{
    public static MinigameManager instance;

    public bool inMenu = true;
    public bool isPlaying;
    public bool isFullScreen;
    public int score;

    public FirstPersonController firstPersonController;
    public Image playGameIcon;
    public Image exitIcon;
    public Image playAgainIcon;

    public GameObject menuPanel;
    public GameObject gameOverPanel;
    public TMP_Text scoreText;
    public RectTransform gameView;
    public Vector3 fullScreenScale = new Vector3(2f, 2f, 1f);

    public Zombie zombiePrefab;
    public Transform[] spawnPoints;
    public float spawnInterval = 3f;

    readonly List<Zombie> zombies = new List<Zombie>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The prefab is an object in the scene used as a template. It is hidden so it doesn't act
        // on its own, and since clones copy its inactive state, each spawned one is switched on.
        zombiePrefab.gameObject.SetActive(false);
        ShowMenu();
    }

    void ShowMenu()
    {
        inMenu = true;
        isPlaying = false;
        menuPanel.SetActive(true);
        gameOverPanel.SetActive(false);
        firstPersonController.enabled = false;
    }

    public void StartGame()
    {
        ClearZombies();
        inMenu = false;
        isPlaying = true;
        score = 0;
        scoreText.text = "0";
        menuPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        firstPersonController.enabled = true;
        StartCoroutine(SpawnZombies());
    }

    public void RestartGame()
    {
        StartGame();
    }

    IEnumerator SpawnZombies()
    {
        int next = 0;
        while (isPlaying)
        {
            // The spawn points are used in turn: with three points, spawns go 0, 1, 2, 0. next
            // starts at 0 each round, so every round begins at the first point.
            Transform point = spawnPoints[next++ % spawnPoints.Length];
            Zombie zombie = Instantiate(zombiePrefab, point.position, point.rotation);
            zombie.gameObject.SetActive(true);
            zombies.Add(zombie);
            // isPlaying is checked only after each wait; GameOver's StopAllCoroutines ends the
            // loop at once.
            yield return new WaitForSeconds(spawnInterval);
        }
    }

    public void IncreaseScore(int points)
    {
        score += points;
        scoreText.text = score.ToString();
    }

    /// <summary>
    /// A zombie reached the player.
    /// </summary>
    public void GameOver()
    {
        // Once the round has ended, a second zombie reaching the player does nothing.
        if (!isPlaying)
        {
            return;
        }
        StopAllCoroutines();
        isPlaying = false;
        inMenu = true;
        firstPersonController.enabled = false;
        gameOverPanel.SetActive(true);
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    void ClearZombies()
    {
        foreach (Zombie zombie in zombies)
        {
            // A zombie that was already destroyed tests false here and is skipped.
            if (zombie)
            {
                Destroy(zombie.gameObject);
            }
        }
        zombies.Clear();
    }

    public void FullScreen()
    {
        isFullScreen = true;
        gameView.localScale = fullScreenScale;
    }

    public void ExitFullScreen()
    {
        isFullScreen = false;
        // Leaving full screen always restores a scale of one, not any earlier scale.
        gameView.localScale = Vector3.one;
    }
}
