/*
 * Calls the assignable run delegate every frame. By default it does nothing.
 */
using UnityEngine;
using System;

public class ActionUpdate : MonoBehaviour {
  public Action run = () => {};
  void Update() {
    run();
  }
}
