/*
 * Shows and hides one menu object: Start hides it, and GameManager opens it on a retry or a
 * finished level.
 */
using UnityEngine;

public class MenuController : MonoBehaviour
{

    public GameObject gameMenu;

    void Start()
    {
            gameMenu.SetActive(false);
    }

    // Öffnet das Menü
    public void OpenMenu()
    {
        gameMenu.SetActive(true);
    }
    // Schließt das Menü
    public void CloseMenu()
    {
        gameMenu.SetActive(false);
    }

}
