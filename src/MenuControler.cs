using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main menu: shows app info and the record, switches sound, resets the record, and starts or
/// leaves the game.
/// </summary>
public class MenuControler : MonoBehaviour
{
    

    // Public
    [SerializeField] private List<Sprite> spButton = new List<Sprite>();
    private Color changeColor = new Color(200f / 255f, 145f / 255f, 30f / 255f);

    // Private
    private bool isImgPlayClick = false;
    private bool isPlayingSound = true;

    // Initialisation de l'affichages des élements dont les TextApplication et TextVersion et du son et du highscore
    private void Awake()
    {
        GameObject.Find("TextApplication").GetComponent<Text>().text = Application.productName;
        GameObject.Find("TextVersion").GetComponent<Text>().text = "Version : " + Application.version;

        // A missing key reads as 0, so sound starts muted until it has been switched on once.
        isPlayingSound = PlayerPrefs.GetInt("dravotor_sound") != 0;

        // Index 2 is the sound-on sprite and index 8 is the muted sprite; the list needs at least
        // nine entries.
        GameObject.Find("ImgSound").GetComponent<Image>().sprite = isPlayingSound == true ? spButton[2] : spButton[8];
        GameObject.Find("TextHighScore").GetComponent<Text>().text = PlayerPrefs.GetInt("dravotor_highscore").ToString();
    }

    //Envoi vers le site internet
    public void TextSite_Click()
    {
        Application.OpenURL("https://www.cardgame.example");
    }

    // Changement de couleur du site internet
    public void TextSite_MouseOn()
    {
        GameObject.Find("TextSite").GetComponent<Text>().color = Color.blue;
    }

    public void TextSite_MouseOff()
    {
        GameObject.Find("TextSite").GetComponent<Text>().color = changeColor;
    }

    // Envoi vers le jeu, register it in Build Settings
    public void ImgPlay_Click()
    {   
        // Stops the hover handlers from swapping the Play sprite while the scene is loading.
        isImgPlayClick = true;
        SceneManager.LoadScene("Game");
    }

    // Changement de couleur du bouton Play
    public void ImgPlay_MouseOn()
    {
        if (isImgPlayClick == false)
        {
            GameObject.Find("ImgPlay").GetComponent<Image>().sprite = spButton[1];
        }
    }

    public void ImgPlay_MouseOff()
    {
        if (isImgPlayClick == false)
        {
            GameObject.Find("ImgPlay").GetComponent<Image>().sprite = spButton[0];
        }
    }

    // Détection si on joue la musique
    public void ImgSound_Click()
    {
        isPlayingSound = !isPlayingSound;

        GameObject.Find("ImgSound").GetComponent<Image>().sprite = isPlayingSound == true ? spButton[2] : spButton[8];

        // Stored as 1 or 0 and read back by SoundControler when each scene wakes.
        PlayerPrefs.SetInt("dravotor_sound", isPlayingSound == true ? 1 : 0);
    }

    public void ImgSound_MouseOn()
    {                 
        GameObject.Find("ImgSound").GetComponent<Image>().sprite = spButton[3];        
    }

    // Pour gérer les image du son
    public void ImgSound_MouseOff()
    {
        // Restores the sprite that matches the current state, since hovering always shows sprite
        // 3.
        GameObject.Find("ImgSound").GetComponent<Image>().sprite = isPlayingSound == true ? spButton[2] : spButton[8];
    }

    // Pour gérer la réinitialisation du highscore
    public void ImgReset_Click()
    {
        PlayerPrefs.SetInt("dravotor_highscore", 0);
        GameObject.Find("TextHighScore").GetComponent<Text>().text = "0";
    }

    public void ImgReset_MouseOn()
    {
        GameObject.Find("ImgReset").GetComponent<Image>().sprite = spButton[5];
    }

    public void ImgReset_MouseOff()
    {
        GameObject.Find("ImgReset").GetComponent<Image>().sprite = spButton[4];
    }

    // Pour gèrer la sortie 
    public void ImgQuit_Click()
    {
        Application.Quit();
    }

    public void ImgQuit_MouseOn()
    {
        GameObject.Find("ImgQuit").GetComponent<Image>().sprite = spButton[7];
    }

    public void ImgQuit_MouseOff()
    {
        GameObject.Find("ImgQuit").GetComponent<Image>().sprite = spButton[6];
    }
}
