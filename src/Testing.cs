/*
 * Finds and runs tests by reflection. RunAllTests scans every type in the executing assembly. Each
 * MonoBehaviour subclass with at least one method marked TestAttribute becomes a node, and each
 * such method becomes a child. A child goes under the test that its attribute names as parent.
 * Actualize then runs the tree depth-first in a coroutine and sets current_test, so Testing.Log
 * and the Asserts extensions add messages to the running node. A method passes when it returns
 * true, or null if it returns a string.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;

/// <summary>
/// A null parent puts the test directly under its class node. The name becomes the node's
/// description.
/// </summary>
[AttributeUsageAttribute(AttributeTargets.All)]
public class TestAttribute : System.Attribute {
  public string parent;
  public string name;
  public TestAttribute() : this(string.Empty) {}
  public TestAttribute(string n) : this(null, n) {}
  public TestAttribute(string p, string n) { 
    parent = p;
    name = n;
  }
}

/// <summary>
/// Tree node for a class or a test method. Only method nodes have type and method set, so only they
/// actually run.
/// </summary>
public class TestStatus {
  public string name = string.Empty;
  public string descr = "no descr";
  public string ErrorMessage;
  public bool run;
  public bool ok;
  public bool exn;
  public string DynamicInfo; 
  public bool expanded = true;
  public List<TestStatus> children = new List<TestStatus>();
  // For methods
  public Type type;
  public object that;
  public MethodInfo method;

  /// <summary>
  /// Display name. It drops a Test_ prefix, turns underscores into spaces, and adds a space before
  /// a capital that follows a lowercase letter or digit. Has_3_InApp becomes Has 3 In App.
  /// </summary>
  public string Name { get {
      var n = name;
      if (n.StartsWith("Test_")) n = n.Substring("Test_".Length);
      n = n.Replace ("_", " ");
      var s = string.Empty;
      var k = false;
      foreach (var x in n) {
        if (char.IsUpper(x) && k) {
            s += " " + x;
          k = false;
        } else {
          s += x;
          k = x != ' ' && !char.IsUpper(x);
        }
      }
      return s;
    }
  }

  /// <summary>
  /// Depth-first search that checks this node before its children. It returns the first node with
  /// that name, or null.
  /// </summary>
  public TestStatus Find(string n) {
    if (name == n) return this;
    foreach (var x in children) {
      var u = x.Find(n);
      if (u != null) return u;
    }
    return null;
  }

  public bool HasChildren { get { return children != null && children.Count > 0; } }

  /// <summary>
  /// Nodes with children show their pass percentage first. For example, with two of three leaf
  /// children passing, it shows 66%.
  /// </summary>
  public string Status { get {
      var s = string.Empty;
      var x = Percent;
      if (HasChildren) s = Mathf.Floor(x * 100) + "%  ";
      if (ok) s += "OK";
      else if (!run) s += "NO RUN";
      else if (exn) s += "ERROR";
      else s += "NOPE";
      return s;
    }
  }

  /// <summary>
  /// A leaf scores 1 only if it ran and passed. A parent scores the average of its children, so
  /// children scoring 1, 0 and 0.5 give 0.5.
  /// </summary>
  public float Percent { get { 
      if (!HasChildren) return run && ok ? 1 : 0;
      float k = 0f;
      float sum = 0f;
      foreach (var z in children) {
        var u = z.Percent;
        sum += u;
        k++;
      }
      if (k == 0) return 0;
      sum /= k;
      return sum;
    }
  }

  public void DynamicLog(string s) {
    if (DynamicInfo == null)
      DynamicInfo = s;
    else DynamicInfo += ", " + s;
  }

  /// <summary>
  /// Class nodes have no method, so they only clear DynamicInfo. A method node runs on an existing
  /// object of its type found in the scene. If none exists, it runs on a temporary GameObject that
  /// is destroyed afterwards.
  /// </summary>
  public void Run() {
    DynamicInfo = null;
    if (type == null || method == null)
      return;
    run = true;
    ok = false;
    exn = false;
    try {
      that = GameObject.FindObjectOfType(type);
    }catch (Exception e) {
      Debug.LogWarning(e.ToString());
      ok = false;
      exn = true;
      return;
    }
    GameObject go = null;
    if (that == null) {
      go = new GameObject();
      that = go.AddComponent(type);
    }
    try {
      // For a string result, null means pass and anything else is kept as the error message. Any
      // other return type goes through the bool cast; a void or non-bool result throws there and
      // is recorded as an error.
      if (method.ReturnType == typeof(string)) {
        string m = (string)method.Invoke (that, null);
        ok = m == null;
        ErrorMessage = m;
      } else {
        var k = (bool)method.Invoke (that, null);
        ok = k;
      }
      exn = false;
    } catch (Exception e) {
      Debug.LogWarning(e.ToString());
      ok = false;
      exn = true;
    }
    if (go != null) UnityEngine.Object.Destroy (go);
  }
}

public class Testing : MonoBehaviour {

  public TestStatus all;

  /// <summary>
  /// current_test stays null until DoRunAll first steps into a child, so calling this before then
  /// throws.
  /// </summary>
  public static void Log(string s) {
    current_test.DynamicLog(s);
  }

  public void Actualize() {
    StartCoroutine(DoRunAll(all));
  }

  public static TestStatus current_test = null;
  
  /// <summary>
  /// Runs the node, then each child subtree in order. current_test is set before each child, so a
  /// node running at the top level keeps the previous value. Each nested StartCoroutine waits until
  /// its whole subtree has finished.
  /// </summary>
  public IEnumerator DoRunAll(TestStatus t) {
    t.Run();
    foreach (var x in t.children) {
      current_test = x;
      yield return StartCoroutine(DoRunAll(x));
    }
  }

  /// <summary>
  /// Skips generic types and types that are not MonoBehaviour. The first pass only checks that some
  /// method carries the attribute. The second pass builds the nodes.
  /// </summary>
  public void RunOn(Type type) {
    bool ok = false;
    if (type.IsGenericType) return;
    if (!type.IsSubclassOf(typeof(MonoBehaviour))) return;
    foreach (var x in type.GetMethods()) {
      TestAttribute attr = null;  
      if (type.Name == "Test_Tracker") Debug.Log("Method "+x.Name);
      // The type check is exact, so subclasses of TestAttribute are not picked up.
      foreach (var k in Attribute.GetCustomAttributes(x)) if (k.GetType() == typeof(TestAttribute)) { attr = k as TestAttribute; break; }
      if (attr != null) {
        ok = true;
        break;
      }
    }
    if (!ok) return;
    Debug.Log("To TEST = "+type.Name);
    var t = new TestStatus() {
      name = type.Name,
      ok = false,
      children = new List<TestStatus>()
    };
    all.children.Add(t);
    foreach (var x in type.GetMethods()) {
      TestAttribute attr = null;
      foreach (var k in Attribute.GetCustomAttributes(x)) if (k.GetType() == typeof(TestAttribute)) { attr = k as TestAttribute; break; }
      if (attr == null) continue;
      var q = new TestStatus() {
        descr = attr.name,
          name = x.Name,
          ok = false,
          children = new List<TestStatus>(),
          type = type,
          method = x
      };
      // The parent is searched among the nodes added so far, so it must come earlier in GetMethods
      // order. An unknown parent falls back to the class node.
      var q1 = t;
      if (attr.parent != null) {
        q1 = q1.Find (attr.parent);
      }
      if (q1 == null)
        q1 = t;
      q1.children.Add(q);
    }
  }
    
  /// <summary>
  /// The namespace list and the name string are collected only for the log line. The real work is
  /// RunOn for each type.
  /// </summary>
  public void GetClasses() {
    var asm = Assembly.GetExecutingAssembly();
    var namespaces = new List<string> ();
    var s = string.Empty;
    foreach (var type in asm.GetTypes())
    {
      namespaces.Add(type.Namespace);
      s = s + type.Name + ", ";
      RunOn (type);
    }
    Debug.Log ("namespaces = "+s);
  }

  /// <summary>
  /// Builds a new tree without running it. Actualize must be called afterwards to run the tests.
  /// </summary>
  public void RunAllTests() {
    all = new TestStatus();
    GetClasses();
  }
}

/// <summary>
/// Each overload logs the name to the running test when the condition is false. Passing conditions
/// leave no trace.
/// </summary>
public static class Extend_Testing {
  public static void Asserts(this string name, bool b) {
    if (!b) Testing.Log(name);
  }
  public static void Asserts(this string name, Func<bool> b) {
    if (!b()) Testing.Log(name);
  }
  public static void Asserts(this bool b, string name) {
    if (!b) Testing.Log(name);
  }
}
