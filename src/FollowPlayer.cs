using UnityEngine;

// The main camera's script: after an opening drive from where the camera stands to the player,
// it follows the player in x and y, keeping its own z, and shakes on demand.
public class FollowPlayer : MonoBehaviour {

	public float driveTime = 2f;
	public float shakeDecay = 0.1f;

	private PlayerLogic player;
	private Vector3 driveFrom;
	private float driveTimer;
	private float shake;

	public bool CameraDriveActive { get; private set; }

	public void UpdatePlayer(PlayerLogic player) {
		this.player = player;
	}

	public void OnContinue(PlayerLogic player) {
		UpdatePlayer(player);
	}

	public void InitCamera() {
		driveFrom = transform.position;
		driveTimer = 0f;
		CameraDriveActive = true;
	}

	public void DoScreenShake(float intensity) {
		shake = Mathf.Max(shake, intensity);
	}

	void LateUpdate () {
		if (player == null) {
			player = FindObjectOfType<PlayerLogic>();
			if (player == null) {
				return;
			}
		}
		Vector3 target = new Vector3(player.transform.position.x, player.transform.position.y, transform.position.z);
		if (CameraDriveActive) {
			driveTimer += Time.deltaTime;
			float t = Mathf.SmoothStep(0f, 1f, driveTimer / driveTime);
			target = Vector3.Lerp(new Vector3(driveFrom.x, driveFrom.y, target.z), target, t);
			CameraDriveActive = driveTimer < driveTime;
		}
		if (shake > 0f) {
			target += new Vector3(Random.Range(-shake, shake), Random.Range(-shake, shake), 0f);
			shake = Mathf.Max(0f, shake - shakeDecay * Time.deltaTime);
		}
		transform.position = target;
	}
}
