/*
 * Keeps a named bool in PlayerPrefs as the integer 1 or 0, and every save also triggers a cloud
 * send.
 */
using UnityEngine;

public class Persistant_bool : Persistant<bool>
{
    public Persistant_bool(string n, bool t)
        : base(n, t)
    {
    }

    public override void Load()
    {
        t = PlayerPrefs.GetInt(name, t ? 1 : 0) == 1;
    }

    public override void Save()
    {
        PlayerPrefs.SetInt(name, t ? 1 : 0);
        MyCloud.I.Send();
    }
}
