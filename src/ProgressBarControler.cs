/*
 * Counts down startVal seconds on a fill bar and mm:ss label found under this object's ProgressBar
 * child, then ends the game through CardsControler.GameOver at zero. The coroutine decrements
 * startVal itself, so GetTimeLeft, read by CardsControler.WinGame, returns the seconds still
 * remaining.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressBarControler : MonoBehaviour
{

    [SerializeField] private int startVal = 120;
    
    [SerializeField] private AudioClip sndWarning;

    private Color changeColor = new Color(200f / 255f, 145f / 255f, 30f / 255f);
    private Image pbParents;
    private Image pbImage;
    private Text pbText;
    private CardsControler cardsControler;
    private AudioSource asProgressBar;

    private void Awake()
    {
        pbParents = transform.Find("ProgressBar").GetComponent<Image>();
        pbImage = pbParents.transform.Find("ProgressBarColor").GetComponent<Image>();
        pbText = pbImage.transform.Find("ProgressBarText").GetComponent<Text>();

        cardsControler = GetComponent<CardsControler>();

        asProgressBar = GetComponent<AudioSource>();
    }

    // Start is called before the first frame update
    void Start()
    {
        pbImage.color = changeColor;
        // Minutes then seconds, both zero-padded: 120 shows 02:00, 75 shows 01:15.
        pbText.text = string.Format("{0:00}:{1:00}", (startVal / 60) % 60, startVal % 60);
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        int maxVal = startVal;
        while (startVal > 0)
        {
            yield return new WaitForSeconds(1);
            startVal--;
            pbText.text = string.Format("{0:00}:{1:00}", (startVal / 60) % 60, startVal % 60);
            float newValue = startVal;
            // newValue is a float so the division is not truncated; 60 of 120 seconds fills half
            // the bar.
            pbImage.fillAmount = newValue / maxVal;

            // In the last 20 seconds a warning plays each tick and the colours alternate, red on
            // even seconds.
            if (startVal <= 20)
            {
                asProgressBar.PlayOneShot(sndWarning);

                if (startVal % 2 == 0)
                {
                    pbImage.color = Color.red;
                    pbText.color = Color.red;
                }
                else
                {
                    pbImage.color = changeColor;
                    pbText.color = Color.black;
                }
            }
            else
            {
                pbImage.color = changeColor;
            }
        }

        cardsControler.GameOver();
    }

    public int GetTimeLeft()
    {
        return startVal;
    }
}
