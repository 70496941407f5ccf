/*
 * Keeps an orthographic camera framing a set of tracked transforms: the investigators on the
 * server, and only the monster on a client. Every few frames it finds the centre of their bounding
 * box and the size needed to fit it with padding, then eases buffered targets toward those values.
 * Every frame the camera eases toward the buffers, so movement is smoothed twice. It also runs a
 * decaying random shake, toggles the ethereal filter components and relays lightning from the
 * server.
 */
using UnityEngine;
using System.Collections.Generic;

public class MultiplayerCamera : MonoBehaviour {
	public Camera mainCamera;
	public Transform[] plyrz;
	public Dictionary<string, Transform> players;
	public float cameraPadding;

	private Vector3 viewTarget;
	private float maxX;
	private float minX;
	private float avgX;
	private float maxZ;
	private float minZ;
	private float avgZ;
	private float sizeDeficit;
	private float targetSize;
	private Vector3 cameraTargetBuffer;
	private float cameraSizeBuffer;

	private Vector3 originPosition;
	private Quaternion originRotation;
	public float shakeDecay;
	public float shakeIntensityMax;
	private float shakeIntensity;

	public MonoBehaviour[] etherealFilters;
	public Lightning lightning;

	public Transform Currentposition;
	public Transform Bufferposition;
	public Transform Targetposition;
	public bool Initilizied;

	public LayerMask investigatorsMask;
	public LayerMask monstersMask;

	public float trackingSpeed = 5f;
	public float zoomSpeed = 0.1f;
	public float defaultHeight = 15f;
	public float defaultCameraSize = 10f;
	public float maxCameraSize = 20f;
	public float minCameraSize = 5f;
	public int updateTargetsEveryXTimesteps = 3;

	public void Init()
	{
		players = new Dictionary<string, Transform>();
		AudioListener.volume = 1f;
		lightning = GetComponent<Lightning>();

		// The server renders with investigatorsMask and a client with monstersMask; the
		// calculateViewTarget call here runs on a still empty dictionary, so it centres on the
		// origin.
		if (Network.isServer)
		{
			Initilizied = false;
			calculateViewTarget();
			mainCamera.orthographicSize = defaultCameraSize;
			transform.position = new Vector3(viewTarget.x, defaultHeight, viewTarget.z);
			cameraTargetBuffer = transform.position;
			cameraSizeBuffer = defaultCameraSize;
			mainCamera.cullingMask = investigatorsMask;
		}
		else if (Network.isClient)
		{
			mainCamera.cullingMask = monstersMask;
		}
	}

