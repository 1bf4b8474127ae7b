/*
 * Recolours the child Text when this button is selected or deselected. Disabling the button
 * restores the deselected colour, and enabling it shows the selected colour if isFirstButton is
 * set.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButton : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    public bool isFirstButton;
    public Color onSelectColor;
    public Color onDeselectColor;

    void ISelectHandler.OnSelect(BaseEventData eventData) {
        gameObject.GetComponentInChildren<Text>().color = onSelectColor;
    }

    public void OnDeselect(BaseEventData eventData) {
        gameObject.GetComponentInChildren<Text>().color = onDeselectColor;
    }

    void OnDisable() {
        gameObject.GetComponentInChildren<Text>().color = onDeselectColor;
    }

    void OnEnable() {
        // Only the first button starts highlighted on enable. It does not receive an OnSelect call
        // at that point, so its colour is set here.
        if (isFirstButton) {
            gameObject.GetComponentInChildren<Text>().color = onSelectColor;
        }
    }
}
