/*
 * Soft currency icon view: SetIcon looks up the required Image on each call and replaces its
 * sprite, and Hide deactivates the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalsaLio.Economy.Currency
{
    [RequireComponent(typeof(Image))]
    public class SoftCurrencyIcon : strange.extensions.mediation.impl.View
    {
        public void SetIcon(Sprite sprite)
        {
            var image = GetComponent<Image>();
            image.sprite = sprite;
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
