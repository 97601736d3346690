/*
 * Drives the game's menus, timer, move count and record table. SetSubMenu shows only one entry of
 * menuItems at a time. isPlaying both runs the clock in Update and lets hovering a cube move the
 * arrows. After a win, CheckRecords finds where the move count ranks, WriteRecords inserts it and
 * shows the records menu, and RecordsClosed then moves on to the finished menu. Scores and names
 * are kept only in the text labels found by tag in Awake.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    public GameObject startMenu;
    public GameObject recordsMenu;
    public GameObject imagesMenu;
    public GameObject editMenu;
    public GameObject aboutMenu;
    public GameObject howToMenu;
    public GameObject winMenu;
    public GameObject resetMenu;
    public GameObject finishedMenu;
    public GameObject arrowsGroup;
    public GameObject recordInput;
    public GameObject cubesGroup;
    public GameObject timeLabel;
    public GameObject movesLabel;
    public GameObject levelLabel;
    public AudioClip winSound;

    public bool isPlaying;

    private Qubrix qubrixScript;
    private AudioSource source;
    private float gameTime;
    private int moves;
    private Text[] lbls;
    private Text[] nms;
    private string[] records;
    private string[] names;
    private int recordIndex;
    private bool record;
    
    /// <summary>
    /// Awake replaces this with the ten panels that SetSubMenu switches.
    /// </summary>
    private GameObject[] menuItems = new GameObject[10];

    private void Awake()
    {
        qubrixScript = cubesGroup.GetComponent<Qubrix>();
        // lbls and nms pair up by index: label i holds the move count of rank i and name i holds
        // its player, in child order.
        lbls = GameObject.FindGameObjectWithTag("MOVESG").GetComponentsInChildren<Text>();
        nms = GameObject.FindGameObjectWithTag("NAMESG").GetComponentsInChildren<Text>();

        source = GetComponent<AudioSource>();

        recordsMenu.SetActive(false);
        imagesMenu.SetActive(false);
        editMenu.SetActive(false);
        aboutMenu.SetActive(false);
        howToMenu.SetActive(false);
        arrowsGroup.SetActive(false);
        winMenu.SetActive(false);
        resetMenu.SetActive(false);
        finishedMenu.SetActive(false);

        menuItems = new GameObject[] {startMenu, recordsMenu, imagesMenu, editMenu, aboutMenu, howToMenu, winMenu, resetMenu, finishedMenu, arrowsGroup };
    }

    void Update()
    {
        if (isPlaying)
        {
            gameTime += Time.deltaTime;

            // For 125.7 seconds this gives minutes 2 and seconds 5; seconds are not zero-padded,
            // so the label reads 2:5.
            string minutes = Math.Floor((gameTime / 60)).ToString();
            string seconds = Math.Floor((gameTime % 60)).ToString();

            timeLabel.GetComponent<Text>().text = "TIME: " + minutes + ":" + seconds;
            movesLabel.GetComponent<Text>().text = "MOVES: " + moves;
        }
    }

    public void ToggleMainMenu(GameObject mainMenu)
    {
        // While a game is on screen, this button pauses the clock and offers a reset instead of
        // hiding the menu.
        if (isPlaying && arrowsGroup.activeSelf)
        {
            isPlaying = false;
            SetSubMenu(resetMenu);
        }else if (gameObject.activeSelf)
            gameObject.SetActive(false);
        else
            gameObject.SetActive(true);
    }

    public void SetSubMenu(GameObject menuToShow)
    {
        // A null argument hides every panel.
        if (menuToShow == null)
        {
            for (int i = 0; i < menuItems.Length; i++)
                menuItems[i].SetActive(false);
        }else
            for (int i = 0; i < menuItems.Length; i++)
                if (menuItems[i] == menuToShow)
                    menuItems[i].SetActive(true);
                else
                    menuItems[i].SetActive(false);
    }

    public void CancelReset()
    {
        // Undoes the pause from ToggleMainMenu only: it restarts the clock and shows the arrows
        // again.
        if (!isPlaying && resetMenu.activeSelf)
        {
            isPlaying = true;
            SetSubMenu(arrowsGroup);
        }        
    }

    public void RecordsClosed()
    {
        // WriteRecords sets record, so closing the records after a new entry leads to the finished
        // menu.
        if (record)
        {
            SetSubMenu(finishedMenu);
            record = false;
        }
        else
            SetSubMenu(startMenu);
    }

    public void SetLevel(string levelIndex)
    {
        levelLabel.GetComponent<Text>().text = "LEVEL: " + levelIndex;

        // int.Parse throws if the text is not a whole number.
        qubrixScript.level = int.Parse(levelIndex);
        qubrixScript.SetCubes();
    }

    public void StartQubrixTime(bool playing)
    {
        isPlaying = playing;
    }

    public void SetMoves()
    {
        moves++;
    }

    public void QuitQubrix()
    {
        Application.Quit();
    }

    public void ResetGame(string lvl)
    {
        moves = 0;
        gameTime = 0f;

        timeLabel.GetComponent<Text>().text = "TIME: " + "0:" + "0";
        movesLabel.GetComponent<Text>().text = "MOVES: " + "0";

        SetLevel(lvl);
        SetSubMenu(startMenu);

        recordInput.GetComponent<InputField>().text = "Enter your name";
    }

    public void NextLevel()
    {
        // Levels run from 0 to 9, and level 9 is followed by level 0.
        int curLvl = qubrixScript.level;  

        if(curLvl<9)
            ResetGame((curLvl + 1).ToString());
        else
            ResetGame("0");
    }

    public void CheckRecords()
    {
        recordIndex = 0;
        
        // Labels are scanned in order. The first one holding more moves than this game marks where
        // the new record goes; equal counts do not beat it. With labels 10, 15, 20 and 18 moves,
        // recordIndex is 2. If no rank is beaten, the finished menu appears when i reaches 9.
        for (int i = 0; i < lbls.Length; i++)
        {
            int val = int.Parse(lbls[i].text);

            if (moves < val)
            {
                SetSubMenu(winMenu);
                recordInput.GetComponent<InputField>().ActivateInputField();
                recordIndex = i;
                break;
            }else if(i==9)
                SetSubMenu(finishedMenu);
        }

        source.PlayOneShot(winSound);
    }

    public void WriteRecords()
    {
        // These locals hide the records and names fields, which are not filled here.
        string[] records = new string[10];
        string[] names = new string[10];
        
        for (int i = 0; i < lbls.Length; i++)
        {
            // Ranks above the new entry stay as they are, recordIndex gets this game, and each
            // later rank takes the one above it, so the last rank drops off. With recordIndex 2,
            // ranks 0 and 1 stay, rank 2 gets this game and rank 3 gets the old rank 2.
            if (i < recordIndex)
            {
                records[i] = lbls[i].text;
                names[i] = nms[i].text;
            }else if (i == recordIndex)
            {
                records[i] = moves.ToString();
                names[i] = recordInput.GetComponent<InputField>().text;
            }else
            {
                records[i] = lbls[i-1].text;
                names[i] = nms[i-1].text;
            }
        }

        // The whole table is built before any label is written. Reading lbls[i-1] after
        // overwriting it would copy the new entry down every rank.
        for(int i=0;i<lbls.Length;i++)
        {
            lbls[i].text = records[i];
            nms[i].text = names[i];
        }

        SetSubMenu(recordsMenu);
        record = true;
    }
}
