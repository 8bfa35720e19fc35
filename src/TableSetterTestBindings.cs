using UnityEngine;
using UnityEngine.UI;
using SolviraDevelopment.Parameters;

/// <summary>
/// Class used to test/show an example of what well be needed on the UWP app.
/// </summary>
public class TableSetterTestBindings : MonoBehaviour
{
    [SerializeField] private TableSetter _tableSetter;

    [Space, SerializeField] private SliderBlock _tableAngle;
    [SerializeField] private SliderBlock _distanceFromTheTable;
    [SerializeField] private SliderBlock _tableDepth;
    [SerializeField] private SliderBlock _tableHeight;
    [SerializeField] private Toggle _separatedHands;
    [SerializeField] private SliderBlock _offsetLeftHand;
    [SerializeField] private SliderBlock _offsetRightHand;
    [SerializeField] private SliderBlock _linesNumber;
    [SerializeField] private InputField _potsLine1;
    [SerializeField] private InputField _potsLine2;
    [SerializeField] private InputField _potsLine3;
    [SerializeField] private Image _potsWarning;//Used to indicate that the number of pots returned by "SetPotNumberPerLine" is not respected, and the length of the line chosen is too little

    // Start is called before the first frame update
    void Start()
    {
        // This array is never read; building it only names every serialized reference the scene
        // must provide.
        var objectUnderTest = new MonoBehaviour[] {_tableSetter, _tableAngle, _distanceFromTheTable, _tableDepth, _tableHeight, _separatedHands, _offsetLeftHand, _offsetRightHand, _linesNumber, _potsLine1, _potsLine2, _potsLine3, _potsWarning};
        
        Bind();
    }

    /// <summary>
    /// Binds each slider to the associated function of the TableSetter.
    /// </summary>
    private void Bind()
    {
        _tableAngle.OnValueChanged.AddListener(val => { _tableSetter.SetTableAngle(val); });
        _distanceFromTheTable.OnValueChanged.AddListener(val => { _tableSetter.SetDistanceFromTheTable(val); });
        _tableDepth.OnValueChanged.AddListener(val => { _tableSetter.SetTableDepth(val); });
        _tableHeight.OnValueChanged.AddListener(val => { _tableSetter.SetTableHeight(val); });
        _separatedHands.onValueChanged.AddListener(val => { _tableSetter.SetSeparatedHands(val); });
        _offsetLeftHand.OnValueChanged.AddListener(val => { _tableSetter.SetOffsetLeftHand(val); });
        _offsetRightHand.OnValueChanged.AddListener(val => { _tableSetter.SetOffsetRightHand(val); });
        // The slider gives a float, so the line count is truncated toward zero.
        _linesNumber.OnValueChanged.AddListener(val => { _tableSetter.SetLinesNumber((int) val); });
        _potsLine1.onValueChanged.AddListener(val => { OnPotNumberChanged(0, val); });
        _potsLine2.onValueChanged.AddListener(val => { OnPotNumberChanged(1, val); });
        _potsLine3.onValueChanged.AddListener(val => { OnPotNumberChanged(2, val); });
    }

    /// <summary>
    /// Returns null rather than throwing when the field holds text that is not a whole number,
    /// which happens while the user is still typing.
    /// </summary>
    private int? parseToIntOrNull(string text)
    {
        if (int.TryParse(text, out var num))
        {
            return num;
        }

        return null;
    }

    /// <summary>
    /// Triggered when the text changed on an input field.
    /// </summary>
    /// <param name="lineIndex">The potential modified line.</param>
    /// <param name="newValue">The new text of the input field.</param>
    private void OnPotNumberChanged(int lineIndex, string newValue)
    {
        // An empty or non-numeric entry counts as zero pots, so clearing a field empties that line
        // instead of leaving the previous value.
        bool respected = _tableSetter.SetPotNumberForLine(lineIndex, parseToIntOrNull(newValue) ?? 0);
        // The warning shows whenever the line just edited cannot hold its pots; it reflects only
        // that line, not the other two.
        _potsWarning.gameObject.SetActive(!respected);//We display a warning if the settings are not respected
    }
}
