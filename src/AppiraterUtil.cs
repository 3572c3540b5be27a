/*
 * Offers two static rating hooks whose bodies are empty, so calling them does nothing.
 */
using UnityEngine;
using CydeVik.Log;

public class AppiraterUtil : MonoBehaviour
{
  public static void InitAppirater()
  {
  }

  public static void SignificantAppiraterEvent()
  {
  }
}
