/// <summary>
/// The player's character. Random is 0; each character's value minus one is its index in the
/// per-character arrays (SpineLoader).
/// </summary>
public enum CharacterTheme
{
    Random,
    PlrCharacter_1,
    PlrCharacter_2,
    PlrCharacter_3,
    PlrCharacter_4,
    PlrCharacter_5,
    PlrCharacter_6,
    PlrCharacter_7,
}
