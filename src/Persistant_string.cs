/*
 * Keeps a named string in PlayerPrefs and uses the held value as the load default; each save
 * triggers a cloud send.
 */
using UnityEngine;

public class Persistant_string : Persistant<string>
{
    public Persistant_string(string n, string t)
        : base(n, t)
    {
    }

    public override void Load()
    {
        t = PlayerPrefs.GetString(name, t);
    }

    public override void Save()
    {
        PlayerPrefs.SetString(name, t);
        MyCloud.I.Send();
    }
}
