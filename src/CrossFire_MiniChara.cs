/*
 * Switches a small character between an idle and an attack sprite, which changeToIdle and
 * changeToAttack keep mutually exclusive, toggles a separate backfire object, and applies one
 * alpha to both sprites at once.
 */
using UnityEngine;

public class CrossFire_MiniChara : MonoBehaviour {

    [SerializeField]
    ColorObject Idle;
    [SerializeField]
    ColorObject Attack;

    [SerializeField]
    GameObject backfire;

    public void showBackfire() {
        backfire.SetActive(true);
    }

    public void hideBackfire() {
        backfire.SetActive(false);
    }


    public void hideAll() {
        Attack.gameObject.SetActive(false);
        Idle.gameObject.SetActive(false);
    }


    public void changeToIdle() {
        Attack.gameObject.SetActive(false);
        Idle.gameObject.SetActive(true);
    }

    public void changeToAttack() {
        Attack.gameObject.SetActive(true);
        Idle.gameObject.SetActive(false);
    }

    public void changeAlpha(float a) {
        Attack.alpha = a;
        Idle.alpha = a;
    }




}
