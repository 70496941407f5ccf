/*
 * Opens a chest once. The first interaction swaps in the open texture and plays its sound, only
 * the server spawns loot at the player's position, and the open flag stops later interactions from
 * repeating any of this.
 */
using UnityEngine;

public class Chest : InteractionObject
{
	public GameObject[] potentialLoot;
	public Texture openChest;
	bool open = false;

	//Opens the chest and spawns loot and deactivates this interactive object.
	public override void Interaction (Player player)
	{
		if (!open) {
			renderer.material.mainTexture = openChest;
            audio.Play();
            if (Network.isServer)
            {
                DropLoot(player.transform.position);
            }
			isEnabled = false;
			ExitInteraction (player.transform.collider);
			open = true;
		}
	}

	private void DropLoot(Vector3 position)
	{
		// Random.Range with ints excludes 4 and so gives 0 to 3. Clamping folds 3 into 2, so
		// health pills come up half the time and each of the other drops a quarter of the time.
		int chooseLoot = Random.Range(0, 4);
		chooseLoot = Mathf.Clamp (chooseLoot, 0, 2);

		switch (chooseLoot)
		{
		case 0:
			ItemHandler.SpawnHealthPack(position, Vector3.zero);
			break;
		case 1:
			WeaponHandler.SpawnRandomPickupWeapon(position);
			break;
		case 2:
            ItemHandler.SpawnHealthPills(position, Vector3.zero);
            break;
        }
    }
}
