/*
 * Abstract base for networked house generation. Init stores the HouseGenerator for subclasses, and
 * door creation and named-entity creation are each declared as a plain and an Internal pair that
 * subclasses implement.
 */
using UnityEngine;

public abstract class GenerationNetwork : MonoBehaviour{
	// Reference to the HouseGenerator
	protected HouseGenerator houseGenerator;

	public virtual void Init(HouseGenerator houseGenerator)
	{
		this.houseGenerator = houseGenerator;
	}

	// used to create new doors
	public abstract void InstantiateDoor(Vector3 position, Quaternion rotation);
	public abstract void InstantiateDoorInternal(Vector3 position, Quaternion rotation);
	public abstract void InstantiateEntity(string entityName, Vector3 position, Quaternion rotation, Vector3 scaleVector);
	public abstract void InstantiateEntityInternal(string entityName, Vector3 position, Quaternion rotation, Vector3 scaleVector);
}
