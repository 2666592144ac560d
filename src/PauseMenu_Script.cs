using UnityEngine;

//pause the game
public class PauseMenu_Script : MonoBehaviour
{
    public GameObject PauseMenu;
   
    // Start is called before the first frame update
    void Start()
    {
        PauseMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // any Time.timeScale other than exactly 1 counts as paused, so Escape resumes.
            if (Time.timeScale == 1f)
            {
                PauseGame();
            }
            else
            {
                ResumeGame();
            }
        }
    }

    public void PauseGame()
    {
        // a zero Unity time scale stops physics, scaled deltaTime and WaitForSeconds;
        // WaitForSecondsRealtime still runs.
        Time.timeScale = 0f;
        PauseMenu.SetActive(true);
    }

    public void ResumeGame()
    {
        PauseMenu.SetActive(false);
        Time.timeScale = 1f;
    }
}
