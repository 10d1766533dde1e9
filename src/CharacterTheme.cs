public enum CharacterTheme
{
    Random,
    PlrCharacter_1,
    PlrCharacter_2,
    PlrCharacter_3,
    PlrCharacter_4,
    PlrCharacter_5,
    PlrCharacter_6,
    PlrCharacter_7
}
