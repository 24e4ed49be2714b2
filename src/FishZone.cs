/*
 * Fills a zone with fishNumber randomly placed fish drawn from three prefab lists weighted by
 * rarity, parenting each to this object and recording it in Spawned. Respawn and ClearFish both
 * destroy every recorded fish, empty the list and spawn a fresh batch.
 */
using UnityEngine;
using System.Collections.Generic;

public class FishZone : MonoBehaviour {

	public int minDepth;
	public int maxDepth;
	public List<GameObject> fishList = new List<GameObject>();
	public List<GameObject> fishListRare = new List<GameObject>();
	public List<GameObject> fishListShiny = new List<GameObject>();
	public bool isActive;
	int randomIndex;
	float randomX;
	float randomY;
	int randomRate;
	public int fishNumber = 20;

	[HideInInspector]
	public List<GameObject> Spawned = new List<GameObject>();

	void Start () {

		SpawnFish ();
		isActive = true;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Respawn()
	{
		foreach (GameObject SpawnedFish in Spawned) 
		{
			Destroy (SpawnedFish);
		}
		Spawned.Clear ();

		SpawnFish ();

	}

	void SpawnFish ()
	{
		for(int i = 0; i < fishNumber;i++)
		{
			// The integer roll runs from 0 to 99: 0–5 gives shiny (6 in 100), 6–25 gives rare (20
			// in 100), and 26–99 gives common (74 in 100).
			randomRate = Random.Range (0, 100);
			randomX = Random.Range (-2f, 2f);
			// Both depths are ints, so the integer overload is used and fish sit at whole-unit
			// heights.
			randomY = Random.Range (-minDepth, -maxDepth);
			GameObject fish;


			if (randomRate <= 5) 
			{
				randomIndex = Random.Range (0, fishListShiny.Count);
				fish = Instantiate (fishListShiny [randomIndex], new Vector3 (randomX, randomY, 0), transform.rotation, transform);
				Spawned.Add (fish);
			}

			else if (randomRate <= 25 && randomRate >5) 
			{
				randomIndex = Random.Range (0, fishListRare.Count);
				fish = Instantiate (fishListRare [randomIndex], new Vector3 (randomX, randomY, 0), transform.rotation, transform);
				Spawned.Add (fish);
			}

			else if (randomRate <= 100 && randomRate >25) 
			{
				randomIndex = Random.Range (0, fishList.Count);
				fish = Instantiate (fishList [randomIndex], new Vector3 (randomX, randomY, 0), transform.rotation, transform);
				Spawned.Add (fish);
			}
		}
	}

	public void ClearFish()
	{

		foreach (GameObject SpawnedFish in Spawned) 
		{
			Destroy (SpawnedFish);
		}
		Spawned.Clear ();
		SpawnFish ();
	}
}
