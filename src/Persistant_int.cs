/*
 * Keeps a named int in PlayerPrefs and uses the held value as the load default; each save triggers
 * a cloud send.
 */
using UnityEngine;

public class Persistant_int : Persistant<int>
{
    public Persistant_int(string n, int t)
        : base(n, t)
    {
    }

    public override void Load()
    {
        t = PlayerPrefs.GetInt(name, t);
    }

    public override void Save()
    {
        PlayerPrefs.SetInt(name, t);
        MyCloud.I.Send();
    }
}
