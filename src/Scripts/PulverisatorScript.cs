/*
 * On start, casts random rays from this object and, where one hits a matching object, spawns a
 * randomly scaled and rotated tile copy there.
 */
using UnityEngine;

public class PulverisatorScript : MonoBehaviour {

    public GameObject tile;
    /// <summary>
    /// Ray count; each ray spawns at most one tile.
    /// </summary>
    private float iterationCount = 10;

	// Use this for initialization
	void Start () {
        RaycastHit[] hits;
        for (int i = 0; i < iterationCount; i++)
        {
            Vector3 randomDirection = Random.onUnitSphere;
            hits = Physics.RaycastAll(transform.position, randomDirection, 20);
            foreach (RaycastHit hit in hits)
            {
                if (hit.collider.gameObject.name == "Tile(Clone)" || hit.collider.gameObject.name == "HellZoney")
                {
                    GameObject newTile = Instantiate(tile, hit.point, Quaternion.identity) as GameObject;
                    // Integer Random.Range excludes its upper bound, so this is a whole number
                    // from 3 to 7.
                    float scaleFactor = Random.Range(3, 8);
                    newTile.transform.localScale *= scaleFactor;
                    newTile.transform.localScale = Vector3.Scale(newTile.transform.localScale, new Vector3(Random.Range(.5f, 2), Random.Range(.5f, 2), Random.Range(.5f, 2)));
                    newTile.name = "Lol";
                    newTile.transform.rotation = Random.rotation;
                    // Sinks the tile toward the struck object's pivot by 0.8 times the factor,
                    // e.g. 4 units for a factor of 5.
                    newTile.transform.position += ((hit.collider.gameObject.transform.position - hit.point).normalized)*scaleFactor*0.8f;
                    break;
                }
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
