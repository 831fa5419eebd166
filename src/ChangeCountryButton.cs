/*
 * Handles a pointer click on this UI element by passing its configured country to the language
 * supporter.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChangeCountryButton : MonoBehaviour, IPointerClickHandler
{
    public Country country;

    public void OnPointerClick(PointerEventData eventData)
    {        
        MultiLanguageSupporter.Instance.ChangeCountry(country);
    }
}
