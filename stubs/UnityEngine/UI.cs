// Stand-in for the Unity engine's UI (not the engine itself): controls keep their value and raise
// their event when it changes; graphics keep what they would show.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        public float fillAmount { get; set; } = 1;

        public bool fillClockwise { get; set; } = true;
    }

    /// <summary>
    /// A control whose value raises onValueChanged when set to a new one.
    /// </summary>
    public abstract class ValueControl<T> : MonoBehaviour
    {
        private T _value;

        public UnityEvent<T> onValueChanged { get; } = new UnityEvent<T>();

        protected T Value
        {
            get { return _value; }
            set
            {
                if (!EqualityComparer<T>.Default.Equals(_value, value))
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class Toggle : ValueControl<bool>
    {
        public bool isOn { get => Value; set => Value = value; }
    }

    public class InputField : ValueControl<string>
    {
        public string text { get => Value; set => Value = value; }
    }

    public class Slider : ValueControl<float>
    {
        public float value { get => Value; set => Value = value; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}
