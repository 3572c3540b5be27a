/*
 * Shows edge-of-screen markers for objects tagged trackedTag that lie more than 15 units to either
 * side of this object. Start builds one marker per target as a child. While the player lives and
 * the level runs, Update matches the marker pool to the current targets, puts each marker on a
 * vertical line at 15% or 85% of the viewport width and turns it to point at its target. Otherwise
 * it hides all markers. A marker shows only while the player's carrying state equals
 * showWhenCarrying.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackingRadar : MonoBehaviour {
	public GameObject radarItem;
	
	PlayerLogic player;

	/// <summary>
	/// Indexed like the array from FindGameObjectsWithTag; surplus markers are hidden rather than
	/// destroyed.
	/// </summary>
	List<GameObject> radarItems;
	
	public bool showWhenCarrying;

	LevelConfig levelConfig;

	public string trackedTag = "Ukko";

	void Start(){
		GameObject[] targets = GameObject.FindGameObjectsWithTag(trackedTag);
		radarItems = new List<GameObject> (targets.Length);
		// Initialize radar stuff    
		for (int i = 0; i < targets.Length; i++) {
			GameObject item = Instantiate (radarItem);
			item.transform.parent = transform;
			radarItems.Add (item);
		}
		
		player = FindObjectOfType<PlayerLogic> ();

		levelConfig = FindObjectOfType<LevelConfig>();
	}
	
	void Update () {
		if (player.IsDead() || (levelConfig != null && levelConfig.levelState != LevelConfig.LevelState.RUNNING)) {
			for (int i = 0; i < radarItems.Count; i++) {
				radarItems [i].SetActive (false);	
			}
			return;
		}
		
		if (Camera.main != null) {
						
			var targets = GameObject.FindGameObjectsWithTag (trackedTag);

			// Targets can come and go at runtime, so the pool is resized every frame,
			// instantiating only when it must grow.
			if (radarItems.Count > targets.Length) {
				for (int i = targets.Length; i < radarItems.Count; i++) {
					radarItems[i].SetActive(false);
				}
			}
			if (radarItems.Count < targets.Length) {
				int missing = targets.Length - radarItems.Count;
				for ( int i = 0; i < missing; i++){
					GameObject item = Instantiate (radarItem);
					item.transform.parent = transform;
					radarItems.Add (item);
				}
			}
			
			for (var i = 0; i < targets.Length; ++i) {
				var target = targets[i];
				Vector2 p = transform.position;
				Vector2 v = target.transform.position;

				if (radarItems.Count < i + 1) {
					break;
				}

				GameObject item = radarItems[i];
				
				Vector2 point;
				// Positive means the target is to the left: with p.x = 0 and v.x = -20, deltaX is
				// 20, above 15, so the marker goes on the line at viewport x 0.15.
				float deltaX = p.x - v.x;

                bool carrying = player.IsCarrying();
				if (deltaX > 15 && showWhenCarrying == carrying) {					
					if (!item.activeSelf) {
						item.SetActive (true);
					}
										
					Camera camera = Camera.main; 
					Vector2 lineLeftPos = camera.ViewportToWorldPoint(new Vector3(0.15f, 0));
					Vector2 lineRightPos = camera.ViewportToWorldPoint(new Vector3(0.15f, 1));
															
					// The marker sits where the line from this object to the target crosses that
					// vertical screen line.
					point = Utils.LineIntersectionPoint(p, v, lineLeftPos, lineRightPos);
				}
				else if (deltaX < -15 && showWhenCarrying == carrying) {					
					if (!item.activeSelf) {
						item.SetActive (true);
					}

					Camera camera = Camera.main; 
					Vector2 lineLeftPos = camera.ViewportToWorldPoint(new Vector3(0.85f, 0));
					Vector2 lineRightPos = camera.ViewportToWorldPoint(new Vector3(0.85f, 1));

					point = Utils.LineIntersectionPoint(p, v, lineLeftPos, lineRightPos);
				}
				else {
					if (item.activeSelf) {
						item.SetActive(false);
					}
					continue;
				}
				
				item.transform.position = point;

				// Rotate the radius stuff as well..
				Vector2 dir = v - p;
				float angle = Mathf.Atan2(dir.y,dir.x) * Mathf.Rad2Deg;
				item.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
				// Resets the target sprite to zero world rotation so it stays upright while its
				// parent arrow turns.
				item.transform.FindChild("TargetSprite").rotation = Quaternion.AngleAxis(0, Vector3.forward);
			}
			
		}
	}
}
