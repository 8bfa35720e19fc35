using System.Collections.Generic;
using UnityEngine;

public class ToggleGroup : MonoBehaviour
{

    [SerializeField]
    [UnityEngine.Tooltip("The buttons toggle.")]
    private List<ToggleButton> _buttons = new List<ToggleButton>();

    [SerializeField]
    [UnityEngine.Tooltip("The button to be activated by default (can be null)")]
    private ToggleButton _preselectedButton;

    // Start is called before the first frame update
    void Start()
    {
        if (_preselectedButton != null)
        {
            // Setting Pressed directly shows the preselected button without firing its enable
            // event or releasing the other buttons.
            _preselectedButton.Pressed = true;
        }

        foreach (ToggleButton button in _buttons)
        {
            // The group link is made in Start, so clicks made before then do not release the other
            // buttons.
            button.SetToggleGroup(this);
        }
    }

    /// <summary>
    /// Deactivates every other button of the group.
    /// </summary>
    /// <param name="button">The active button.</param>
    public void ButtonIsActive(ToggleButton button)
    {
        foreach (ToggleButton b in _buttons)
        {
            if (b != button)
            {
                // Released buttons get no disable event, because only Pressed is changed here.
                b.Pressed = false;
            }
        }
    }
}
