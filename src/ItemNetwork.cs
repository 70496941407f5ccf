/*
 * Abstract base for the item networking layer. Init stores the ItemHandler for subclasses. Each
 * item operation is declared as a plain and an Internal pair that subclasses must implement:
 * spawning the evil artifact, spawning a prefab by id, a player interacting with an item or with a
 * held item, and disabling an item or the artifact.
 */
using UnityEngine;

public abstract class ItemNetwork : MonoBehaviour{
	// Reference to the ItemHandler
	protected ItemHandler itemHandler;

	public virtual void Init(ItemHandler itemHandler)
	{
		this.itemHandler = itemHandler;
	}

	/* Evil artifact */
	public abstract void SpawnEvilArtifact(Vector3 position, Vector3 rotation, Vector3 localScale);
	public abstract void SpawnEvilArtifactInternal(Vector3 position, Vector3 rotation, Vector3 localScale);
	/* Standard spawn */
	public abstract void Spawn(string itemPrefabId, Vector3 position, Vector3 rotation, Vector3 scaleVector);
	public abstract void SpawnInternal(string itemPrefabId, Vector3 position, Vector3 rotation, Vector3 scaleVector);

	/* interacted with item */
	public abstract void ItemInteractedWith(int playerId, int itemId);
	public abstract void ItemInteractedWithInternal(int playerId, int itemId);

	/* interacted with item already held */
	public abstract void ItemInteractedHeldWith(int playerId, int itemId);
	public abstract void ItemInteractedHeldWithInternal(int playerId, int itemId);

	/* disable item */
	public abstract void ItemDisabled(int itemId);
	public abstract void ItemDisabledInternal(int itemId);

	/* disable EvilArtifact */
	public abstract void EvilArtifactDisabled(int itemId);
	public abstract void EvilArtifactDisabledInternal(int itemId);
}
