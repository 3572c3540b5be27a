using UnityEngine;

public class ChoppaPrefabType : MonoBehaviour {
  public string choppaId;

  // Use this for initialization
  void Start () {
  }

  // Update is called once per frame
  void Update () {
  }
}
