using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the comic one page at a time; after the last page the game goes on to sceneToLoad.
/// </summary>
public class ComicsController : MonoBehaviour
{
    public static ComicsController instance;
    public GameObject[] pages;
    public string sceneToLoad;

    private int currentPage;

    void Awake()
    {
        instance = this;
    }

    public void NextPage()
    {
        pages[currentPage].SetActive(false);
        currentPage++;

        if (currentPage < pages.Length)
        {
            pages[currentPage].SetActive(true);
        }
        else
        {
            SceneManager.LoadScene(sceneToLoad);
        }
    }
}
