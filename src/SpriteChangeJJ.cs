using UnityEngine;

/// <summary>
/// On a seat's card image (child 1 of ButtonJJ): the sprite the card shows for the seat's state,
/// normal or with a bet, which ButtonJJ keeps in step and GameJoker puts back after showing the
/// winning card.
/// </summary>
public class SpriteChangeJJ : MonoBehaviour
{
    public Sprite currentSprite { get; set; }
}
