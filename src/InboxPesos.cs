using System;

/// <summary>
/// One of the player's listings that sold, as the server's inbox answers it (a flat JSON object).
/// "|" stands for an apostrophe in icon and name, as in the bazaar.
/// </summary>
[Serializable]
public class InboxPesos
{
    public string icon;
    public string name;
    public int pesos;
}
