/*
 * Runs a timed solitaire poker game on a 5×5 grid. A random card not already on the grid is shown
 * in hand, and each click on a grid cell places that card there, then scores the cell's row and
 * column as poker hands. BtnClick records the move and updates the parallel grid arrays. It then
 * resets the hand labels and calls GetPoints on the row and column, which calls GetLabel to add
 * points and highlight a label. Finally it draws the next card or, after the 26th move, ends the
 * game through WinGame, while ProgressBarControler on the same object calls GameOver if time runs
 * out first.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardsControler : MonoBehaviour
{
    
    // Public
    [SerializeField] private List<Sprite> cards = new List<Sprite>();
    /// <summary>
    /// Quit button sprites: index 0 is the normal image, index 1 the hover image.
    /// </summary>
    [SerializeField] private List<Sprite> spButton = new List<Sprite>();

    [SerializeField] private AudioClip sndPlace;
    [SerializeField] private AudioClip sndError;

    // Private
    private Color changeColor = new Color(200f / 255f, 145f / 255f, 30f / 255f);
    private const int BORNE = 26;    // Pour les boucles
    /// <summary>
    /// Starts at 26, one more than the 25 cells, so reaching zero needs one placement on an already
    /// filled cell.
    /// </summary>
    private int nbrCoups = BORNE;   // Pour connaitre le nombre de coups restants
    /// <summary>
    /// Card number on each cell, indexed by button number 0-24, -1 when empty; ImgDonneSetCards
    /// rejects any number found here.
    /// </summary>
    private int[] arrayCards = new int[BORNE];    // Pou mettre toutes les cartes dans le tableau
    /// <summary>
    /// Same cards laid out as [column, row] so a whole row or column can be copied out for scoring.
    /// </summary>
    private int[,] arrayCardsPlayed = new int[5,5]; // Pour placer les cartes dans le tableau
    /// <summary>
    /// Names of played cells in play order; a name found here marks its cell as filled, and a
    /// second copy is appended when the cell is replaced.
    /// </summary>
    private string[] arrayButtonPlayed = new string[BORNE];  // Pour  enlever les cartes et former la couleur du bouton
    private int intDonne;           // Pour obtenir chaque carte
    private string nameLevel = "";  // Pour obtenir les scores
    private int intScore = 0;       // Pour calculer le score
    /// <summary>
    /// Set once a filled cell has been replaced; from then on, clicks on filled cells only play the
    /// error sound.
    /// </summary>
    private bool cardsErase = false; // Pour effacer les taches
    private Image imgDonne;         // Pour détecter la carte en main
    private Text textLevel;         // Pour changer la couleur ainsi que les points
    private Text textHighScore;     // Pour donner les point
    private AudioSource asCards;

    private void Awake()
    {
        imgDonne = GameObject.Find("ImgDonne").GetComponent<Image>();   
        textHighScore = GameObject.Find("TextHighScore").GetComponent<Text>();
        asCards = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        // The -1 markers must be in place before the first draw, otherwise the default 0 in every
        // slot would make card 0 undrawable.
        ArrayInitialized();
        ImgDonneSetCards();
    }

    private void ArrayInitialized()
    {
        for (int i = 0; i < BORNE; i++)
        {
            arrayCards[i] = -1;
            arrayButtonPlayed[i] = "";
        }

        for (int i = 0; i < 5; i++)
        {
            for (int j = 0; j < 5; j++)
            {
                arrayCardsPlayed[i, j] = -1;
            }
        }
    }

    /// <summary>
    /// Draws random numbers until one is not on the grid, then shows that card in hand; the card
    /// list must hold more cards than there are filled cells, or the loop never ends.
    /// </summary>
    private void ImgDonneSetCards()
    {
        // Pour obtenir une carte non posée
        intDonne = CardsNumberReturn();
        while (ArrayCardsCheckIfExist())
        {
            intDonne = CardsNumberReturn();
        }
        // imgDonne
        imgDonne.sprite = CardsSpriteReturn();
    }

    private bool ArrayCardsCheckIfExist()
    {
        for (int i = 0; i < BORNE; i++)
        {
            if (arrayCards[i] == intDonne)
            {
                return true;
            }
        }
        return false;
    }

    private int CardsNumberReturn()
    {
        // The int overload of Random.Range excludes its upper bound, so results run from 0 to
        // cards.Count - 1.
        return UnityEngine.Random.Range(0, cards.Count);
    }

    private Sprite CardsSpriteReturn()
    {
        return cards[intDonne];
    }

    /// <summary>
    /// Called by each grid cell with its index 0-24; index n is the cell at column n % 5, row n /
    /// 5, which the switch turns into the cell's object name, e.g. 7 gives ImgCards_2_1.
    /// </summary>
    public void BtnClick(int numberButton)
    {
        string nameButton = "";

        switch (numberButton)
        {
            case 0: nameButton = "ImgCards_0_0"; break;
            case 1: nameButton = "ImgCards_1_0"; break;
            case 2: nameButton = "ImgCards_2_0"; break;
            case 3: nameButton = "ImgCards_3_0"; break;
            case 4: nameButton = "ImgCards_4_0"; break;
            case 5: nameButton = "ImgCards_0_1"; break;
            case 6: nameButton = "ImgCards_1_1"; break;
            case 7: nameButton = "ImgCards_2_1"; break;
            case 8: nameButton = "ImgCards_3_1"; break;
            case 9: nameButton = "ImgCards_4_1"; break;
            case 10: nameButton = "ImgCards_0_2"; break;
            case 11: nameButton = "ImgCards_1_2"; break;
            case 12: nameButton = "ImgCards_2_2"; break;
            case 13: nameButton = "ImgCards_3_2"; break;
            case 14: nameButton = "ImgCards_4_2"; break;
            case 15: nameButton = "ImgCards_0_3"; break;
            case 16: nameButton = "ImgCards_1_3"; break;
            case 17: nameButton = "ImgCards_2_3"; break;
            case 18: nameButton = "ImgCards_3_3"; break;
            case 19: nameButton = "ImgCards_4_3"; break;
            case 20: nameButton = "ImgCards_0_4"; break;
            case 21: nameButton = "ImgCards_1_4"; break;
            case 22: nameButton = "ImgCards_2_4"; break;
            case 23: nameButton = "ImgCards_3_4"; break;
            case 24: nameButton = "ImgCards_4_4"; break;
        }

        // True when the clicked cell already holds a card.
        bool isElementExist = Array.Exists(arrayButtonPlayed, element => element == nameButton);
        
        // An empty cell is always accepted; a filled cell is accepted only while no replacement
        // has been made, so each game allows one replacement.
        if ((cardsErase == false) || (isElementExist == false))
        {
            asCards.PlayOneShot(sndPlace);
            nbrCoups--;
            if (isElementExist)
            {
                cardsErase = true;
            }

            // Appends to the first empty slot; the 26 slots match the 26 moves.
            for (int i = 0; i < BORNE; i++)
            {
                if (arrayButtonPlayed[i] == "")
                {
                    arrayButtonPlayed[i] = nameButton;
                    break;
                }
            }
           
            GameObject.Find(nameButton).GetComponent<Image>().sprite = imgDonne.sprite;
            // Overwriting the old number lets a replaced card be drawn again.
            arrayCards[numberButton] = intDonne;

            // Example: button 13 gives column 3, row 2.
            int numberX = numberButton % 5;
            int numberY = numberButton / 5;
            arrayCardsPlayed[numberX, numberY] = intDonne;
            int[] arrayH = new int[5];
            int[] arrayV = new int[5];

            // Fresh copies of the row and column, because GetPoints sorts the array it is given in
            // place.
            for (int i = 0; i < 5; i++)
            {
                arrayH[i] = arrayCardsPlayed[i, numberY];
                arrayV[i] = arrayCardsPlayed[numberX, i];

            }

            // Resets all nine hand labels so that only hands made by this move end up highlighted.
            for (int i = 0; i < 9; i++)
            {
                nameLevel = "TextLevel" + i.ToString();
                textLevel = GameObject.Find(nameLevel).GetComponent<Text>();
                textLevel.color = changeColor;
            }

            // A row or column scores on the move that completes it, and again if one of its cells
            // is later replaced.
            GetPoints(arrayH);
            GetPoints(arrayV);

            // The last move ends the game before any further card is drawn.
            if (nbrCoups == 0)
            {
                WinGame();
            }
            else
            {
                ImgDonneSetCards();
            }
        }
        else
        {
            asCards.PlayOneShot(sndError);
        }
        
    }

    /// <summary>
    /// Scores one line of five card numbers, or does nothing if any of them is -1.
    /// </summary>
    private void GetPoints(int[] arrayHV)
    {
        bool isArrayComplete = true;
        int[] arrayNumber = new int[5];
        int[] arrayValue = new int[5];
        int[] arrayColor = new int[5];

        for (int i = 0; i < 5; i++)
        {
            if (arrayHV[i] == -1)
            {
                isArrayComplete = false;
                break;
            }
        }

        if (isArrayComplete)
        {
            Array.Sort(arrayHV);

            // Pour avoir le tableau de valeur
            for (int i = 0; i < 5; i++)
            {
                // Ranks 1-13, sorted next so equal ranks sit together and straights can be checked
                // pair by pair.
                arrayNumber[i] = arrayHV[i] % 13 + 1 ;
                arrayValue[i] = -1 ;
            }
            Array.Sort(arrayNumber);

            // Pour savoir les valeurs identiques
            for (int i = 0; i < 5; i++)
            {
                // Counts the ranks from position i onward that equal the rank at i, so the first
                // card of a group gets the group size: ranks 5,5,8,8,9 give 2,1,2,1,1.
                arrayValue[i] = 1;
                for (int j = i + 1; j < 5; j++)
                {
                    if (arrayNumber[i] == arrayNumber[j])
                    {
                        arrayValue[i]++;
                    }
                }

                // Skipping the 2 inside a triple and the 3 and 2 inside a quad keeps them out of
                // the top two sorted counts; e.g. 5,5,5,5,9 gives 4,-1,-1,1,1.
                if (arrayValue[i] == 3)
                {
                    i++;
                }

                if (arrayValue[i] == 4)
                {
                    i += 2;
                }
            }

            // After sorting, the two largest counts identify the hand. Example: ranks 5,5,5,9,9
            // give counts sorted -1,1,1,2,3, as the slot skipped after the triple keeps -1: a full
            // house (21).
            Array.Sort(arrayValue);

            // The two largest counts separate pair (1,2), two pairs (2,2), three of a kind (1,3),
            // full house (2,3) and four of a kind (4 on top); each case sends its code to
            // GetLabel.
            if (arrayValue[3] == 1 && arrayValue[4] == 2)
            {
                GetLabel(2);
            }

            if (arrayValue[3] == 2 && arrayValue[4] == 2)
            {
                GetLabel(20);
            }

            if (arrayValue[3] == 1 && arrayValue[4] == 3)
            {
                GetLabel(3);
            }

            if (arrayValue[3] == 2 && arrayValue[4] == 3)
            {
                GetLabel(21);
            }

            if (arrayValue[4] == 4)
            {
                GetLabel(4);
            }
            
            // All counts 1 means five distinct ranks, the only case that can be a straight or
            // flush; with neither, the line scores nothing.
            if (arrayValue[0] == 1 && arrayValue[1] == 1 && arrayValue[2] == 1 && arrayValue[3] == 1 && arrayValue[4] == 1)
            {
                for (int i = 0; i < 5; i++)
                {
                    // Suit group of each card; the earlier in-place sort does not matter since
                    // only equality is compared.
                    arrayColor[i] = arrayHV[i] / 13;
                }

                if (arrayColor[0] == arrayColor[1] && arrayColor[1] == arrayColor[2] && arrayColor[2] == arrayColor[3] && arrayColor[3] == arrayColor[4])
                {
                    // Ranks 1,10,11,12,13 in one suit score as royal flush (13), any other five
                    // consecutive ranks as straight flush (12), anything else as flush (11).
                    if (arrayNumber[0] == 1 && arrayNumber[1] == 10 && arrayNumber[2] == 11 && arrayNumber[3] == 12 && arrayNumber[4] == 13)
                    {
                        GetLabel(13);
                    }
                    else
                    {
                        if (arrayNumber[0] + 1 == arrayNumber[1] && arrayNumber[1] + 1 == arrayNumber[2] && arrayNumber[2] + 1 == arrayNumber[3] && arrayNumber[3] + 1 == arrayNumber[4])
                        {
                            GetLabel(12);
                        }
                        else
                        {
                            GetLabel(11);
                        }
                    }
                }
                else
                {
                    // Without a shared suit the same two rank patterns score as a straight (10),
                    // e.g. 1,10,11,12,13 or 4,5,6,7,8.
                    if (arrayNumber[0] == 1 && arrayNumber[1] == 10 && arrayNumber[2] == 11 && arrayNumber[3] == 12 && arrayNumber[4] == 13 || arrayNumber[0] + 1 == arrayNumber[1] && arrayNumber[1] + 1 == arrayNumber[2] && arrayNumber[2] + 1 == arrayNumber[3] && arrayNumber[3] + 1 == arrayNumber[4])
                    {
                        GetLabel(10);
                    }
                }              
            }
        }
    }

    /// <summary>
    /// Maps a hand code from GetPoints to its label and points, adds the points to the running
    /// total, highlights the label and shows the new total; unknown codes change nothing.
    /// </summary>
    private void GetLabel(int nbr)
    {
        bool IsPointEnter = false; 

        switch (nbr) 
        {
            case 2: nameLevel = "TextLevel8"; intScore += 5; IsPointEnter = true; break;/* Pair*/
            case 3: nameLevel = "TextLevel6"; intScore += 25; IsPointEnter = true; break;    /* 3 of a kind */
            case 4: nameLevel = "TextLevel2"; intScore += 150; IsPointEnter = true; break; /* 4 of a kind */
            case 10: nameLevel = "TextLevel5"; intScore += 50; IsPointEnter = true; break;   /* Straight (all cards are consecutive values) */
            case 11: nameLevel = "TextLevel4"; intScore += 75; IsPointEnter = true; break;    /* Flush (all cards of the same suit) */
            case 12: nameLevel = "TextLevel1"; intScore += 200; IsPointEnter = true; break;   /*  Straight flush (all cards are consecutive values of same suit) */
            case 13: nameLevel = "TextLevel0"; intScore += 300; IsPointEnter = true; break;   /* Royal flush (10, J, Q, K, A of the same suit) */
            case 20: nameLevel = "TextLevel7"; intScore += 10; IsPointEnter = true; break; /* Two Pairs */
            case 21: nameLevel = "TextLevel3"; intScore += 100; IsPointEnter = true; break;  /* Full (a 3 of a kind and a pair)*/
        }

        if (IsPointEnter)
        {
            textLevel = GameObject.Find(nameLevel).GetComponent<Text>();
            textLevel.color = Color.cyan;
            textHighScore.text = intScore.ToString() + " points";
        }
    }

    /// <summary>
    /// The stored best is points times seconds left, e.g. 400 points with 30 seconds left gives
    /// 12000; the raw points and seconds are saved too before the WinGame scene loads.
    /// </summary>
    private void WinGame()
    {
        int timeLeft = GetComponent<ProgressBarControler>().GetTimeLeft();
        int highscore = PlayerPrefs.GetInt("dravotor_highscore");
        PlayerPrefs.SetInt("dravotor_userscore", intScore);
        PlayerPrefs.SetInt("dravotor_usertime", timeLeft);
        
        if (highscore < (intScore * timeLeft))
        {
            PlayerPrefs.SetInt("dravotor_highscore", intScore * timeLeft);
        }

        SceneManager.LoadScene("WinGame");
    }

    /// <summary>
    /// Called by ProgressBarControler when the countdown reaches zero.
    /// </summary>
    public void GameOver()
    {
        SceneManager.LoadScene("GameOver");

    }

    public void ImgQuit_Click()
    {
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Hover swaps the quit button to spButton[1], and leaving restores spButton[0].
    /// </summary>
    public void ImgQuit_MouseOn()
    {
        GameObject.Find("ImgQuit").GetComponent<Image>().sprite = spButton[1];
    }

    public void ImgQuit_MouseOff()
    {
        GameObject.Find("ImgQuit").GetComponent<Image>().sprite = spButton[0];
    }
}
