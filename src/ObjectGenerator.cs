/*
 * Spawns one copy of a prefab as a child of this object. The copy is made at start, or once the
 * player, on the same spline, comes within a set distance ahead of it. Generate applies either the
 * prefab's local transform or the override values, turns the copy 180 degrees for a reversed
 * player, and fills in monster or blocker stats from the scene controller. While the instance
 * field holds a copy, no new one is made, and the copy can be destroyed once the player has
 * passed.
 */
using UnityEngine;

public class ObjectGenerator : MonoBehaviour
{
	public GameObject prefab;
	public bool overwritePosition;
	public Vector3 localPosition;
	public bool overwriteScale;
	public Vector3 localScale;
	public bool overwriteRotate;
	public Vector3 localRotate;

	[Header("FOR MONSTER OBJECT")]
	public bool playSpawnSound;

	[Header("GENERATE WHEN PLAYER APPROACHING :")] 
	public bool enableApeear;
	public float distanceAppear;

	[Header("DESTROY WHEN PLAYER PAST :")] 
	public bool enableDisapeear;
	public float distanceDisppear;
	
	GameObject instance;
	PositioningOnSpline positioningOnSpline;
	Player player;
	GameSceneController gameSceneController;
	
	// for gizmo
	public enum GIZMO_TYPE{
		WireCube,
		WireSphere,
		Cube,
		Sphere,
	}
	
	public GIZMO_TYPE gizmoType;
	public bool matchSplineDirection = true;
	
	[Header("GIZMO")]
    public bool gizmoEnable = true;
    public Vector3 gizmoCenter = new Vector3(0f,0.5f,0f);
    public Vector3 gizmoSize = new Vector3(1f, 1f,1f);
    public Color gizmoColor = Color.green;

	private void Awake ()
	{
		// The spline position may sit on this object or on an ancestor; with neither, the approach
		// check never runs.
		positioningOnSpline = GetComponent<PositioningOnSpline>();
		if (positioningOnSpline == null)
		{
			positioningOnSpline = GetComponentInParent<PositioningOnSpline>();
		}
	}

	// Use this for initialization
	void Start () 
	{
		gameSceneController = GameObject.FindObjectOfType<GameSceneController>();
		
		// With approach-spawning off, the copy is made only here and gets no 180-degree turn.
		if (enableApeear == false)
		{
			Generate(false);
		}
	}

	// Update is called once per frame
	void Update () {
		// The player is looked up every frame until it is found, so a player created later is
		// still picked up.
		if (player == null)
		{
			player = GameObject.FindObjectOfType<Player>();
		}
		
		if (instance == null && enableApeear && positioningOnSpline != null && player != null)
		{
			var spline1 = player.spline;
			var spline2 = positioningOnSpline.spline;
			
			if (spline1 == spline2)
			{
				float playerPos = player.GetClampedPos(0.0f);
				float generatorPos = positioningOnSpline.position;
			
				float diff;
				
				// Positions are fractions along the spline, and adding 1 wraps a loop so diff is
				// the gap still ahead. Example: generator at 0.1 and player at 0.9 moving forward
				// gives 1.1 - 0.9 = 0.2, which is 100 units on a spline of length 500.
				if (player.splineReverse)
				{
					if (playerPos < generatorPos)
					{
						playerPos += 1;
					}
					
					diff = playerPos - generatorPos;
				}
				else
				{
					if (generatorPos < playerPos)
					{
						generatorPos += 1;
					}
					
					diff = generatorPos - playerPos;
				}
			
				diff *= spline2.Length;
			
				if (diff < distanceAppear)
				{
					Generate(player.splineReverse);
				}
				
			}
		}
		
		if (instance != null && enableDisapeear && player != null)
		{
			// z is the generator's depth in the player's local space, and it drops below
			// distanceDisppear as the player passes it.
			float z = player.transform.InverseTransformPoint(this.transform.position).z;
			if (z < distanceDisppear)
			{
				Destroy(instance);
				instance = null;
			}
		}
		
	}
	
	void Generate(bool reverse){
		
		if (instance == null && prefab != null)
		{
			Vector3 pos = prefab.transform.localPosition;
			Vector3 scale = prefab.transform.localScale;
			Vector3 rotate = prefab.transform.localRotation.eulerAngles;
			
			if (overwritePosition)
			{
				pos = localPosition;
			}
			if (overwriteScale)
			{
				scale = localScale;
			}
			if (overwriteRotate)
			{
				rotate = localRotate;
			}
			
			if (matchSplineDirection)
			{
				if (reverse)
				{
					rotate.y += 180;
				}
			}
			
			instance = Instantiate(prefab);
			if (instance != null)
			{
				// Parenting first makes the local values below relative to this generator.
				instance.transform.parent = this.gameObject.transform;
				instance.transform.localPosition = pos;
				instance.transform.localScale = scale;
				instance.transform.localRotation = Quaternion.Euler(rotate);
				
				var monsterData = instance.GetComponent<MonsterBase>();
				if (monsterData != null)
				{
					monsterData.playSpawnSound = this.playSpawnSound;
					// The ref fields receive the controller's stats for this monster id.
					gameSceneController.GetMonsterStatus(monsterData.id, ref monsterData.attack, ref monsterData.damage);
				}
				
				var blockerData = instance.GetComponent<BlockerBase>();
				if (blockerData != null && gameSceneController != null)
				{
					// Blocker stats are looked up by the prefab's name rather than an id.
					gameSceneController.GetBlockerStatus(prefab.name, ref blockerData.attack, ref blockerData.damage);
				}
			}
		}
	}

	void OnDrawGizmos() {
        if (gizmoEnable)
        {
            Gizmos.matrix = transform.localToWorldMatrix;
            Gizmos.color = gizmoColor;
            switch (gizmoType)
            {
                case GIZMO_TYPE.Cube:
                    Gizmos.DrawCube(gizmoCenter, gizmoSize);
                    break;
                case GIZMO_TYPE.Sphere:
                    // The radius is half the box diagonal, so the sphere encloses a cube of the
                    // same size.
                    Gizmos.DrawSphere(gizmoCenter, gizmoSize.magnitude / 2);
                    break;
                case GIZMO_TYPE.WireCube:
                    Gizmos.DrawWireCube(gizmoCenter, gizmoSize);
                    break;
                case GIZMO_TYPE.WireSphere:
                    Gizmos.DrawWireSphere(gizmoCenter, gizmoSize.magnitude/2);
                    break;
            }
        }
    }
}
