/*
 * Menu button handlers load a scene by name, open one of four submenus, hide them all, or quit.
 * Escape shows the pause menu and B hides it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonManager : MonoBehaviour {

    public GameObject SettingsMenu;
    public GameObject LevelsMenu;
    public GameObject CreditsMenu;
    public GameObject ControlsMenu;
    public GameObject PauseMenu;


    // Use this for initialization
    void Start () {
		
	}
	void MenuPaused() {


    }
    public void LoadScene(string other)
    {
        SceneManager.LoadScene(other);
    }
    public void SettingsOpen()
    {
        SettingsMenu.SetActive(true);
    }
    public void ControlsOpen()
    {
        ControlsMenu.SetActive(true);
    }
    public void CreditsOpen()
    {
        CreditsMenu.SetActive(true);
    }
    public void LevelSelect()
    {
        LevelsMenu.SetActive(true);
    }
    public void BacktoMenu()
    {
        // This hides the four submenus but leaves the pause menu as it is.
        CreditsMenu.SetActive(false);
        SettingsMenu.SetActive(false);
        LevelsMenu.SetActive(false);
        ControlsMenu.SetActive(false);
    }
    public void CloseGame()
    {
        Application.Quit();
    }
    void Update()
    {
        // Escape is checked first, so if both keys go down in the same frame, the pause menu is
        // shown.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PauseMenu.SetActive(true);
        }
        else if (Input.GetKeyDown(KeyCode.B))
        {
            PauseMenu.SetActive(false);
        }
    }
}
