using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Events;

public class ToggleButton : MonoBehaviour, IPointerClickHandler
{

    private ToggleGroup _toggleGroup;

    [Header("Visual")]
    [SerializeField]
    [UnityEngine.Tooltip("Background color when the button is selected.")]
    private Color _selectedBackgroundColor = Color.black;

    [SerializeField]
    [UnityEngine.Tooltip("Text color when the button is selected.")]
    private Color _selectedTextColor = Color.white;

    [SerializeField]
    private Text _text;

    [SerializeField]
    private Image _background;

    [Header("Events")]
    [SerializeField]
    [UnityEngine.Tooltip("Called when the toggle is enabled.")]
    private UnityEvent OnToggleEnable;

    [SerializeField]
    [UnityEngine.Tooltip("Called when the toggle is disabled (by the user, this is not trigger by any ToggleGroup).")]
    private UnityEvent OnToggleDisable;

    [Header("Behaviour")]
    [SerializeField]
    private bool _userCanUntoggle = true;

    private Color _backgroundColor;
    private Color _textColor;

    private bool _pressed;

    /// <summary>
    /// Is the toggle selected.
    /// </summary>
    public bool Pressed { 
        get
        {
            return _pressed;
        }
        set { 
            // The UI is refreshed only on a real change, so setting the same state again costs
            // nothing.
            if (_pressed != value)
            {
                _pressed = value;
                RefreshUI();
            }
        } }

    // Awake is called when the script instance is being loaded
    void Awake()
    {
        // Save current color to restore them when the button pressed state is back to false
        _textColor = _text.color;
        // Awake must run before the first change of Pressed, or the unpressed colours restored
        // later would be unset.
        _backgroundColor = _background.color;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }

    /// <summary>
    /// Triggers a click on the button. The listener of OnToggleEnable or OnToggleDisable will be launched or not.
    /// </summary>
    /// <param name="ignoreToggleEnable">Disables the launch of listener of OnToggleEnable.</param>
    /// <param name="ignoreToggleDisable">Disables the launch of listener of OnToggleDisable.</param>
    public void Click(bool ignoreToggleEnable = false, bool ignoreToggleDisable = false)
    {
        if (!Pressed)
        {
            // Pressed is set before the listener runs, so handlers already see the new state.
            Pressed = true;

            if (!ignoreToggleEnable)
            {
                OnToggleEnable.Invoke();
            }

            // Other buttons in the group are released only after this button's own enable listener
            // has run.
            if (_toggleGroup != null)
            {
                _toggleGroup.ButtonIsActive(this);
            }
        }
        else
        {
            // When untoggling is not allowed, clicking a pressed button does nothing, so a group
            // always keeps one choice.
            if (_userCanUntoggle)
            {
                Pressed = false;

                if (!ignoreToggleDisable)
                {
                    OnToggleDisable.Invoke();
                }
            }
        }
    }

    /// <summary>
    /// Sets the toggle group associated with this toggle button.
    /// </summary>
    public void SetToggleGroup(ToggleGroup toggleGroup)
    {
        _toggleGroup = toggleGroup;
    }

    private void RefreshUI()
    {
        if (_pressed)
        {
            _background.color = _selectedBackgroundColor;
            _text.color = _selectedTextColor;
        }
        else
        {
            _background.color = _backgroundColor;
            _text.color = _textColor;
        }
    }
}
