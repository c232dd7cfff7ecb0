/*
 * Runs two parallel scrolling tracks, one of junk containers under this object and one of healthy
 * containers under healthyTrack. FixedUpdate spawns a new pair when the previous junk container
 * has dropped low enough, moves every child of both tracks down and destroys those far below.
 * nextSpawn holds the junk prefab for the next container and is replaced by a random one after
 * each spawn. createHealthy is called from outside to add a random healthy item to the inventory.
 */
using UnityEngine;
using UnityEngine.UI;

public class junkTrack : MonoBehaviour
{
    public GameObject healthyTrack;
    public GameObject junkContainer;
    public GameObject healthyContainer;
    public GameObject inventoryContainer;
    public GameObject nextSpawn;
    public GameObject previousSpawn;
    public GameObject activeHealthyContainer;
    public GameObject[] junkList;
    public GameObject[] healthyList;
    public float padding;
    public float speed;

    private void moveItem(Transform item)
    {
        item.transform.position -= new Vector3(0, Time.deltaTime * speed, 0);
    }

    private void createJunk()
    {
        // A new pair spawns only after the last junk container falls below local y 200, keeping a
        // fixed spacing between containers.
        if (previousSpawn.transform.localPosition.y < 200)
        {
            Debug.Log("spawn");
            Vector3 pos = previousSpawn.transform.position;
            previousSpawn = Instantiate(junkContainer, transform);
            GameObject healthySpawn = Instantiate(healthyContainer, healthyTrack.transform);
            // The new container starts at the previous one's world position and is then moved up
            // by padding in local space.
            previousSpawn.transform.position = pos;
            previousSpawn.transform.localPosition += new Vector3(0, padding, 0);
            // Places the healthy container at the same local height so the pair stays aligned
            // across the two tracks.
            healthySpawn.transform.localPosition = previousSpawn.transform.localPosition;
            Instantiate(nextSpawn, previousSpawn.transform);
            // Picks the prefab for the following spawn, so the one set before Start is used first.
            nextSpawn = junkList[UnityEngine.Random.Range(0, junkList.Length)];
        }
    }

    public void createHealthy()
    {
        Instantiate(healthyList[UnityEngine.Random.Range(0, healthyList.Length)], inventoryContainer.transform);
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    void FixedUpdate()
    {
        createJunk();
        foreach (Transform item in transform)
        {
            moveItem(item);
            // Items below local y -2000 are destroyed; Destroy is deferred to the end of the
            // frame, so the loop is not disturbed.
            if (item.localPosition.y < -2000)
            {
                Destroy(item.gameObject);
            }
        }

        foreach (Transform item in healthyTrack.transform)
        {
            moveItem(item);
            if (item.localPosition.y < -2000)
            {
                Destroy(item.gameObject);
            }
        }
    }
}
