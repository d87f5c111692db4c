/*
 * On start, casts 500 random rays of length 20 from this object and places an enlarged, randomly
 * rotated tile copy where a ray hits an object named Wall.
 */
using UnityEngine;

public class WallPulverisator : MonoBehaviour {

    public GameObject tile;
    private float iterationCount = 500;

	// Use this for initialization
	void Start () {
        RaycastHit[] hits;
        for (int i = 0; i < iterationCount; i++)
        {
            Vector3 randomDirection = Random.onUnitSphere;
            hits = Physics.RaycastAll(transform.position, randomDirection, 20);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.gameObject.name == "Wall")
                {
                    print("GOGOOOOL");
                    GameObject newTile = Instantiate(tile, hit.point, Quaternion.identity) as GameObject;
                    // Whole number from 7 to 14, since the integer Random.Range excludes its upper
                    // bound.
                    float scaleFactor = Random.Range(7, 15);
                    newTile.transform.localScale *= scaleFactor;
                    newTile.name = "Lol";
                    newTile.transform.rotation = Random.rotation;
                    // Stops after one tile per ray, even if the ray passes through several walls.
                    break;
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
