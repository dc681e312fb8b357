/*
 * Drink container that empties while dragged over a character able to drink and fills again
 * through Refill. drinkAmount runs from 100 down to a floor of 10. Each Drink call from
 * OnDraggingOverCharacter removes one unit, shows the character's mouth and plays a sound once per
 * drinking streak. UpdateView then rescales the content. Refill activates one content object and
 * regrows the group over 0.5 seconds, with isBusy blocking drinking and further refills until the
 * tween ends. Start caches the Interactable that Drink reads.
 */
using UnityEngine;
using DG.Tweening;
using CalviLioKit;

public class InteractableDrinkable : InteractableWithCharacter
{
    public Transform contentGroup;
    public GameObject waterContent;
    public GameObject lemonadeContent;
    public GameObject teaContent;
    public GameObject coffeeContent;
    public GameObject juiceAppleContent;
    public GameObject juicePearContent;
    public GameObject juiceOrangeContent;
    public GameObject juiceStrawberryContent;
    public GameObject juiceBananaContent;

    private Interactable interactable;
    private Character drinkingCharacter;
    private DrinkTypes drinkType;
    private bool isBusy = false;
    private bool isDrinking = false;
    /// <summary>
    /// Starting at the floor value means the container begins empty, and Start's UpdateView hides
    /// the content.
    /// </summary>
    private int drinkAmount = 10;

    #region Public methods

    public override void OnDraggingOverCharacter(Character character)
    {
        // Babies, dogs, sleeping characters and a container being refilled are ignored.
        if (character.CharacterType == CharacterType.Baby
            || character.CharacterType == CharacterType.Dog
            || isBusy
            || character.isSleeping)
        {
            return;
        }

        drinkingCharacter = character;
        Drink();
    }

    /// <summary>
    /// The mouth is hidden only for non-baby characters while not refilling. isDrinking is always
    /// cleared, so the next streak plays the sound again.
    /// </summary>
    public override void OnDraggingExitCharacter(Character character)
    {
        if (character.CharacterType != CharacterType.Baby)
        {
            if (!isBusy)
            {
                isBusy = false;

                if (drinkingCharacter != null)
                {
                    drinkingCharacter.CharacterAnimation.SetMouthVisible(false);
                }
                drinkingCharacter = null;
            }
        }

        isDrinking = false;
    }

    public bool Refill(DrinkTypes newDrink)
    {
        if (isBusy)
        {
            return false;
        }

        // Only the object matching newDrink stays active.
        waterContent.SetActive(newDrink == DrinkTypes.Water);
        lemonadeContent.SetActive(newDrink == DrinkTypes.Lemonade);
        teaContent.SetActive(newDrink == DrinkTypes.Tea);
        coffeeContent.SetActive(newDrink == DrinkTypes.Coffee);
        juiceAppleContent.SetActive(newDrink == DrinkTypes.JuiceApple);
        juicePearContent.SetActive(newDrink == DrinkTypes.JuicePear);
        juiceOrangeContent.SetActive(newDrink == DrinkTypes.JuiceOrange);
        juiceStrawberryContent.SetActive(newDrink == DrinkTypes.JuiceStrawberry);
        juiceBananaContent.SetActive(newDrink == DrinkTypes.JuiceBanana);

        isBusy = true;
        contentGroup.gameObject.SetActive(true);
        drinkType = newDrink;

        contentGroup.DOScale(Vector3.one, 0.5f).OnComplete(delegate () { isBusy = false; });
        // Set before the tween ends. At 100, UpdateView's scale is exactly one on every axis,
        // matching the tween target.
        drinkAmount = 100;

        GameManager.instance.soundKit.PlayClip(SceneSound.instance.OnLiquidRefill, SoundKitChannel.SFX_CHANNEL);

        return true;
    }

    /// <summary>
    /// At 59 units a refill is allowed; at 60 it is not.
    /// </summary>
    public bool CanBeRefilled()
    {
        if (drinkAmount < 60 && !isBusy)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region Private methods

    private void Drink()
    {
        if ((interactable.wearable != null) && interactable.wearable.IsWeared)
        {
            return;
        }

        // Drinking only happens while the container is actively dragged.
        if (!interactable.dragAndDrop.IsDragging)
        {
            return;
        }

        drinkAmount--;
        
        // Dropping to 9 resets to the floor of 10 and hides the mouth.
        if (drinkAmount < 10)
        {
            isDrinking = false;
            drinkingCharacter.CharacterAnimation.SetMouthVisible(false);
            drinkAmount = 10;
        }
        else
        {
            if (drinkingCharacter != null)
            {
                if (!isDrinking)
                {
                    isDrinking = true;
                    GameManager.instance.soundKit.PlayClip(SceneSound.instance.CharacterDrinking, SoundKitChannel.SFX_CHANNEL);
                }

                drinkingCharacter.CharacterAnimation.SetMouthVisible(true);
            }
        }

        UpdateView();
    }

    private void UpdateView()
    {
        // At 100 the scale is (1, 1, 1), at 50 it is (0.8, 0.5, 0.8), and at 10 it is (0.64, 0.1,
        // 0.64), which is then hidden.
        float amountCorrection = drinkAmount * 0.004f + 0.6f;
        contentGroup.localScale = new Vector3(amountCorrection, drinkAmount * 0.01f, amountCorrection);

        if (drinkAmount <= 10)
        {
            contentGroup.gameObject.SetActive(false);
        }
    }

    #endregion

    #region Unity methods

    private void Start()
    {
        interactable = GetComponent<Interactable>();
        UpdateView();
    }

    #endregion
}
