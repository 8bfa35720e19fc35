using UnityEngine;
using UnityEngine.UI;

namespace SolviraDevelopment.Parameters
{
    /// <summary>
    /// A slider of the settings panel; OnValueChanged is raised with the slider's new value.
    /// </summary>
    public class SliderBlock : MonoBehaviour
    {
        [SerializeField] private Slider _slider;

        public UnityEventFloat OnValueChanged;

        void Awake()
        {
            _slider.onValueChanged.AddListener(value => OnValueChanged.Invoke(value));
        }
    }
}
