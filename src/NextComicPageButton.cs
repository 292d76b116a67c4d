/*
 * Advances ComicsController to its next page when the UI button calls TurnPage.
 */
using UnityEngine;

public class NextComicPageButton : MonoBehaviour {

    public void TurnPage()
    {
        ComicsController.instance.NextPage();
    }
}
