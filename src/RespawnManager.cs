/*
 * Keeps checkpoint data in static fields so it survives a scene reload: the respawn position, the
 * scene name, and the start positions of Screwables that were screwed at save time. On Start in
 * the same scene, it moves the player there and re-screws the matching Screwables, lowering each
 * by its screwLength. When the player object is gone, it spawns one death effect at the last known
 * position and fades to reload the current scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class RespawnManager : MonoBehaviour
{
	public GameObject deathEffect;

	private static Vector3 respawnLocation = Vector3.zero;
	private static List<Vector3> disabledScrewables;
	private static string respawnScene;
	
	private Dictionary<Screwable, Vector3> startPositions = new Dictionary<Screwable, Vector3>();

	private GameObject player;
	
	private bool spawnedEffect;
	private Vector3 lastLocation;

	void Start()
	{
		player = FindObjectOfType<Movement>().gameObject;
		// Saved data applies only after a SaveState in this same scene; disabledScrewables stays
		// null until then.
		var savedData = disabledScrewables is { } && respawnScene == SceneManager.GetActiveScene().name;
		
		if (savedData)
		{
			player.transform.position = respawnLocation;
		}

		foreach (var screwable in FindObjectsOfType<Screwable>())
		{
			startPositions[screwable] = screwable.transform.position;
			// Screwables are matched by their original position, since object references do not
			// survive a reload; those screwed before the save are restored already sunk.
			if (savedData && disabledScrewables.Contains(screwable.transform.position))
			{
				screwable.screw();
				screwable.transform.position += Vector3.down * screwable.screwLength;
			}
		}

		var cameraFollow = FindObjectOfType<CameraFollow>();
		if (cameraFollow != null)
		{
			cameraFollow.transform.position = player.transform.position;
		}
	}

	void Update()
	{
		if (player == null)
		{
			if (!spawnedEffect)
			{
				spawnedEffect = true;
				Instantiate(deathEffect, lastLocation, Quaternion.identity);
			}

			FindObjectOfType<IntroFade>().FadeTo(SceneManager.GetActiveScene().name);
		}
		else
		{
			lastLocation = player.transform.position;
		}
	}

	public void SaveState(Vector3 pos)
	{
		respawnLocation = pos;
		respawnScene = SceneManager.GetActiveScene().name;
		disabledScrewables = new List<Vector3>();
		foreach (var screwable in FindObjectsOfType<Screwable>())
		{
			if (screwable.isScrewed)
			{
				// Stores start positions rather than current ones, because screwing moves the
				// object down.
				disabledScrewables.Add(startPositions[screwable]);
			}
		}
	}
}
