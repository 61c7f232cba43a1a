/*
 * Scatters collectible and hazard prefabs over a vertical strip when the scene starts, and sets up
 * the tutorial gate. Start first decides from PlayerPrefs whether to pause for the tutorial, then
 * creates one empty parent per kind, loads the prefabs from Resources and calls the Set methods in
 * a fixed order. Each Set method splits the strip into bands between consecutive positions
 * entries. In each band it draws random points until one lies at least distance from every point
 * already in objectList. Because objectList is shared, each kind placed later must avoid all
 * earlier ones, and Start finally deletes the first MapCount map instances.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapGenerator : MonoBehaviour
{
    /// <summary>
    /// Per-band counts indexed by band number: entry i is how many golds or diamonds go between
    /// positions[i] and positions[i+1]. Each array needs at least positions.Length - 1 entries, or
    /// the Set loop reads past its end.
    /// </summary>
    public int[] goldCounts,diamondCounts;
        
    /// <summary>
    /// Empty scene objects created in CreateParentObjects. Every instance of a kind is parented
    /// under its own one, which is what lets Start find and remove maps by child index.
    /// </summary>
    private GameObject allGolds, allDiamonds, allCoals, allHearts, allMeteors, allRoots, allRubies, allSnakes, allMaps;
    /// <summary>
    /// Prefab templates loaded from Resources/Prefabs in Start; Resources.Load returns null for a
    /// missing asset, and Instantiate then fails for that kind.
    /// </summary>
    Transform gold, diamond, coal, heart, meteor, root, ruby, snake, map;
    /// <summary>
    /// Switched when the tutorial is over: otherCamera and currentGround are turned on and
    /// fakeBackGround off, both in TutorialDone and in Start when Tutorial is already set.
    /// </summary>
    public GameObject fakeBackGround, currentGround, otherCamera;
    
    [Header("Values")]
    public List<Vector2> objectList;
    /// <summary>
    /// Band edges along y. Consecutive entries bound one band, so {0, 10, 20, 30} gives three
    /// bands: 0 to 10, 10 to 20 and 20 to 30. With fewer than two entries there are no bands and
    /// nothing is placed.
    /// </summary>
    public float[] positions;
    /// <summary>
    /// x is drawn between xLeft and xRight for every object, whatever its band; distance is the
    /// minimum spacing a new point must keep from every point in objectList.
    /// </summary>
    public float xLeft, xRight, distance;
    
    /// <summary>
    /// Must run before any Set method, since each one parents its instances under these objects.
    /// </summary>
    void CreateParentObjects()
    {
        allGolds = new GameObject();
        allGolds.name = "All Golds";
        allDiamonds = new GameObject();
        allDiamonds.name = "All Diamonds";
        allCoals = new GameObject();
        allCoals.name = "All Coals";
        allHearts = new GameObject();
        allHearts.name = "All Hearts";
        allMeteors = new GameObject();
        allMeteors.name = "All Meteors";
        allRoots = new GameObject();
        allRoots.name = "All Roots";
        allRubies = new GameObject();
        allRubies.name = "All Rubies";
        allSnakes = new GameObject();
        allSnakes.name = "All Snakes";
        allMaps = new GameObject();
        allMaps.name = "All Maps";
    }
    
    /// <summary>
    /// Marks the tutorial finished in PlayerPrefs, resumes time after the pause Start applies,
    /// re-enables the CNControlCamera camera and hands off to TutorialManager.SetTutorialEvents. It
    /// leaves the ground and cameras as they are; TutorialDone switches those.
    /// </summary>
    public void ExitTutorial()
    {
        PlayerPrefs.SetInt("Tutorial", 1);
        Time.timeScale = 1;
        GameObject.Find("CNControlCamera").GetComponent<Camera>().enabled = true;
        GameObject.Find("TutorialCanvas").GetComponent<TutorialManager>().SetTutorialEvents();
    }
    
    /// <summary>
    /// Swaps in the real ground and camera, hides the fake background, then asks TutorialManager to
    /// open the CN controls.
    /// </summary>
    public void TutorialDone()
    {
        otherCamera.gameObject.SetActive(true);
        currentGround.gameObject.SetActive(true);
        fakeBackGround.gameObject.SetActive(false);
        GameObject.Find("TutorialCanvas").GetComponent<TutorialManager>().OpenCNControls();
    }
    
    /// <summary>
    /// The tutorial check runs before generation. Setting timeScale to 0 does not stop this method,
    /// so the map is still generated while the tutorial panel is shown.
    /// </summary>
    void Start()
    {
        // GetInt returns 0 for a missing key, so a first run lands in this branch.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            // Info is set to 1 by MenuController.SetTutorialEvents; when it is set, the tutorial
            // panel is skipped and ExitTutorial runs at once.
            if (PlayerPrefs.GetInt("Info") == 1)
            {
                ExitTutorial();
            }
            else
            {
                // Shows the first child of TutorialCanvas, turns off the CNControlCamera camera
                // and freezes game time until ExitTutorial sets timeScale back to 1.
                GameObject.Find("TutorialCanvas").transform.GetChild(0).gameObject.SetActive(true);
                GameObject.Find("CNControlCamera").GetComponent<Camera>().enabled = false;
                Time.timeScale = 0;
            }
        }
        else
        {
            // Tutorial already done: the same scene switch as TutorialDone, without opening the CN
            // controls, and time runs normally.
            GameObject.Find("TutorialCanvas").transform.GetChild(0).gameObject.SetActive(false);
            otherCamera.gameObject.SetActive(true);
            currentGround.gameObject.SetActive(true);
            fakeBackGround.gameObject.SetActive(false);
            Time.timeScale = 1;
        }
        CreateParentObjects();
        // Each path must name a prefab with a Transform under a Resources folder.
        gold = Resources.Load<Transform>("Prefabs/Gold");
        diamond = Resources.Load<Transform>("Prefabs/Diamond");
        coal = Resources.Load<Transform>("Prefabs/Coal");
        heart = Resources.Load<Transform>("Prefabs/Heart");
        meteor = Resources.Load<Transform>("Prefabs/Meteor");
        root = Resources.Load<Transform>("Prefabs/Root");
        ruby = Resources.Load<Transform>("Prefabs/Ruby");
        snake = Resources.Load<Transform>("Prefabs/Snake");
        
        map = Resources.Load<Transform>("Prefabs/Map");
        
        // Starts empty, so spacing checks only see objects placed in this run.
        objectList = new List<Vector2>();
        // Order matters: golds get first pick of the free space, and each later kind must keep
        // distance from all earlier ones. With three bands, the six kinds placed 5 per band add 90
        // objects in total, and SetMaps(1) adds 3.
        SetGolds(20);
        SetDiamonds(15);
        SetCoals(5);
        SetHearts(5);
        SetMeteors(5);
        SetRoots(5);
        SetRubies(5);
        SetSnakes(5);
        SetMaps(1);
        
        // MapCount, 0 if unset, is how many maps to remove, counting from the first child. With
        // three bands and MapCount 2, the maps in bands 0 and 1 are destroyed and only the band 2
        // map stays; a MapCount of 3 or more removes all of them.
        int mapCount = PlayerPrefs.GetInt("MapCount");
         // Destroy is deferred to the end of the frame, so childCount and the child indices stay
         // fixed while this loop runs.
         for(int i=0;i<allMaps.transform.childCount;i++)
         {
             if(i < mapCount)
             {
                 Destroy(allMaps.transform.GetChild(i).gameObject);
             }
         }
    }
    
    /// <summary>
    /// Places goldCounts[i] golds in each band i; countPerBand is not used.
    /// </summary>
    void SetGolds(int countPerBand)
    {
        // i runs over positions.Length - 1 bands, pairing positions[i] with positions[i+1] as the
        // y range.
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<goldCounts[i];j++)
            {
                // Random.Range on floats can return either end, so a point can sit exactly on the
                // edge shared by two bands.
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                // The loop ends only when a candidate is accepted; each pass either accepts the
                // current candidate or draws one new one.
                while(!found)
                {
                    Debug.Log("Valid");
                    // With nothing placed yet, the first candidate is accepted without a spacing
                    // check.
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(gold);
                        t.SetParent(allGolds.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        // Scans the stored points in order. Any point closer than distance rejects
                        // the candidate, and the candidate is accepted only when the scan reaches
                        // the last entry without a rejection.
                        for(int k=0;k<objectList.Count;k++)
                        {
                            // Example: with distance 1.5, candidate (2, 5) and stored point (2.5,
                            // 5.8) are about 0.94 apart, so the candidate is rejected and redrawn.
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                // Leaves the scan so the while loop rechecks the new candidate
                                // from the first stored point.
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                // Accepted: the instance is parented under All Golds, given its
                                // world position, and the point is recorded for later checks.
                                found = true;
                                Transform t = Instantiate(gold);
                                t.SetParent(allGolds.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same placement as SetGolds, but band i receives diamondCounts[i] diamonds, parented under
    /// All Diamonds.
    /// </summary>
    void SetDiamonds(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            // diamondCounts needs an entry for every band index.
            for(int j=0;j<diamondCounts[i];j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(diamond);
                        t.SetParent(allDiamonds.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            // Every gold is already in objectList by now, so diamonds are spaced
                            // from golds as well as from each other.
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(diamond);
                                t.SetParent(allDiamonds.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places countPerBand coals in every band, so the total is countPerBand * (positions.Length - 1);
    /// with 3 bands, SetCoals(5) places 15.
    /// </summary>
    void SetCoals(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<countPerBand;j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(coal);
                        t.SetParent(allCoals.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            // By this call objectList holds all golds and diamonds, so coals can
                            // only take the space left around them.
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(coal);
                                t.SetParent(allCoals.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same rule as SetCoals: countPerBand hearts per band.
    /// </summary>
    void SetHearts(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<countPerBand;j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(heart);
                        t.SetParent(allHearts.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            // The list grows with each placement, so checks get longer: while the
                            // nth object is placed, each candidate is compared with n - 1 stored
                            // points.
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(heart);
                                t.SetParent(allHearts.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same rule as SetCoals: countPerBand meteors per band.
    /// </summary>
    void SetMeteors(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<countPerBand;j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(meteor);
                        t.SetParent(allMeteors.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                // A rejected candidate is redrawn in the same band i, so a
                                // rejection never moves an object into a neighbouring band.
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(meteor);
                                t.SetParent(allMeteors.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same rule as SetCoals: countPerBand roots per band.
    /// </summary>
    void SetRoots(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<countPerBand;j++)
            {
                // Only y is limited per band; x always spans the full xLeft to xRight range.
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(root);
                        t.SetParent(allRoots.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(root);
                                t.SetParent(allRoots.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same rule as SetCoals: countPerBand rubies per band.
    /// </summary>
    void SetRubies(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<countPerBand;j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(ruby);
                        t.SetParent(allRubies.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(ruby);
                                t.SetParent(allRubies.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Same rule as SetCoals: countPerBand snakes per band.
    /// </summary>
    void SetSnakes(int countPerBand)
    {

        // Snakes come after every other kind except maps, so they must fit around all golds,
        // diamonds, coals, hearts, meteors, roots and rubies.
        for (int i = 0; i < positions.Length-1; i++)
        {
            for(int j=0;j<countPerBand;j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(snake);
                        t.SetParent(allSnakes.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(snake);
                                t.SetParent(allSnakes.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Places countPerBand maps per band, so child order under All Maps follows band order, which
    /// the mapCount removal in Start depends on.
    /// </summary>
    void SetMaps(int countPerBand)
    {
        for (int i = 0; i < positions.Length-1; i++)
        {
            // With countPerBand 1, one map lands in each band, so All Maps ends with
            // positions.Length - 1 children.
            for(int j=0;j<countPerBand;j++)
            {
                float x = Random.Range(xLeft,xRight);
                float y = Random.Range(positions[i],positions[i+1]);
                Vector2 v = new Vector2(x,y);
                bool found = false;
                while(!found)
                {
                    Debug.Log("Valid");
                    if(objectList.Count == 0)
                    {
                        found = true;
                        Transform t = Instantiate(map);
                        t.SetParent(allMaps.transform);
                        t.position = v;
                        objectList.Add(v);
                    }
                    else
                    {
                        for(int k=0;k<objectList.Count;k++)
                        {
                            // Maps are placed last, so each candidate is checked against every
                            // object of every other kind.
                            if(Vector2.Distance(v,objectList[k]) < distance)
                            {
                                x = Random.Range(xLeft,xRight);
                                y = Random.Range(positions[i],positions[i+1]);
                                v = new Vector2(x,y);
                                break;
                            }
                            else if(k == (objectList.Count-1) )
                            {
                                found = true;
                                Transform t = Instantiate(map);
                                t.SetParent(allMaps.transform);
                                t.position = v;
                                objectList.Add(v);
                            }
                        }
                    }
                }
            }
        }
    }
}
