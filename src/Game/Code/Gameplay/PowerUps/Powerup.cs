/*
 * A shop button for one powerup type. SetUp binds it to display data and to the priced config of
 * the same type. SetState sets the button's look and interactability from the soft-currency
 * balance and the active flag, and a click spends currency and raises the core's activation event.
 * Every button listens to activation and deactivation, so a purchase refreshes the other buttons
 * against the new balance and a deactivation frees its own. SetUp must run before any event
 * reaches SetState, which reads the config.
 */
using Game.Code.Core;
using Game.Code.Utilities;
using CalsaLio.API;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Code.Gameplay.PowerUps
{
    public class Powerup : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private TextMeshProUGUI description;
        [SerializeField] private TextMeshProUGUI price;
        [SerializeField] private Button button;
        [SerializeField] private Image outline;
        [SerializeField] private GameObject priceContainer;
        [SerializeField] private GameObject activeContainer;
        [SerializeField] private Image background;

        private PowerupType powerupType;
        private PowerupConfig powerupConfig;
        private bool isActive = false;
        private ColorBlock buttonColors;

        private void Awake()
        {
            GameplayCore.Instance.OnPowerupActivated += SetPowerup;
            GameplayCore.Instance.OnPowerupDeactivated += UnblockPowerup;
            // ColorBlock is a struct, so it is copied, edited and assigned back; the copy is kept
            // for SetState to reuse.
            buttonColors = button.colors;
            buttonColors.colorMultiplier = 1;
            button.colors = buttonColors;
        }

        private void SetPowerup(PowerupType type)
        {
            // An activation of another type changes the balance, so affordability is checked
            // again; the button's own activation has already called SetState.
            if (type != powerupType)
            {
                SetState();
            }
        }

        private void UnblockPowerup(PowerupType type)
        {
            if (type == powerupType)
            {
                isActive = false;
                SetState();
            }
        }

        public void SetUp(PowerupData data)
        {
            powerupType = data.Type;
            powerupConfig = GameplayCore.Instance.GameConfig.PowerupList.Find(x => x.Type == powerupType);

            icon.sprite = data.Icon;
            description.text = data.Descriprion;
            price.text = powerupConfig.Price.ToString();
            button.onClick.AddListener(ActivatePowerup);

            background.color = data.buttonColor;
            outline.color = data.outlineColor;
        }

        public void SetState()
        {
            // Interactable only when affordable and not active; a price of 100 with a balance of
            // 80 leaves it disabled.
            button.interactable = powerupConfig.Price <= HApi.GetSoftCurrency() && !isActive;
            // An unaffordable, inactive powerup gets multiplier 5 on its tint, while an active one
            // stays at 1.
            buttonColors.colorMultiplier = powerupConfig.Price > HApi.GetSoftCurrency() && !isActive ? 5 : 1;
            button.colors = buttonColors;

            outline.gameObject.SetActive(isActive);

            activeContainer.gameObject.SetActive(isActive);
            priceContainer.gameObject.SetActive(!isActive);
        }

        private void ActivatePowerup()
        {
            if (GameplayCore.Instance != null)
            {
                // Only a successful payment activates the button and broadcasts.
                if (HApi.TryRemoveSoftCurrency(powerupConfig.Price))
                {
                    isActive = true;
                    SetState();
                    // The same event spawns the shield on PlayerCar and makes the other buttons
                    // refresh.
                    GameplayCore.Instance.OnPowerupActivated.Invoke(powerupType);
                }
            }
            
        }
    }
}
