/*
 * Holds a card instance on an object that hides itself at Start and is shown or hidden through
 * Activate.
 */
using UnityEngine;

public class TwoUpCardContainer : MonoBehaviour {

    public BaseCardInstance cardInstance;

    public void Start() {
        gameObject.SetActive(false);
    }

    public void Activate(bool doActivate) {
        gameObject.SetActive(doActivate);
    }

}
