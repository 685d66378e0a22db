/*
 * Mutes every active AudioSource at Awake when the saved sound setting is 0, which is also its
 * value when never saved.
 */
using UnityEngine;

public class SoundControler : MonoBehaviour
{
    private AudioSource[] audioListe;

    private void Awake()
    {

        if (PlayerPrefs.GetInt("dravotor_sound") == 0)
        {
            audioListe = FindObjectsOfType<AudioSource>();
            foreach (AudioSource objAudio in audioListe)
            {
                objAudio.mute = true;
            }
        }
    }

}
