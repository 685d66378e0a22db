using UnityEngine;

public class ScreenControler : MonoBehaviour
{
    // Redimension de l'ecran pour le faire en mode fenetré
    [SerializeField] private int widthScreen = 800;
    [SerializeField] private int HeightScreen = 600;

    // Savoir si on est en mode fenetré
    [SerializeField] private bool notWindowedScreen;

    // Start is called before the first frame update
    void Start()
    {
        // The third argument sets fullscreen, so true means not windowed.
        Screen.SetResolution(widthScreen, HeightScreen, notWindowedScreen);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
