/*
 * Checks that buttons and scene back handlers report to analytics. While D.analytics_testing is
 * set, a handler that throws AnalyticsTest and leaves D.analytics_msg set is counted as reporting.
 * Each check turns the flag off in finally, even when an exception escapes.
 */
using UnityEngine;
using System;
using System.Reflection;

public class Test_Tracker : MonoBehaviour
{
  [Test]
  public bool Buttons_Have_Analytics_V2() {
    try {
      D.ResetForTest();
      D.analytics_testing = true;
      var good = true;
      foreach (var x in UnityEngine.Object.FindObjectsOfType(typeof(FunButton))) {
        D.ResetForTest();
        var b = false;
        try { 
          (x as FunButton).run();
        } catch (AnalyticsTest) {
          b = true;
        } catch (Exception) {
        }
        if (!b || D.analytics_msg == null) b = false;
        x.name.Asserts(b);
        good = good && b;
      }
      return good;
    } finally {
      D.analytics_testing = false;
    }
  }

  [Test]
  public string Buttons_Have_Analytics() {
    try {
      D.ResetForTest();
      D.analytics_testing = true;
      string u = null;
      foreach (var x in UnityEngine.Object.FindObjectsOfType(typeof(FunButton))) {
        D.ResetForTest();
        var b = false;
        try { 
          (x as FunButton).run();
        } catch (AnalyticsTest) {
          b = true;
        } catch (Exception) {
        }
        // u starts null, so the first failing name is added without a leading separator.
        if (!b || D.analytics_msg == null) u += (u == null ? "" : ", ") + x.name;
      }
      return u;
    } finally {
      D.analytics_testing = false;
    }
  }

  [Test]
  public string OnBack_Have_Analytics() {
    try {
      string u = null;
      var list = Automata.I.scenes;
      foreach (var x in list) {
        if (x == null) continue;
        var b = false;
        foreach (var z in x.GetComponents(typeof(Component))) {
          try { 
            // Looked up by name through reflection, so it needs no shared base type.
            var m = z.GetType ().GetMethod ("OnBack");
            if (m == null) continue;
            Debug.Log("" + x.name + " => " + z.GetType () + " => " + m);
            D.ResetForTest();
            D.analytics_testing = true;
            m.Invoke (z, null);
            Debug.LogWarning("" + x.name + " No Exn!!!");
          } catch (AnalyticsTest) {
            Debug.Log("" + x.name + " is ok!");
            b = true;
          }catch (System.Reflection.TargetInvocationException e) {
            if (e.InnerException.GetType() != typeof(AnalyticsTest)) throw e;
            Debug.Log("" + x.name + " is ok!");
            b = true;
          } catch (System.Exception e) {
          Debug.LogWarning(""+x.name + " Error: "+e);
          }
          // Once a component of the scene has passed, b stays true unless a later component leaves
          // D.analytics_msg null.
          b = b && (D.analytics_msg != null);
        }
        if (!b || D.analytics_msg == null) u += (u == null ? "" : ", ") + x.name;
      }
      return u;
    } finally {
      D.analytics_testing = false;
    }
  }
}
