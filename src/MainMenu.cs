/*
 * Menu singleton whose PlaySelected raises OnHide, so listeners such as SoundManager can react
 * when play begins.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{

    public static MainMenu instance { get { return _instance; } }
    private static MainMenu _instance;

    public delegate void MenuHideHandler();
    public event MenuHideHandler OnHide;

    private void Awake()
    {
        if(_instance == null)
        {
            _instance = this;
        }

        
    }

    void Update()
    {

    }

    public void PlaySelected()
    {
        Debug.Log("Play!");
        OnHide();
    }
}
