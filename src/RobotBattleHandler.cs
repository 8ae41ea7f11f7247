/*
 * Runs a robot battle intro and spawns enemy waves. Start launches a coroutine that hides the live
 * environment and traffic under cutscene sound. After group2ActiveTime seconds it activates
 * group2Objects. After cutSceneLength more seconds it spawns the first wave, hides the cutscene,
 * raises ShowLevelObjective and restores the environment. Each ManageEnemies call picks spawn
 * points, reports the wave size through SetEnemiesToKill, then instantiates enemyPrefab at each
 * chosen point.
 */
using System.Collections;
using UnityEngine;

public class RobotBattleHandler : MonoBehaviour
{

    public GameObject enemyPrefab;
    public GameObject[] spawnPositions;

    [Header("Minimum and Maximum Enemies To Spawn")]
    public int minimumEnemiesToSpawn;
    public int maximumEnemiesToSpawn;

    public int[] lastSpawnPosition;

    
    public int numberOfEnemiesToSpawn;
    int lastEnemiesCount = 1;

    public int[] newPositions;
    private bool positionMatched;

    public GameObject cutScene;

    public float group2ActiveTime;
    public float cutSceneLength;

    public GameObject[] group2Objects;

    public GameObject liveEnvironment;
    public GameObject traffic;

    public delegate void EnemiesCount(int count);
    public static event EnemiesCount SetEnemiesToKill;

    public delegate void ShowObjective();
    public static event ShowObjective ShowLevelObjective;
    void Start()
    {
        StartCoroutine(HandlerCutScene());
    }

    /// <summary>
    /// Picks this wave's count and spawn indices into newPositions, then copies them to
    /// lastSpawnPosition so the next wave avoids them.
    /// </summary>
    void SelectSpawnPositions()
    {
        positionMatched = true;

        // Integer Random.Range excludes its maximum, so min 2 and max 5 gives 2, 3 or 4 enemies;
        // newPositions and lastSpawnPosition need at least that many slots.
        numberOfEnemiesToSpawn = Random.Range(minimumEnemiesToSpawn, maximumEnemiesToSpawn);

        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {
            positionMatched = true;

            newPositions[i] = Random.Range(0, spawnPositions.Length);

            // Each candidate is compared only with the previous wave's points and rerolled on a
            // match; the first wave checks lastSpawnPosition[0] alone because lastEnemiesCount
            // starts at 1.
            while (positionMatched)
            {
                for (int j = 0; j < lastEnemiesCount; j++)
                {

                    if (newPositions[i] == lastSpawnPosition[j])
                    {
                        positionMatched = true;
                        newPositions[i] = Random.Range(0, spawnPositions.Length);
                        break;
                    }
                    else 
                        positionMatched = false;
                }

            }
        }

        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {
            lastSpawnPosition[i] = newPositions[i];
        }

        lastEnemiesCount = numberOfEnemiesToSpawn;

        if (SetEnemiesToKill != null)
        {
            SetEnemiesToKill(numberOfEnemiesToSpawn);
        }
    }
    void SpawnEnemy()
    {
        for (int i = 0; i < numberOfEnemiesToSpawn; i++)
        {

            Instantiate(enemyPrefab, spawnPositions[newPositions[i]].transform.position, spawnPositions[newPositions[i]].transform.rotation);
        }

    }

    public void ManageEnemies()
    {
        SelectSpawnPositions();
        SpawnEnemy();
    }

    IEnumerator HandlerCutScene()
    {
        SoundManager.instance.SetCutScene3(true);
        liveEnvironment.SetActive(false);
        traffic.SetActive(false);

        yield return new WaitForSeconds(group2ActiveTime);

        for (int i = 0; i <group2Objects.Length; i++)
        {
            group2Objects[i].SetActive(true);
        }

        yield return new WaitForSeconds(cutSceneLength);
        ManageEnemies();
        cutScene.SetActive(false);
        if (ShowLevelObjective != null)
        {
            ShowLevelObjective();
        }

        liveEnvironment.SetActive(true);
        traffic.SetActive(true);
        SoundManager.instance.SetCutScene3(false);
    }
}
