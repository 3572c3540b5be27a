/*
 * On start, rolls a crate tier and shows its sprite, using the Christmas variant when a child
 * DisableByDateRange reports its range active. When hit by an object on a collecting layer, it
 * asks PlayerLogic for the coin amount, spawns the coin prefab with that spawn count and destroys
 * itself.
 */
using UnityEngine;

public class LootCrate : MonoBehaviour {
	public Sprite regularSprite;
	public Sprite x2Sprite;
	public Sprite x3Sprite;

	public Sprite regularSpriteChristmas;
	public Sprite x2SpriteChristmas;
	public Sprite x3SpriteChristmas;

	public LootType type;
	public GameObject coinPrefab;
	public LayerMask collectingLayers;

	private SpriteRenderer spriteRenderer;

	public enum LootType { REGULAR, X2, X3 }

	void Start () {
		spriteRenderer = GetComponent<SpriteRenderer>();

		// Rolls in [0,1]: above 0.99 gives X3 (about 1%), above 0.75 gives X2 (about 24%), and
		// anything else gives REGULAR.
		float rand = UnityEngine.Random.Range (0f, 1f);
		if (rand > 0.99f) {
			type = LootType.X3;
		} else
			if (rand > 0.75f) {
			type = LootType.X2;
		} else {
			type = LootType.REGULAR;
		}

		if (LootType.X3.Equals(type)) {
			spriteRenderer.sprite = x3Sprite;
		} else if (LootType.X2.Equals(type)) {
			spriteRenderer.sprite = x2Sprite;
		} else {
			spriteRenderer.sprite = regularSprite;
		}

		DisableByDateRange christmasRange = GetComponentInChildren<DisableByDateRange>();
		// The seasonal sprite overrides the one already chosen, keeping the same tier.
		if (christmasRange != null && christmasRange.IsDateRangeActive()) {
			if (LootType.X3.Equals(type)) {
				spriteRenderer.sprite = x3SpriteChristmas;
			} else if (LootType.X2.Equals(type)) {
				spriteRenderer.sprite = x2SpriteChristmas;
			} else {
				spriteRenderer.sprite = regularSpriteChristmas;
			}
		}

	}
	
	public void OnCollisionEnter2D(Collision2D collision) {
		// Turns the layer index into a mask bit; e.g. layer 8 gives 256, which is tested against
		// collectingLayers.
		int bitmask = 1 << collision.gameObject.layer;
		if((collectingLayers & bitmask) != 0) {
			int amount = GameObject.FindObjectOfType<PlayerLogic>().CollectLootCrate(type);
			// The prefab's own position is used as an offset from the crate.
			GameObject coinsCollected = GameObject.Instantiate(coinPrefab, coinPrefab.transform.position + this.transform.position, Quaternion.identity);
			coinsCollected.GetComponent<ConstantSpawner>().spawnCount = amount;
			GameObject.Destroy(this.gameObject);
		}
	}
}
