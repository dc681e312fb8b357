using UnityEngine;

public class GachaWhistle : InteractableWithCharacter
{
    private bool isOnCharacter;

    public override bool OnReleasedOnCharacter(Character character)
    {
        return false;
    }

    public override void OnDraggingOverCharacter(Character character)
    {
        // Dogs and lying or sleeping characters are skipped. The flag makes the whistle sound once
        // per entry instead of on every drag frame.
        if (character.CharacterType != CharacterType.Dog && !character.isLying && !character.isSleeping && !isOnCharacter)
        {
            isOnCharacter = true;
            GameManager.instance.soundKit.PlayClip(SceneSound.instance.gachaWhistle);
        }
    }

    public override void OnDraggingExitCharacter(Character character)
    {
        // Only a dog, which can never set the flag, leaves it alone. A character that lay down or
        // fell asleep meanwhile still clears it.
        if (character.CharacterType != CharacterType.Dog)
        {
            isOnCharacter = false;
        }
    }
}
