using UnityEngine;

public class BlockerRandomFlipX : MonoBehaviour
{

  // Use this for initialization
  void Start()
  {
    if (Random.value < 0.5f)
    {
      transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
    }
  }

  // Update is called once per frame
  void Update()
  {

  }
}
