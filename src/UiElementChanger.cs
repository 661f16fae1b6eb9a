/*
 * Holds an inspector-assigned Font; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiElementChanger : MonoBehaviour
{
  public Font font;

  void Start()
  {

  }

  void Update()
  {

  }
}
