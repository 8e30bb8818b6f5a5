/*
 * Switches a book between closed, open and animating, each state shown by its own sprite object.
 */
using UnityEngine;


public class ShuttleChance_Book : MonoBehaviour {

    [SerializeField]
    private UISprite   BookOpen;
    [SerializeField]
    private UISprite   BookClose;
    [SerializeField]
    private UISprite   BookAnimation;

    public void closeBook()
    {
        // Each method activates exactly one of the three sprite objects and deactivates the other
        // two, so the states never overlap.
        BookClose.gameObject.SetActive(true);
        BookOpen.gameObject.SetActive(false);
        BookAnimation.gameObject.SetActive(false);
    }

    public void openBook()
    {
        BookClose.gameObject.SetActive(false);
        BookOpen.gameObject.SetActive(true);
        BookAnimation.gameObject.SetActive(false);
    }

    public void animatingBook()
    {
        BookClose.gameObject.SetActive(false);
        BookOpen.gameObject.SetActive(false);
        BookAnimation.gameObject.SetActive(true);
    }
}