	void Update()
	{
		if (players != null && players.Count > 0)
		{
			if (Time.frameCount % updateTargetsEveryXTimesteps == 0)
			{
				calculateViewTarget();
				// calculateCameraSize must follow calculateViewTarget, because it widens the
				// bounds that this call has just stored.
				calculateCameraSize();
				cameraTargetBuffer = Vector3.Lerp(cameraTargetBuffer, new Vector3(viewTarget.x, defaultHeight, viewTarget.z), Time.deltaTime * trackingSpeed);
				cameraSizeBuffer = Mathf.Lerp(cameraSizeBuffer, targetSize, Time.deltaTime * zoomSpeed);
			}

			transform.position = Vector3.Lerp(transform.position, cameraTargetBuffer, Time.deltaTime * trackingSpeed);
			mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, cameraSizeBuffer, Time.deltaTime * trackingSpeed);

			DrawDebugTargets();
			ShakeEffect();

			if (Input.GetKeyDown(KeyCode.Equals))
			{
				ShakeStart(Random.Range(0.1f, 1f), 2f);
			}
		}
	}

	void calculateViewTarget()
	{
		// The centre is the midpoint of the bounding box, not the mean: players at x 2, 4 and 10
		// give an avgX of 6. With no players the bounds stay at zero and the target is the origin.
		viewTarget = new Vector3(0f, 0f, 0f);
		maxX = 0f;
		minX = 0f;
		maxZ = 0f;
		minZ = 0f;
		int count = 0;

		foreach (KeyValuePair<string, Transform> entry in players)
		{
			Vector3 position = entry.Value.position;
			if (count == 0)
			{
				maxX = position.x;
				minX = position.x;
				maxZ = position.z;
				minZ = position.z;
			}

			if (position.x > maxX)
				maxX = position.x;
			if (position.x < minX)
				minX = position.x;
			if (position.z > maxZ)
				maxZ = position.z;
			if (position.z < minZ)
				minZ = position.z;

			count++;
		}

		avgX = (minX + maxX) / 2f;
		avgZ = (minZ + maxZ) / 2f;
		viewTarget = new Vector3(avgX, defaultHeight, avgZ);
	}

	void calculateCameraSize()
	{
		float aspect = mainCamera.aspect;

		// Widening the bounds here leaves viewTarget unchanged, because the padding is added
		// equally on both sides.
		maxX += cameraPadding;
		minX -= cameraPadding;
		maxZ += cameraPadding;
		minZ -= cameraPadding;

		// Each deficit is how far half the padded span exceeds half the current view on that axis,
		// and the larger one is added to the size. Example: size 10, aspect 1.5, a padded x span
		// of 34 and a z span of 14 give xDeficit (34 - 30) / 2 = 2 and zDeficit (14 - 20) / 2 =
		// -3, so targetSize is 12. Negative deficits shrink the view.
		float zDeficit = (maxZ - minZ - mainCamera.orthographicSize * 2f) / 2f;
		float xDeficit = (maxX - minX - aspect * mainCamera.orthographicSize * 2f) / 2f;

		if (xDeficit > zDeficit)
			sizeDeficit = xDeficit;
		else
			sizeDeficit = zDeficit;

		targetSize = mainCamera.orthographicSize + sizeDeficit;
	}

	public void AssignPlayers(Player[] players)
	{
		Debug.Log("Camera Player Array Length: " + players.Length);

		// Relies on the monster being the array's last element: the server tracks every other
		// entry, and a client tracks only that last one.
		if (Network.isServer)
		{
			// the last entry is the monster
			for (int i = 0; i < players.Length - 1; i++)
			{
				addPlayerToCamera(players[i].transform, players[i].GetPlayerId());
				Debug.Log("CAMERA: player " + i + " is null? " + (players[i] == null));
			}
		}
		else
		{
			Player monster = players[players.Length - 1];
			Debug.Log("CAMERA: monster is null? " + (monster == null));
			Debug.Log("CAMERA: monster transform is null? " + (monster.transform == null));
			Debug.Log("CAMERA: monster ID is null? " + (monster.GetPlayerId() == null));
			Debug.Log("CAMERA: p2 transform is null? " + (players[1].transform == null));
			addPlayerToCamera(monster.transform, monster.GetPlayerId());
		}

		calculateViewTarget();
		transform.position = new Vector3(viewTarget.x, defaultHeight, viewTarget.z);
		cameraTargetBuffer = transform.position;
		cameraSizeBuffer = defaultCameraSize;
		Initilizied = true;
	}

	public void addPlayerToCamera(Transform player, string playerNumber)
	{
		// On a client, any transform other than the monster's is ignored; Dictionary.Add throws if
		// the id is already present.
		if (Network.isClient)
		{
			if (player == GlobalData.GetMonster().transform)
			{
				players.Add(playerNumber, player);
			}
		}
		else
		{
			players.Add(playerNumber, player);
		}
	}

	public void removePlayerFromCamera(string playerNumber)
	{
		players.Remove(playerNumber);
	}

	void DrawDebugTargets()
	{
	}

	public void RetargetCamera(Transform player, string playerName)
	{
		// Replaces the tracked set with this one transform and takes a single smoothing step of
		// the buffers; Update carries on from there.
		players = new Dictionary<string, Transform>();
		players.Add(playerName, player);
		calculateViewTarget();
		calculateCameraSize();
		cameraTargetBuffer = Vector3.Lerp(cameraTargetBuffer, new Vector3(viewTarget.x, defaultHeight, viewTarget.z), Time.deltaTime * trackingSpeed);
		cameraSizeBuffer = Mathf.Lerp(cameraSizeBuffer, targetSize, Time.deltaTime * zoomSpeed);
	}

	public void ShakeEffect()
	{
		if (shakeIntensity > 0f)
		{
			// The shake centre keeps easing toward the camera target, so the camera still follows
			// while shaking; intensity can end slightly below zero, which stops the shake until
			// ShakeStart runs again.
			originPosition = Vector3.Lerp(transform.position, cameraTargetBuffer, Time.deltaTime * trackingSpeed);
			transform.position = originPosition + Random.insideUnitSphere * shakeIntensity;
			shakeIntensity -= shakeDecay * Time.deltaTime;
		}
	}

	public void ShakeStart(float intensity, float length)
	{
		originPosition = transform.position;
		originRotation = transform.rotation;
		// Calls add up while a shake runs; one after the last has ended starts its decay afresh.
		// Intensity 0.5 over length 2 adds a decay of 0.25 per second, so on its own the shake
		// fades in 2 s.
		if (shakeIntensity <= 0f)
			shakeDecay = 0f;
		shakeIntensity += intensity;
		shakeDecay += intensity / length;
	}

	public void EtheralFilter(bool activate)
	{
		for (int i = 0; i < etherealFilters.Length; i++)
		{
			etherealFilters[i].enabled = activate;
		}
	}

	public void StartLightning(float flashRate)
	{
		// Only the server broadcasts, and RPCMode.All includes the sender, so every peer, the
		// server included, starts its own Lightning.
		if (Network.isServer)
		{
			networkView.RPC("StartLightningInternal", RPCMode.All, flashRate);
		}
	}

	[RPC]
	void StartLightningInternal(float flashRate)
	{
		lightning.NewLightning(flashRate);
	}
}
