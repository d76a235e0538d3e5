/// <summary>
/// Chooses among four popup text styles: red, yellow, heal and SP text.
/// </summary>
public enum DamagePopup
{
    redtext,
    yellowtext,
    healtext,
    spText

}
