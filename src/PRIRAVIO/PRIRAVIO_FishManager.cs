/*
 * Builds waypoint data from child transforms once in Awake, then spawns fish prefabs over time
 * along those loops under fishRoot. createFish starts or restarts the spawning coroutine, and
 * stopCreateFish hides the root and halts spawning. Every spawned object is tracked in FishCreated
 * so destroyFish, also run from OnDisable, can remove them all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIRAVIO
{
    public class PRIRAVIO_FishManager : MonoBehaviour
    {
        public Vector3[] FishPoints;
        public Vector3[][] paths;

        public GameObject[] FishPrefabs;
        public int[] FishCount;

        public List<GameObject> FishCreated;

        public Transform fishRoot;

        private Coroutine createFishRoutine;

        void Awake()
        {
            // Each child of "fishPoint" contributes its world position, in child order.
            Transform fishPoint = transform.FindChild("fishPoint");
            FishPoints = new Vector3[fishPoint.childCount];
            for (int i = 0; i < fishPoint.childCount; i++)
            {
                FishPoints[i]= fishPoint.GetChild(i).position;
            }

            Transform pathsTransform = transform.FindChild("paths");
            paths= new Vector3[pathsTransform.childCount][];
            for (int i = 0; i < pathsTransform.childCount; i++)
            {
                Transform path = pathsTransform.GetChild(i);
                // One extra slot closes the loop: a path with 3 waypoints becomes 4 entries, the
                // last repeating the first, so at least one child per path is expected.
                paths[i] = new Vector3[path.childCount+1];
                for (int j = 0; j < pathsTransform.GetChild(i).childCount; j++)
                {
                    paths[i][j] = path.GetChild(j).position;
                }
                paths[i][path.childCount] = path.GetChild(0).position;
            }
        }

        public void createFish()
        {
            fishRoot.gameObject.SetActive(true);
            if (createFishRoutine != null)
            {
                StopCoroutine(createFishRoutine);
            }
            // Stopping any running coroutine first prevents two spawners from running at once when
            // createFish is called again.
            createFishRoutine = StartCoroutine(CreateFishCoroutine());
        }

        IEnumerator CreateFishCoroutine()
        {
            // Works on a copy so removing used paths never shrinks the shared paths array.
            List<Vector3[]> pathList = new List<Vector3[]>(paths);
            if (FishCreated == null)
            {
                FishCreated = new List<GameObject>();
            }
            for (int i = 0; i < FishPrefabs.Length; i++)
            {
                // Every fish of one prefab shares this path, and the path is removed afterwards,
                // so prefabs get distinct paths; this expects at least as many paths as prefabs.
                int pathIndex = UnityEngine.Random.Range(0, pathList.Count);

                // The spawn interval is twice the prefab's speed, e.g. speed 1.5 gives a fish
                // every 3 seconds, waiting before even the first one.
                float speed = FishPrefabs[i].GetComponent<PRIRAVIO_Fish>().speed*2;
                // FishCount is read in parallel with FishPrefabs by index.
                for (int j = 0; j < FishCount[i]; j++)
                {
                    yield return new WaitForSeconds(speed);
                    GameObject tempFish = (GameObject)Instantiate(FishPrefabs[i]);
                    FishCreated.Add(tempFish);
                    tempFish.transform.SetParent(fishRoot);
                    PRIRAVIO_Fish fish = tempFish.GetComponent<PRIRAVIO_Fish>();
                    fish.path = pathList[pathIndex];
                    // Each fish starts at the first waypoint of its assigned path.
                    tempFish.transform.position= tempFish.GetComponent<PRIRAVIO_Fish>().path[0];
                }
                pathList.RemoveAt(pathIndex);
            }
        }

        public void destroyFish()
        {
            for (int i = FishCreated.Count - 1; i >= 0; i--)
            {
                Destroy(FishCreated[i]);
            }
            // Clearing after the loop leaves the list ready for the next createFish run.
            FishCreated.Clear();
        }

        public void stopCreateFish()
        {
            fishRoot.gameObject.SetActive(false);
            if (createFishRoutine != null)
            {
                StopCoroutine(createFishRoutine);
                createFishRoutine = null;
            }
        }

        public void OnDisable()
        {
            // Removing fish whenever this component is disabled means none survive a reload or
            // scene change.
            destroyFish();
        }

    }
}
