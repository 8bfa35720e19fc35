using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class UIDVersionSetter : MonoBehaviour
{
    [SerializeField] private SoftwareInformations _softwareInformations;
    [SerializeField, UnityEngine.Tooltip("The text displaying UID and version")] private Text _UIDAndVersion;

    // Start is called before the first frame update
    void Start()
    {
        UpdateUID();
    }

#if UNITY_EDITOR
    // Update is called once per frame
    void Update()
    {
        UpdateUID();
    }
#endif

    private void UpdateUID()
    {
        if (_softwareInformations != null && _UIDAndVersion != null)
        {
            _UIDAndVersion.text = _softwareInformations.productID + " v" + _softwareInformations.softwareVersion;
        }
    }
}
