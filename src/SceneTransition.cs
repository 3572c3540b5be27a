/*
 * Plays a full-screen wind transition and can load a scene behind it. initialize sends the main
 * camera's output into a RenderTexture and puts this object, with a screen-sized quad using the
 * wind shader, on layer 31. After the frame ends, a camera that sees only that layer shows the
 * texture on the quad. The shader's _Progress is then animated; afterwards the main camera is
 * restored if fadeOnInit is set, and nextScene loads unless noSceneChange is set. The public flags
 * must be set before initialize, because the coroutines read them later.
 */
using UnityEngine;
using System.Collections;

public class SceneTransition : MonoBehaviour
{
		public bool fadeOnInit;
		public bool reverseDirection;
		public bool noSceneChange;
		public string nextScene;
		private RenderTexture rtt;
		private const int _transitionKitLayer = 31;
		private Camera transitionKitCamera, mainCamera;
		private Material material;

		void Awake ()
		{
				// Lets the incoming scene start the transition by itself, using the nextScene
				// already stored on the component.
				if (fadeOnInit)
						initialize (nextScene);
		}

		void OnDestroy ()
		{
				// The render texture made by initialize goes with this object.
				if (rtt != null)
						Destroy (rtt);
		}

		private T getOrAddComponent<T> () where T : Component
		{
				var t = gameObject.GetComponent<T> ();
				if (t == null)
						t = gameObject.AddComponent<T> ();
				return t;
		}

		public void initialize (string nextScene)
		{
				// 1. get the camera. We need to save a reference to it so we can turn it off once the next scene is loaded
				mainCamera = Camera.main;

				// 2. create our RenderTexture. Make sure to enable depth since depthTexture is false by default (16 depth buffer)
				rtt = new RenderTexture (Screen.width, Screen.height, 16, RenderTextureFormat.Default, RenderTextureReadWrite.Default);

				// 3. turn on our render texture
				mainCamera.targetTexture = rtt;
				RenderTexture.active = rtt;

				// 4. set our layer and setup the initial position for our quad. Add some margin so our camera doesnt show it.
				gameObject.layer = _transitionKitLayer;
				transform.position = new Vector3 (99999, 99999, 99999);

				this.nextScene = nextScene;

				// 5. build our quad with a MeshFilter and MeshRenderer
				var mf = this.getOrAddComponent<MeshFilter> ();
				mf.mesh = generateQuadMesh ();
				var mr = this.getOrAddComponent<MeshRenderer> ();
				material = mr.material;
				material.shader = Shader.Find ("prime[31]/Transitions/Wind");
				material.color = Color.white;

				StartCoroutine (setupCameraAndTexture ());
		}

		/// <summary>
		/// generates a quad that completely fills the 2D screen regardless of the aspect ratio. The quad will be 10 units tall.
		/// </summary>
		/// <returns>The quad mesh.</returns>
		private Mesh generateQuadMesh ()
		{
				// since the quad size is always 10 we just need to get the ratio
				var quadHeight = 5;
				// Half-width follows the aspect ratio: at 1920x1080 it is 5 * 1.78 ≈ 8.89, so the
				// quad is about 17.8 by 10 units.
				var quadWidth = quadHeight * ((float)Screen.width / (float)Screen.height);
				// Triangles 0-1-2 and 3-2-1 cover the rectangle, and each corner's UV matches its
				// position, so the captured frame maps onto it the same way up.
				var m = new Mesh () {
						vertices = new Vector3[] {	new Vector3 (-quadWidth, -quadHeight, 0),
														new Vector3 (-quadWidth, quadHeight, 0),
														new Vector3 (quadWidth, -quadHeight, 0),
														new Vector3 (quadWidth, quadHeight, 0) },
						uv = new Vector2[] {	new Vector2 (0, 0),
														new Vector2 (0, 1),
														new Vector2 (1, 0),
														new Vector2 (1, 1) },
						triangles = new int[] { 0, 1, 2, 3, 2, 1 }
				};

				return m;
		}

		private IEnumerator setupCameraAndTexture ()
		{
				// wait until end of frame to let our RenderTexture collect whatever might be in the previous frame,
				// then cache it for our quad
				yield return new WaitForEndOfFrame ();

				material.mainTexture = rtt;

				// set our transitionKitCamera to also use our rtt and turn it off for now
				transitionKitCamera = this.getOrAddComponent<Camera> ();
				transitionKitCamera.orthographic = true;
				// Clip planes of -1 and 1 around this object take in the quad, which lies at local
				// z 0 on the same object as this camera.
				transitionKitCamera.nearClipPlane = -1;
				transitionKitCamera.farClipPlane = 1;
				// The highest possible depth makes this camera render after all others, so the
				// quad lands on top.
				transitionKitCamera.depth = float.MaxValue;
				// int.MinValue has only bit 31 set, so this camera sees nothing but layer 31,
				// where the quad was placed.
				transitionKitCamera.cullingMask = int.MinValue;
				transitionKitCamera.clearFlags = CameraClearFlags.SolidColor;
				transitionKitCamera.enabled = true;
				
				yield return StartCoroutine (onScreenObscured ());
		}

		public IEnumerator onScreenObscured ()
		{
				// 1. turn our cameras on/off
				// 2. progress any material properties
				// 4. turn transitionKitCamera off
				// 5. if we are switching scenes, unload this scene and load nextScene


				// these variables should be parameters but I am lazy
				var duration = 0.8f;
				var fadedDelay = 0f;
				var size = 0.3f;
				var windVerticalSegments = 100f;

				// note: this is specific to the wind transition
				material.color = Color.black;
				material.SetFloat ("_Size", size);
				material.SetFloat ("_WindVerticalSegments", windVerticalSegments);
				yield return StartCoroutine (tickProgressPropertyInMaterial (duration, reverseDirection));

				// Give it a second before fading in
				if (fadedDelay > 0)
						yield return new WaitForSeconds (fadedDelay);

				// Without fadeOnInit the main camera stays redirected into rtt, so the
				// transition's end state stays on screen while the next scene loads.
				if (fadeOnInit) {
						// 3. turn kitCamera off and mainCamera back on and turn off our targetTexture
						transitionKitCamera.enabled = false;
						mainCamera.targetTexture = null;
						RenderTexture.active = null;
						mainCamera.enabled = true;
				}

				if (!noSceneChange && nextScene != null)
						yield return Application.LoadLevelAsync (nextScene);
		}

		public IEnumerator tickProgressPropertyInMaterial (float duration, bool reverseDirection = false)
		{
				var start = reverseDirection ? 1f : 0f;
				var end = reverseDirection ? 0f : 1f;
				var elapsed = 0.0f;
				while (elapsed < duration) {
						elapsed += Time.deltaTime;
						// Squaring eases in: with duration 0.8, at 0.4 s the factor is 0.25 and at
						// 0.8 s it is 1. Mathf.Lerp clamps its factor, so an overshooting last
						// frame still ends exactly at end.
						var lerpValue = Mathf.Pow (elapsed / duration, 2);
						var step = Mathf.Lerp (start, end, lerpValue);
						material.SetFloat ("_Progress", step);
						yield return null;
				}
		}
}
