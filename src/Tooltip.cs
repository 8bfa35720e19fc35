/*
 * Shows the tooltip object only while the pointer is over this element: it is hidden on start,
 * shown on pointer enter and hidden again on exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private GameObject _tooltip;

    // Start is called before the first frame update
    void Start()
    {
        _tooltip.SetActive(false);
    }

    void Update()
    {

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _tooltip.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _tooltip.SetActive(false);
    }
}
