/*
 * Keeps a named float in PlayerPrefs and uses the held value as the load default; every save
 * triggers a cloud send.
 */
using UnityEngine;

public class Persistant_float : Persistant<float>
{
    public Persistant_float(string n, float t)
        : base(n, t)
    {
    }

    public override void Load()
    {
        t = PlayerPrefs.GetFloat(name, t);
    }

    public override void Save()
    {
        PlayerPrefs.SetFloat(name, t);
        MyCloud.I.Send();
    }
}
