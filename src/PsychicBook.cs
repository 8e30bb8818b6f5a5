/*
 * Switches a book between three exclusive looks: open, closed and a page-flip animation. Each call
 * enables exactly one of them and hides the others, while the flag shows or hides the shadow
 * independently. Init hides everything, including the shadow.
 */
using Beltelio.Scene;
using UnityEngine;

public class PsychicBook : BaseScript {
    [SerializeField]
    private Transform scaleAdjuster;
    [SerializeField]
    private Transform bookBase;
    [SerializeField]
    private UISprite openBook;
    [SerializeField]
    private UISprite closedBook;
    [SerializeField]
    private GameObject animationBase;
    [SerializeField]
    private ColorObject shadowColor;

    /// <summary>
    /// BookPos moves bookBase, while SetScale scales scaleAdjuster, which is a different transform.
    /// </summary>
    public Vector3 BookPos {
        get { return this.bookBase.localPosition; }
        set { this.bookBase.localPosition = value; }
    }

    public override void Init() {
        base.Init();
        openBook.enabled = false;
        closedBook.enabled = false;
        animationBase.SetActive(false);
        shadowColor.gameObject.SetActive(false);
    }

    public void SetScale(Vector3 _scale) {
        scaleAdjuster.localScale = _scale;
    }


    public void OpenBook(bool _showShadow = true) {
        openBook.enabled = true;
        closedBook.enabled = false;
        animationBase.SetActive(false);
        shadowColor.gameObject.SetActive(_showShadow);
    }

    public void CloseBook(bool _showShadow = true) {
        openBook.enabled = false;
        closedBook.enabled = true;
        animationBase.SetActive(false);
        shadowColor.gameObject.SetActive(_showShadow);
    }

    public void FlipPages(bool _showShadow = true) {
        openBook.enabled = false;
        closedBook.enabled = false;
        animationBase.SetActive(true);
        shadowColor.gameObject.SetActive(_showShadow);
    }
}
