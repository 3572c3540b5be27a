/*
 * Marks an obstacle placement in the editor by storing a difficulty and a width and drawing gizmos
 * for them. Each blocker draws a cube colored green, yellow or red by difficulty, or gray when
 * UNKNOWN. When selected, it also draws a yellow line showing its width.
 */
using UnityEngine;

public class Blocker : MonoBehaviour
{

  [SerializeField] private Difficulty difficulty = Difficulty.UNKNOWN;

  public enum Difficulty
  {
    UNKNOWN = -1,
    EASY = 0,
    MEDIUM = 1,
    HARD = 2
  }
  public float size = 6;

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {

  }

  public void SetDifficulty(Blocker.Difficulty difficulty)
  {
    this.difficulty = difficulty;
  }

  void OnDrawGizmosSelected()
  {
    Gizmos.color = Color.yellow;
    // Two rays of size / 2 from the center span the full width; size 6 draws 3 units to each side.
    Gizmos.DrawRay(transform.position, new Vector3(size / 2, 0, 0));
    Gizmos.DrawRay(transform.position, new Vector3(-size / 2, 0, 0));
  }

  public void OnDrawGizmos()
  {
    switch (difficulty)
    {
      case Difficulty.EASY:
        Gizmos.color = Color.green;
        break;
      case Difficulty.MEDIUM:
        Gizmos.color = Color.yellow;
        break;
      case Difficulty.HARD:
        Gizmos.color = Color.red;
        break;
      default:
        Gizmos.color = Color.gray;
        break;
    }
    Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
    GUI.Label(new Rect(transform.position.x, transform.position.y, 10, 10), "TTT");
  }
}
