/*
 * Measures frames per second over fixed real-time windows, and can spawn or remove batches of role
 * objects scattered over a rectangle in the container's local space. Awake publishes the component
 * through the static Instance; Start resolves two controllers through StationInjector, starts the
 * first timing window, then unloads unused assets and forces a garbage collection. Update counts
 * frames and refreshes fps whenever a window ends. Spawned objects are appended to rolesPool, and
 * removal takes them from the front, oldest first.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
public class PerformanceHelper : MonoBehaviour
{
	public static PerformanceHelper Instance;

    public GameObject rolePrefab;
    public GameObject roleContainer;

    private int roleNumsAdd = 100;
    private int roleNumsDestroy = 100;

    private float posX_min = 38.5f;
    private float posX_max = 47f;
    private float posZ_min = -8.5f;
    private float posZ_max = 3.5f;
    private List<GameObject> rolesPool = new List<GameObject>();
	public float updateInterval = 0.5F;
	private SfxUIController sfxUIController;
	private TutorialController tutorialController;
	public bool isOnGUI = false;
	private bool showMsg = false;
	private double lastInterval;
	private int frames = 0 ;
	private float fps;

	private void Awake()
    {
        // Each Awake overwrites this, so with several instances the last one to wake is the one
        // exposed.
        Instance = this;
    }

    // Use this for initialization
    private void Start()
    {
		if (sfxUIController == null)
		{
			sfxUIController = StationInjector.the.InjectInstance<SfxUIController>();
		}	
		if (tutorialController == null)
		{
			tutorialController = StationInjector.the.InjectInstance<TutorialController>();
		}

		lastInterval = Time.realtimeSinceStartup;
		frames = 0;


		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}


    void Update()

    { 
		++frames;
		float timeNow = Time.realtimeSinceStartup; 
		if( timeNow > lastInterval + updateInterval ) 
		{ 
			// Example: 31 frames over 0.52 s gives about 59.6 fps; the window then restarts from
			// timeNow.
			fps = (float)(frames / (timeNow - lastInterval));
			frames = 0; 
			lastInterval = timeNow; 
		}

    }
	GUIStyle style = new GUIStyle();
	// gui
	StringBuilder info = new StringBuilder ();
	private void OnGUI()
	{
		if(isOnGUI)
		{
		}
	}


	private void createRoles()
    {
        for (int i = 0; i < roleNumsAdd; i++)
        {
            var role = GameObject.Instantiate(rolePrefab);
            role.transform.parent = roleContainer.transform;

            float posX = Random.Range(posX_min, posX_max);
            float posZ = Random.Range(posZ_min, posZ_max);
            // Height is always 0, with X in 38.5–47 and Z in -8.5–3.5 relative to the container.
            role.transform.localPosition = new Vector3(posX, 0f, posZ);
            role.transform.localScale = Vector3.one;
            role.SetActive(true);
            rolesPool.Add(role);
        }
    }

    private void destoryRoles()
    {
        for (int i = 0; i < roleNumsDestroy; i++)
        {
            // Stops removing once the pool is empty, so asking for 100 with only 40 left removes
            // 40.
            if (rolesPool.Count > 0)
            {
                GameObject.Destroy(rolesPool[0]);
                rolesPool.RemoveAt(0);
            }
         
        }
    }
}
