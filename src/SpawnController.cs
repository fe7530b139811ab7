/*
 * Drives enemy spawning as a timed chain of phases, each a method called by name through Invoke or
 * InvokeRepeating. Start fills three prefab lists in a fixed order, then waits for the how-to-play
 * screen to end before starting the chain and the countdown of spawnTimer in Update. Each phase
 * spawns from its own index range while spawnTimer is at or below a threshold, and hands over to
 * the next phase once the timer drops another unit, with a single tank spawn between themes. The
 * last tank resets spawnTimer to 10 and restarts the chain, raising the player's move speed.
 * StopSpawn holds back the allowSpawn-gated spawns and phase changes for three seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnController : MonoBehaviour
{   
    private PlayerController PC;
    public float spawnTimer;
    /// <summary>
    /// Units of spawnTimer lost per second; at 0.05 each one-unit phase lasts 20 seconds, e.g. from
    /// 9 down to 8.
    /// </summary>
    public float decreasingTime = 0.05f;
	private InGameHowToPlay HTP;
    /// <summary>
    /// Stays false until the how-to-play screen ends, so spawnTimer does not run down before
    /// spawning starts.
    /// </summary>
    private bool timerCountdown;
    /// <summary>
    /// In this class only SpawnTank5 sets it true, so the move-speed boosts at the four mid-chain
    /// hand-overs apply only from the second loop onward.
    /// </summary>
    public bool startPickUpSpeed;

    // Holds all the spawnable objects
    List<GameObject> spawnNormal = new List<GameObject>();
    List<GameObject> spawnHorde  = new List<GameObject>();
    List<GameObject> spawnTank   = new List<GameObject>();

    // List of all the spawnable items
    public GameObject Normal0, Normal1, Normal2, Normal3, Normal4, Tank0, Normal5, Normal6, Normal7, Normal8, Normal9, Normal10, Tank1,
                      Normal11, Normal12, Normal13, Normal14, Normal15, Normal16, Horde0, Horde1, Tank2, Normal17, Normal18, Normal19,
                      Normal20, Normal21, Horde2, Horde3, Horde4, Horde5, Horde6, Horde7, Horde8, Tank3, Tank4, Normal22, Normal23, Normal24, Tank5;

    public bool allowSpawn = true;
    /// <summary>
    /// Count of StopSpawn calls whose three-second wait has not finished yet; spawning resumes only
    /// when it returns to zero.
    /// </summary>
    private int pausesPending;

    private void Start()
    {
        startPickUpSpeed = false;
		HTP = FindObjectOfType<InGameHowToPlay>();	
        PC = FindObjectOfType<PlayerController>(); 
        //Attendee money
        spawnNormal.Add(Normal0);spawnNormal.Add(Normal1);spawnNormal.Add(Normal2);spawnNormal.Add(Normal3);spawnNormal.Add(Normal4);
        // The Add order in this method fixes the indices the phases use: spawnNormal ends with 25
        // entries (0-4, 5-9, 10-15, 16-20, 21-24 per theme), spawnHorde with 9 (0-1, 2-8) and
        // spawnTank with 6, so reordering these lines changes which prefab each phase draws.
        spawnTank.Add(Tank0); //0 index
        //Marvel money
        spawnNormal.Add(Normal5);spawnNormal.Add(Normal6);spawnNormal.Add(Normal7);spawnNormal.Add(Normal8);spawnNormal.Add(Normal9);
        spawnTank.Add(Tank1); //1 index
        //Anime money
        spawnNormal.Add(Normal10);spawnNormal.Add(Normal11);spawnNormal.Add(Normal12);spawnNormal.Add(Normal13);spawnNormal.Add(Normal14);spawnNormal.Add(Normal15);
        spawnHorde.Add(Horde0);spawnHorde.Add(Horde1);
        spawnTank.Add(Tank2); //2 index
        //Video game money
        spawnNormal.Add(Normal16);spawnNormal.Add(Normal17);spawnNormal.Add(Normal18);spawnNormal.Add(Normal19);spawnNormal.Add(Normal20);
        spawnHorde.Add(Horde2);spawnHorde.Add(Horde3);spawnHorde.Add(Horde4);spawnHorde.Add(Horde5);spawnHorde.Add(Horde6);spawnHorde.Add(Horde7);spawnHorde.Add(Horde8);
        spawnTank.Add(Tank3); //3 and 4 index
        spawnTank.Add(Tank4);
        //attendee money
        spawnNormal.Add(Normal21);spawnNormal.Add(Normal22);spawnNormal.Add(Normal23);spawnNormal.Add(Normal24);
        spawnTank.Add(Tank5); //5 index

        // Started last so the lists are filled before any spawn method can read them.
        StartCoroutine(WaitForHowTo());
    }

    IEnumerator WaitForHowTo()
    {
       // HTP must exist in the scene; the lambda is polled each frame until howToEnded is true.
       yield return new WaitUntil(() => HTP.howToEnded == true);
        // Spawn methods are invoked by string name, so renaming any of them breaks the chain
        // without a compile error. The first SpawnDC call comes after 1 s, then every 5 s.
        InvokeRepeating("SpawnDC", 1f, 5f);
        timerCountdown = true;
    }

    void Update()
    {
        if(timerCountdown == true)
        {
        // Scaled by frame time so the countdown is per second; at 60 fps and 0.05 it drops about
        // 0.00083 per frame.
        spawnTimer -= decreasingTime* Time.deltaTime;

        }
    }

    public void StopSpawn()
    {
        // Tank spawns do not check allowSpawn, so a tank already scheduled with Invoke still
        // appears during a pause.
        allowSpawn = false;
        pausesPending++;
        StartCoroutine(ResumeSpawn());
    }

    // Only the last pause's resume re-enables spawning, so a later call gets its full 3 seconds.
    IEnumerator ResumeSpawn()
    {
        yield return new WaitForSeconds(3);
        pausesPending--;
        // Each call gets its own wait: with StopSpawn at 0 s and 2 s, the first resume only brings
        // pausesPending down to 1, and spawning returns at 5 s.
        if (pausesPending == 0)
        {
        allowSpawn = true;
        }
    }
    void SpawnDC()
    {
        if (spawnTimer <= 10 && allowSpawn == true)
        {
            // Random.Range with int bounds excludes the upper one, so this picks indices 0 to 4,
            // the first theme's normals.
            int rando = Random.Range(0, 5);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            // GameObject.Find searches the scene by name on every spawn; without an object named
            // Enemy Spawner the transform access throws.
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        // A phase is left only on one of its own ticks, so the hand-over lags the threshold by up
        // to one interval and waits entirely while allowSpawn is false.
        if (spawnTimer <= 9 && allowSpawn == true)
        {
            // Cancelling is needed because at 9 the previous threshold of 10 still holds, so
            // without it both phases would keep spawning.
            CancelInvoke("SpawnDC");
            InvokeRepeating("SpawnDC2", 3f, 3f);
        }
    }

    void SpawnDC2()
    {
        if (spawnTimer <= 9 && allowSpawn == true)
        {
            int rando = Random.Range(0, 5);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if(spawnTimer <= 8  && allowSpawn == true)
        {
            CancelInvoke("SpawnDC2");
            // Tank steps use a one-shot Invoke; the tank method itself starts the next theme's
            // repeating phase 5 s later.
            Invoke("SpawnTank0", 3f);
            if(startPickUpSpeed == true)
            {
            PC.moveSpeed += 0.1f;
            }
        }
    }

    void SpawnTank0()
    {
            // Range(0, 1) always returns 0, so this step always spawns Tank0.
            int rando = Random.Range(0, 1);
            GameObject g = Instantiate(spawnTank[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
            InvokeRepeating("SpawnMarvel", 5f, 3.5f);
    }

    void SpawnMarvel()
    {
        if (spawnTimer <= 8 && allowSpawn == true)
        {
            // Indices 5 to 9, the second theme's normals.
            int rando = Random.Range(5, 10);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 7 && allowSpawn == true)
        {
            CancelInvoke("SpawnMarvel");
            InvokeRepeating("SpawnMarvel2", 3f, 3f);
        }
    }

    void SpawnMarvel2()
    {
        if (spawnTimer <= 7 && allowSpawn == true)
        {
            int rando = Random.Range(5, 10);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 6 && allowSpawn == true)
        {
            CancelInvoke("SpawnMarvel2");
            Invoke("SpawnTank1", 3f);
            if(startPickUpSpeed == true)
            {
            PC.moveSpeed += 0.1f;
            }
        }
    }

    void SpawnTank1()
    {
            // Always index 1, Tank1.
            int rando = Random.Range (1, 2);
            GameObject g = Instantiate(spawnTank[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
            InvokeRepeating("SpawnAnime", 5f, 3f);
    }

    void SpawnAnime()
    {
        if (spawnTimer <= 6 && allowSpawn == true)
        {
            // Indices 10 to 15.
            int rando = Random.Range(10, 16);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 5 && allowSpawn == true)
        {
            CancelInvoke("SpawnAnime");
            // Horde phases repeat faster, every 1.5 s.
            InvokeRepeating("SpawnAnimeHorde", 2.5f, 1.5f);
        }
    }

    void SpawnAnimeHorde()
    {
        if (spawnTimer <= 5 && allowSpawn == true)
        {
            // Horde indices 0 and 1.
            int rando = Random.Range(0, 2);
            GameObject g = Instantiate(spawnHorde[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 4 && allowSpawn == true)
        {
            CancelInvoke("SpawnAnimeHorde");
            Invoke("SpawnTank2", 3f);
            if(startPickUpSpeed == true)
            {
            PC.moveSpeed += 0.1f;
            }
        }
    }

    void SpawnTank2()
    {
            int rando = Random.Range (2, 3);
            GameObject g = Instantiate(spawnTank[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
            InvokeRepeating("SpawnVideoGame", 5f, 3f);
    }

    void SpawnVideoGame()
    {
        if (spawnTimer <= 4 && allowSpawn == true)
        {
            // Indices 16 to 20.
            int rando = Random.Range(16, 21);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 3 && allowSpawn == true)
        {
            CancelInvoke("SpawnVideoGame");
            InvokeRepeating("SpawnVideoGameHorde", 3.5f, 1.5f);
        }
    }
    void SpawnVideoGameHorde()
    {
        if (spawnTimer <= 3 && allowSpawn == true)
        {
            // Horde indices 2 to 8.
            int rando = Random.Range(2, 9);
            GameObject g = Instantiate(spawnHorde[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 2 && allowSpawn == true)
        {
            CancelInvoke("SpawnVideoGameHorde");
            Invoke("SpawnTank34", 3f);
            if(startPickUpSpeed == true)
            {
            PC.moveSpeed += 0.1f;
            }
        }
    }

    void SpawnTank34()
    {
            // Picks Tank3 or Tank4.
            int rando = Random.Range(3, 5);
            GameObject g = Instantiate(spawnTank[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
            InvokeRepeating("SpawnAttendee", 5f, 3f);
    }
    void SpawnAttendee()
    {
        if (spawnTimer <= 2 && allowSpawn == true)
        {
            // Indices 21 to 24.
            int rando = Random.Range(21, 25);
            GameObject g = Instantiate(spawnNormal[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
        }
        if (spawnTimer <= 1 && allowSpawn == true)
        {
            CancelInvoke("SpawnAttendee");
            // This hand-over has no speed boost; SpawnTank5 adds one unconditionally instead.
            Invoke("SpawnTank5", 3f);
        }
    }
    void SpawnTank5()
    {
            int rando = Random.Range(5, 6);
            GameObject g = Instantiate(spawnTank[rando], transform.position, Quaternion.identity);
            g.transform.parent = GameObject.Find("Enemy Spawner").transform;
            CancelInvoke("SpawnTank5");
            // The restarted SpawnDC repeats every 3 s rather than the first loop's 5 s.
            InvokeRepeating("SpawnDC", 3f, 3f);
            // Resetting to 10 puts the timer back at the first phase's threshold, so the chain
            // replays from the first theme.
            spawnTimer = 10;
            startPickUpSpeed = true;
            // With startPickUpSpeed left true, each later loop adds 0.5 in all: four conditional
            // boosts of 0.1 plus this one.
            PC.moveSpeed += 0.1f;
    }


}
