/*
 * Turns the player's progress into one binary blob and syncs it with the platform cloud through
 * PluginScript. Save and Load must handle the same fields in the same order: Pref's difficulty
 * stats, Stats, then the Shop, Hint, Solve and Timer bonuses under the HUD. Export and Import wrap
 * that blob in Base64. Awake registers the single instance, hooks the plugin's cloud events and
 * starts the cloud. Incoming data is imported, and when the plugin reports a finish the current
 * state is sent unless its bytes equal the last ones sent.
 */
using UnityEngine;

using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class MyCloud : MonoBehaviour
{
    private static MyCloud instance = null;

    /*
     * Save / Load
     */

    public void Save(BinaryWriter s)
    {
        Pref.I.CloudSave(s);
        Stats.CloudSave(s);
        // The bonuses are found by name under Automata.I.hud on every call, so the HUD must exist
        // before saving or loading.
        var hud = Automata.I.hud;
        hud.FindFirst<Bonus>("Shop").CloudSave(s);
        hud.FindFirst<Bonus>("Hint").CloudSave(s);
        hud.FindFirst<Bonus>("Solve").CloudSave(s);
        hud.FindFirst<Bonus>("Timer").CloudSave(s);
    }

    public void Load(System.IO.BinaryReader s)
    {
        Pref.I.CloudLoad(s);
        Stats.CloudLoad(s);
        var hud = Automata.I.hud;
        hud.FindFirst<Bonus>("Shop").CloudLoad(s);
        hud.FindFirst<Bonus>("Hint").CloudLoad(s);
        hud.FindFirst<Bonus>("Solve").CloudLoad(s);
        hud.FindFirst<Bonus>("Timer").CloudLoad(s);
    }

    public void Import(string v)
    {
        byte[] bs = Convert.FromBase64String(v);
        ImportBytes(bs);
    }

    public void ImportBytes(byte[] bs)
    {
        var ms = new MemoryStream(bs);
        BinaryReader br = new BinaryReader(ms);
        Load(br);
        br.Close();
        ms.Close();
    }

    public string Export()
    {
        byte[] bs = ExportBytes();
        return Convert.ToBase64String(bs);
    }

    public byte[] ExportBytes()
    {
        var ms = new MemoryStream();
        BinaryWriter bw = new BinaryWriter(ms);
        Save(bw);
        // Closing the writer flushes it into the MemoryStream. ToArray still returns the contents
        // after the stream is closed.
        bw.Close();
        ms.Close();

        return ms.ToArray();
    }

    /*
     * Cloud
     */

    public static MyCloud I { get { return instance; } }

    void Awake()
    {
        instance = this;
        PluginScript.Instance.CloudChange += OnCloudChange;
        PluginScript.Instance.CloudFinish += OnCloudFinish;
        PluginScript.Instance.CloudData += OnCloudData;
        PluginScript.Instance.initCloud();

        // Writes a random integer from 1000 to 9999 under "hurryup". hurryUpCloud writes a fresh
        // one two seconds later.
        PluginScript.Instance.saveIntForCloudIOS("hurryup", UnityEngine.Random.Range(1000, 10000));
        StartCoroutine(hurryUpCloud());

        Debug.Log("Cloud awake");
    }

    private IEnumerator hurryUpCloud()
    {
        yield return new WaitForSeconds(2);
        PluginScript.Instance.saveIntForCloudIOS("hurryup", UnityEngine.Random.Range(1000, 10000));
    }

    void OnCloudData(byte[] bs)
    {
        if (bs == null) return;
        Debug.Log("OnCloudData " + bs.Length);
        ImportBytes(bs);
    }

    void OnCloudChange(string s)
    {
        if (s == null) return;
        received = true;
        // The string is split at its first slash. The text after the slash is always kept in
        // cloud_datas, but it is imported only when the text before the slash is exactly "x".
        var i = s.IndexOf('/');
        var time = s.Substring(0, i);
        cloud_datas = s.Substring(i + 1);
        if (time != "x") return;
        Import(cloud_datas);
        Debug.Log("OnCloudChange " + s.Length);
    }

    void OnCloudFinish()
    {
        Debug.Log("OnCloudFinish");
        Send();
    }

    public void Send()
    {
        var bs = ExportBytes();

        // An unchanged state is not sent again. The first call always sends, because nothing has
        // been stored yet.
        if (previous_send_bytes != null && bs.SequenceEqual(previous_send_bytes)) {
            return;
        }
        previous_send_bytes = bs;

        Debug.Log("Cloud SEND " + bs.Length + " bytes");

        PluginScript.Instance.saveDataForCloud(bs);
    }

    byte[] previous_send_bytes = null;

    string previous_send = string.Empty;

    bool received;

    string cloud_datas;

    bool authenticated;

    void AuthenticationSucceededEvent(string val)
    {
        authenticated = true;
    }

    void LoadCloudDataForKeySucceeded(int key, string val)
    {
        // received is set before the null check, so a null reply still counts as received but
        // leaves cloud_datas as it was.
        received = true;
        if (val == null) return;
        cloud_datas = val;
        D.Log("CLOUD - loadCloudDataForKeySucceeded : " + val);
    }

    void LoadCloudDataForKeyFailed(string val)
    {
        D.Log("CLOUD - loadCloudDataForKeyFailed :(");
    }

    [Test] public bool Cloud()
    {
        return PluginScript.Instance.cloud;
    }

    [Test] public bool Cloud_Save_Not_Empty()
    {
        return Export().IsEmpty() == false;
    }

    /// <summary>
    /// Exports, imports that export, then exports again and expects the same string. Pref's stats
    /// merge by maximum, so importing one's own export leaves them unchanged.
    /// </summary>
    [Test] public bool Cloud_Load_Save()
    {
        string s1 = Export();
        Import(s1);
        string s2 = Export();

        return s1 == s2;
    }
}
