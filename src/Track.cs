/*
 * Generates an endless track ahead of the player from fixed object pools and recycles objects left
 * behind. Start fills the pools and runs two coroutines: CheckPlayerDistance calls CreatePath
 * until the next tile z is 37 units beyond the player, and CheckTileDistance turns off objects
 * more than 10 units behind. CreatePath picks a block kind from pathLevel and levelCounter,
 * registers its tile with Player as a path point, may place gems, and steps nextTilePos by 6.
 * OnPlayerLanded scores landings against the front of listTileScript, SecondChance and Reset clear
 * and reseed the track, and ChangeColor tweens the shared tile material.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// Generates blocks
/// </summary>

public class Track : MonoBehaviour {

	public GameObject objectTileStart;
	public GameObject prefabTile,prefabGem,prefabTile2,prefabSpike,prefabBlade;
	public Transform transformPlayer;
	public Player player;
	public GameMenu gameMenu;
	public GameData gameData;
	public LineTrack[] lineTracks;
	//Pathcreation
	float nextTilePos;
	/// <summary>
	/// Round-robin cursors into listTile, listTile2 and listTile3; when a cursor wraps, the object
	/// in that slot is moved and reused whether or not it is still active.
	/// </summary>
	int listTileIndex;
	int listTile2Index;
	int listTile3Index;
	/// <summary>
	/// X of the last normal or moving tile; CalculateNextX steers by it, and CreateNormalBlock
	/// mirrors a step that would take it past ±4.
	/// </summary>
	float tilePosX;
	/// <summary>
	/// Counts repeats of the previous direction in CalculateNextX; it is not cleared when the
	/// direction changes.
	/// </summary>
	int directionCounter;
	int lastDirection;
	/// <summary>
	/// Size of normal and moving tiles; starts at 2 and shrinks by 0.001 per CreatePath call while
	/// above 1.2.
	/// </summary>
	float tileScale;
	/// <summary>
	/// pathLevel selects the block pattern in CreatePath, levelType the phase inside the
	/// moving-block levels, and levelCounter the blocks made in the current phase.
	/// </summary>
	int pathLevel;
	int levelType;
	int levelCounter;
	List<GameObject> listTile=new List<GameObject>();
	List<GameObject> listTile2=new List<GameObject>();
	List<GameObject> listTile3=new List<GameObject>();
	/// <summary>
	/// Tile scripts of normal, moving and SecondChance blocks in landing order; OnPlayerLanded
	/// reads and removes index 0. Spike and blade tiles are never added.
	/// </summary>
	List<Tile> listTileScript=new List<Tile>();
	List<GameObject> listGem=new List<GameObject>();
	int usedGemIndex;
	int spikeDirectCounter;
	/// <summary>
	/// Gem pattern for the block just made: 0 none, 1 one gem on the tile, 2 a row of five. The
	/// block creators set it and the end of CreatePath reads it.
	/// </summary>
	int spawnGemType;
	int directionBlade=1;
	public Color[] colorTile;
	public Material materialTile;
	int currentColorIndex;
	int nextColorIndex;
	AudioSource audioColorChange;
	Coroutine coroutineColorChange;

	// Use this for initialization
	void Start () {
		// Pools: 10 plain tiles, 20 gems, and 7 each of spike and blade tiles built from
		// prefabTile2, all parked inactive at z -10.
		for (int i = 0; i < 10; i++) {
			GameObject obj=Instantiate(prefabTile,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			obj.SetActive(false);
			listTile.Add(obj);
		}
		for (int i = 0; i < 20; i++) {
			GameObject obj=Instantiate(prefabGem,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			obj.SetActive(false);
			listGem.Add(obj);
		}
		for (int i = 0; i < 7; i++) {
			GameObject obj=Instantiate(prefabTile2,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			Tile tile=obj.GetComponent<Tile>();
			tile.isSpike=true;
			tile.obstacles=new GameObject[2];
			tile.obstacles[0]=Instantiate(prefabSpike,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			tile.obstacles[0].SetActive(false);
			tile.obstacles[1]=Instantiate(prefabSpike,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			tile.obstacles[1].SetActive(false);
			obj.SetActive(false);
			listTile2.Add(obj);
		}
		for (int i = 0; i < 7; i++) {
			GameObject obj=Instantiate(prefabTile2,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			Tile tile=obj.GetComponent<Tile>();
			tile.obstacles=new GameObject[3];
			tile.obstacles[0]=Instantiate(prefabBlade,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			tile.obstacles[0].SetActive(false);
			tile.obstacles[1]=Instantiate(prefabBlade,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			tile.obstacles[1].SetActive(false);
			tile.obstacles[2]=Instantiate(prefabBlade,new Vector3(0.0f,0.0f,-10.0f),Quaternion.identity);
			tile.obstacles[2].SetActive(false);
			obj.SetActive(false);
			listTile3.Add(obj);
		}
		// Generation begins at z 6, stepping 6 per tile, with tiles at scale 2.
		nextTilePos=6.0f;
		tileScale=2.0f;
		pathLevel=0;
		audioColorChange=GetComponent<AudioSource>();
		// Started by name; neither loop ends on its own.
		StartCoroutine("CheckTileDistance");
		StartCoroutine("CheckPlayerDistance");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Calculates next X position
	/// </summary>
	/// <returns>X offset for the next tile</returns>
	float CalculateNextX()
	{
		float returnValue=0.0f;
		// Room on each side of a ±3 band: at tilePosX -2.5, moveRight is 0.5 and moveLeft 5.5.
		float moveRight=3.0f+tilePosX;
		float moveLeft=3.0f-tilePosX;
		int direction;
		// Near an edge the direction is forced back toward the middle; otherwise a coin flip picks
		// it.
		if(moveRight < 1.0f)
		{
			direction=1;
		}
		else
		{
			if(moveLeft < 1.0f)
			{
				direction=-1;
			}
			else
			{
				int randomValue=Random.Range(0,2);
				switch (randomValue) {
				case 0:
					direction=-1;
					break;
				case 1:
					direction=1;
					break;
				default:
					direction=-1;
					break;
				}
			}
		}
		switch (direction) {
		case 1:
			// Magnitude is drawn from 1 up to the room on the far side; at tilePosX 0 either range
			// is [1,3).
			returnValue=Random.Range(1.0f,moveLeft);
			break;
		case -1:
			returnValue=Random.Range(1.0f,moveRight);
			break;
		}
		// Every second counted repeat reverses the sign after the magnitude has been chosen.
		if(lastDirection == direction)
		{
			directionCounter++;
			if(directionCounter == 2)
			{
				directionCounter=0;
				direction*=-1;
			}
		}
		returnValue*=direction;
		lastDirection=direction;
		return returnValue;
	}
	/// <summary>
	/// Create first tiles
	/// </summary>
	/// <param name="z">position z value.</param>
	void CreateBlock(float z)
	{
		// Used by SecondChance: fixed at x 0 and scale 2, put at the front of listTileScript and
		// passed to Player through InsertPathPoint instead of AddPathPoint.
		listTile[listTileIndex].transform.position=new Vector3(0.0f,0.0f,z);
		listTile[listTileIndex].SetActive(true);
		listTile[listTileIndex].GetComponent<Tile>().Reset();
		listTileScript.Insert(0,listTile[listTileIndex].GetComponent<Tile>());
		//TileScale
		float scale=2.0f;
		listTile[listTileIndex].transform.localScale=new Vector3(scale,2.0f,scale);
		//LandingPoint
		float landingScale=0.2f;
		listTile[listTileIndex].transform.GetChild(0).localScale=new Vector3(landingScale,landingScale,1.0f);
		player.InsertPathPoint(new PathPoint(listTile [listTileIndex].transform,1.0f));
		listTileIndex++;
		if(listTileIndex == listTile.Count)
		{
			listTileIndex=0;
		}
	}
	/// <summary>
	/// Creates normal block
	/// </summary>
	/// <param name="scale">custom tileScale value</param>
	void CreateNormalBlock(float scale)
	{
		float nextXPos=CalculateNextX();
		// A step that would put the tile past x ±4 is mirrored; from 3, a step of +2 becomes -2,
		// landing at 1.
		if((tilePosX + nextXPos) > 4.0f || (tilePosX + nextXPos) < -4.0f)
		{
			nextXPos*=-1.0f;
		}
		tilePosX+=nextXPos;
		listTile[listTileIndex].transform.position=new Vector3(tilePosX,0.0f,nextTilePos);
		listTile[listTileIndex].SetActive(true);
		listTile[listTileIndex].GetComponent<Tile>().Reset();
		listTileScript.Add(listTile[listTileIndex].GetComponent<Tile>());
		//TileScale
		listTile[listTileIndex].transform.localScale=new Vector3(scale,2.0f,scale);
		//LandingPoint
		float landingScale= 4.0f/(scale*10.0f);
		// Landing marker shrinks as the tile grows: scale 2 gives 0.2, and scale 1.2 gives about
		// 0.33.
		listTile[listTileIndex].transform.GetChild(0).localScale=new Vector3(landingScale,landingScale,1.0f);
		// Path point radius is half the tile scale.
		player.AddPathPoint(new PathPoint(listTile [listTileIndex].transform,scale/2.0f));
		listTileIndex++;
		if(listTileIndex == listTile.Count)
		{
			listTileIndex=0;
		}
		spawnGemType=1;
	}
	/// <summary>
	/// Creates moving block
	/// </summary>
	/// <param name="scale">custom tileScale value</param>
	void CreateMovingBlock(float scale,bool isRandom,float speed)
	{
		// Moving blocks reuse the previous tilePosX and set spawnGemType 0, so no gem sits on
		// them.
		listTile[listTileIndex].transform.position=new Vector3(tilePosX,0.0f,nextTilePos);
		listTile[listTileIndex].SetActive(true);
		Tile tile=listTile[listTileIndex].GetComponent<Tile>();
		tile.Reset();
		tile.SetSpeed(speed);
		// Random mode starts the Tile's own movement; otherwise MovingMaxDistance is used, both at
		// the given speed.
		if(isRandom)
		{
			tile.SetMoving(true);
		}
		else
		{
			tile.MovingMaxDistance();
		}
		listTileScript.Add(tile);
		//TileScale
		listTile[listTileIndex].transform.localScale=new Vector3(scale,2.0f,scale);
		//LandingPoint
		float landingScale= 4.0f/(scale*10.0f);
		listTile[listTileIndex].transform.GetChild(0).localScale=new Vector3(landingScale,landingScale,1.0f);
		player.AddPathPoint(new PathPoint(listTile [listTileIndex].transform,scale/2.0f));
		listTileIndex++;
		if(listTileIndex == listTile.Count)
		{
			listTileIndex=0;
		}
		spawnGemType=0;
	}
	/// <summary>
	/// Creates block with spike
	/// </summary>
	/// <param name="level">level value(1 or 2)</param>
	void CreateBlockSpike(int level)
	{
		// Obstacle tiles are centred at x 0 with path radius 5 and are not added to
		// listTileScript.
		listTile2[listTile2Index].transform.position=new Vector3(0.0f,0.0f,nextTilePos);
		listTile2[listTile2Index].SetActive(true);
		listTile2[listTile2Index].GetComponent<Tile>().Reset();
		Tile tile=listTile2[listTile2Index].GetComponent<Tile>();
		tile.ActivateSpike(level,spikeDirectCounter);
		player.AddPathPoint(new PathPoint(listTile2[listTile2Index].transform,5.0f));
		listTile2Index++;
		if(listTile2Index == listTile2.Count)
		{
			listTile2Index=0;
		}
		// Cycles 0..3 and is passed to ActivateSpike with each spike tile.
		spikeDirectCounter++;
		if(spikeDirectCounter == 4)
		{
			spikeDirectCounter=0;
		}
		spawnGemType=2;
	}
	/// <summary>
	/// Creates block with blade
	/// </summary>
	/// <param name="level">level value(1 or 2)</param>
	void CreateBlockBlade(int level)
	{
		listTile3[listTile3Index].transform.position=new Vector3(0.0f,0.0f,nextTilePos);
		listTile3[listTile3Index].SetActive(true);
		Tile tile=listTile3[listTile3Index].GetComponent<Tile>();
		tile.Reset();
		tile.ActivateBlade(level,directionBlade);
		player.AddPathPoint(new PathPoint(listTile3[listTile3Index].transform,5.0f));
		listTile3Index++;
		if(listTile3Index == listTile3.Count)
		{
			listTile3Index=0;
		}
		// Alternates 1 and -1 between blade tiles.
		directionBlade*=-1;
		spawnGemType=2;
	}
	/// <summary>
	/// Creates normal path
	/// </summary>
	/// <param name="scale">scale value.</param>
	void CreatePathNormalBlock(float scale)
	{
		CreateNormalBlock(scale);
		levelCounter++;
		// Levels 0 and 4 each last 25 normal blocks.
		if(levelCounter == 25)
		{
			levelCounter=0;
			pathLevel++;
		}
	}
	/// <summary>
	/// Creates path with moving blocks
	/// </summary>
	/// <param name="scale">scale value</param>
	void CreatePathMovingBlock(float scale)
	{
		// Phase 0 makes 30 blocks (counter 0..29), with moving ones at the eight listed counts.
		// Phase 1 makes 16 moving blocks in the fixed mode, then returns to phase 0 and the next
		// pathLevel.
		switch (levelType) {
		case 0:
			if(levelCounter == 5 || levelCounter == 10 || levelCounter == 14 || levelCounter == 18 || levelCounter == 21 || levelCounter == 24 || levelCounter == 26 || levelCounter == 28)
			{
				CreateMovingBlock(scale,true,4.0f);
			}
			else
			{
				CreateNormalBlock(scale);
			}
			levelCounter++;

			if(levelCounter == 30)
			{
				levelType++;
				levelCounter=0;
			}
			break;
		case 1:
			// The counter rises before the check, so values 1..16 give 16 blocks; the reset
			// happens just before the 16th block is made.
			levelCounter++;
			if(levelCounter == 16)
			{
				levelCounter=0;
				levelType=0;
				pathLevel++;
			}
			CreateMovingBlock(scale,false,4.0f);
			break;
		}
	}
	/// <summary>
	/// Creates path with moving block with random speed value
	/// </summary>
	/// <param name="scale">scale value.</param>
	void CreatePathMovingBlockRandomSpeed(float scale)
	{
		switch (levelType) {
		case 0:
			if(levelCounter == 5 || levelCounter == 10 || levelCounter == 14 || levelCounter == 18 || levelCounter == 21 || levelCounter == 24 || levelCounter == 26 || levelCounter == 28)
			{
				CreateMovingBlock(scale,true,5.0f);
			}
			else
			{
				CreateNormalBlock(scale);
			}
			levelCounter++;
			if(levelCounter == 30)
			{
				levelType++;
				levelCounter=0;
			}
			break;
		case 1:
			levelCounter++;
			if(levelCounter == 16)
			{
				levelCounter=0;
				levelType=0;
				pathLevel++;
			}
			// Each phase-1 block gets speed 2, 3.5 or 5 with equal chance.
			switch(Random.Range(0,3))
			{
			case 0:
				CreateMovingBlock(scale,false,2.0f);
				break;
			case 1:
				CreateMovingBlock(scale,false,3.5f);
				break;
			case 2:
				CreateMovingBlock(scale,false,5.0f);
				break;
			}
			break;
		}
	}
	/// <summary>
	/// Creates the path depending on level
	/// </summary>
	void CreatePath()
	{
		// Cleared so that only the block made in this call decides the gems.
		spawnGemType=0;
		// Levels 0..3 run once; 4..7 repeat, since level 7 returns to 4. Levels 2, 3, 6 and 7
		// alternate a moving block on even counts with an obstacle tile on odd counts, for 26
		// blocks.
		switch (pathLevel) {
		case 0:
			CreatePathNormalBlock(tileScale);
			break;
		case 1:
			CreatePathMovingBlock(tileScale);
			break;
		case 2:
			if((levelCounter % 2) == 0)
			{
				CreateMovingBlock(tileScale,true,4.0f);
			}
			else
			{
				CreateBlockSpike(1);
			}
			levelCounter++;
			if(levelCounter == 26)
			{
				levelCounter=0;
				pathLevel++;
			}
			break;
		case 3:
			if((levelCounter % 2) == 0)
			{
				CreateMovingBlock(tileScale,true,4.0f);
			}
			else
			{
				CreateBlockBlade(1);
			}
			levelCounter++;
			if(levelCounter == 26)
			{
				levelCounter=0;
				pathLevel++;
			}
			break;
		case 4:
			CreatePathNormalBlock(tileScale);
			break;
		case 5:
			CreatePathMovingBlockRandomSpeed(tileScale);
			break;
		case 6:
			if((levelCounter % 2) == 0)
			{
				CreateMovingBlock(tileScale,true,5.0f);
			}
			else
			{
				CreateBlockSpike(2);
			}
			levelCounter++;
			if(levelCounter == 26)
			{
				levelCounter=0;
				pathLevel++;
			}
			break;
		case 7:
			if((levelCounter % 2) == 0)
			{
				CreateMovingBlock(tileScale,true,5.0f);
			}
			else
			{
				CreateBlockBlade(2);
			}
			levelCounter++;
			if(levelCounter == 26)
			{
				levelCounter=0;
				pathLevel=4;
			}
			break;
		}
		// From 2.0, the scale reaches 1.2 after about 800 calls.
		if(tileScale > 1.2f)
		{
			tileScale-=0.001f;
		}
		switch (spawnGemType) {
		case 1:
			// Integer Random.Range(0,5) yields 0..4, so a gem appears one time in five.
			int randomGemCount=Random.Range(0,5);
			if(randomGemCount < 1)
			{
				listGem[usedGemIndex].transform.position=new Vector3(tilePosX,0.35f,nextTilePos);
				listGem[usedGemIndex].SetActive(true);
				listGem[usedGemIndex].GetComponent<Gem>().Reset();
				usedGemIndex++;
				if(usedGemIndex == listGem.Count)
				{
					usedGemIndex=0;
				}
			}
			break;
		case 2:
			int gemCount=Random.Range(0,5);
			if(gemCount < 1)
			{
				// i runs -4,-2,0,2,4: a row of five gems across the track at the obstacle's z.
				for(int i=-4;i<5;i+=2)
				{
					listGem[usedGemIndex].transform.position=new Vector3(i,0.35f,nextTilePos);
					listGem[usedGemIndex].SetActive(true);
					listGem[usedGemIndex].GetComponent<Gem>().Reset();
					usedGemIndex++;
					if(usedGemIndex == listGem.Count)
					{
						usedGemIndex=0;
					}
				}
			}
			break;
		}
		// Advanced last so the gems above share the z of the block just made.
		nextTilePos+=6.0f;
	}
	/// <summary>
	/// Improves system performance by creating blocks when player goes forward instead of going to infinity
	/// </summary>
	IEnumerator CheckPlayerDistance()
	{
		while (true) {
			// Catches up within one frame: with the player at z 0 and nextTilePos 6, tiles are
			// made at 6..36 (6 calls) until nextTilePos reaches 42.
			while((transformPlayer.position.z+37.0f) > nextTilePos)
			{
				CreatePath();
			}
			yield return new WaitForSeconds(0.25f);
		}
	}
	/// <summary>
	/// Improves system performance by deactivating backward objects
	/// </summary>
	IEnumerator CheckTileDistance()
	{
		while (true) {
			// Scans plain tiles, gems and spike tiles once a second; spike tiles also switch their
			// obstacles off.
			foreach(GameObject go in listTile)
			{
				if(go.activeSelf)
				{
					if(go.transform.position.z < (transformPlayer.position.z-10.0f))
					{
						go.SetActive(false);
					}
				}
			}
			foreach(GameObject go in listGem)
			{
				if(go.activeSelf)
				{
					if(go.transform.position.z < (transformPlayer.position.z-10.0f))
					{
						go.SetActive(false);
					}
				}
			}
			foreach(GameObject go in listTile2)
			{
				if(go.activeSelf)
				{
					if(go.transform.position.z < (transformPlayer.position.z-10.0f))
					{
						go.GetComponent<Tile>().DeactivateObstacle();
						go.SetActive(false);
					}
				}
			}
			yield return new WaitForSeconds(1.0f);
		}
	}
	/// <summary>
	/// Handles player landing.
	/// </summary>
	/// <param name="landPos">0:bonus,1:normal.</param>
	public void OnPlayerLanded(int landPos,bool isPlayEffect)
	{
		// landPos 0 scores 2 and 1 scores 1; other values score nothing.
		switch (landPos) {
		case 0:
			if(isPlayEffect)
			{
				listTileScript[0].PlayEfectBonus();
			}
			gameMenu.AddScore(2);
			break;
		case 1:
			if(isPlayEffect)
			{
				listTileScript[0].PlayEfectNormal();
			}
			gameMenu.AddScore(1);
			break;
		}
		// Only an effect landing consumes listTileScript[0], so a call with isPlayEffect true
		// needs a non-empty list.
		if(isPlayEffect)
		{
			listTileScript.RemoveAt(0);
		}
	}
	/// <summary>
	/// Resumes the game.
	/// </summary>
	public void SecondChance()
	{
		player.SecondChance();
		// Clears objects below z player+13 in each pool, then seeds two blocks at +6 and +12.
		foreach(GameObject go in listGem)
		{
			if(go.activeSelf)
			{
				if(go.transform.position.z < (transformPlayer.position.z+13.0f))
				{
					go.SetActive(false);
				}
			}
		}
		foreach(GameObject go in listTile2)
		{
			if(go.activeSelf)
			{
				if(go.transform.position.z < (transformPlayer.position.z+13.0f))
				{
					go.GetComponent<Tile>().DeactivateObstacle();
					go.SetActive(false);
				}
			}
		}
		foreach(GameObject go in listTile3)
		{
			if(go.activeSelf)
			{
				if(go.transform.position.z < (transformPlayer.position.z+13.0f))
				{
					go.GetComponent<Tile>().DeactivateObstacle();
					go.SetActive(false);
				}
			}
		}
		foreach(GameObject go in listTile)
		{
			if(go.activeSelf)
			{
				if(go.transform.position.z < (transformPlayer.position.z+13.0f))
				{
					go.SetActive(false);
				}
			}
		}
		// Iterates a copy so Remove can change the list inside the loop.
		foreach (Tile tile in listTileScript.ToArray())
		{
			if(tile.gameObject.activeSelf)
			{
				if(tile.gameObject.transform.position.z < (transformPlayer.position.z+13.0f))
				{
					listTileScript.Remove(tile);
				}
			}
		}
		// +12 is inserted first and +6 second, so the nearer block ends at index 0 of
		// listTileScript.
		CreateBlock(player.currentPosZ + 12.0f);
		CreateBlock(player.currentPosZ + 6.0f);
		objectTileStart.transform.position=new Vector3(0.0f,0.0f,player.currentPosZ);
		lineTracks[0].Reset();
		lineTracks[1].Reset();
		gameMenu.ShowInstruction();
	}
	/// <summary>
	/// Reset the game
	/// </summary>
	public void Reset()
	{
		foreach(GameObject go in listTile)
		{
			if(go.activeSelf)
			{
				go.SetActive(false);
			}
		}
		foreach(GameObject go in listGem)
		{
			if(go.activeSelf)
			{
				go.SetActive(false);
			}
		}
		foreach(GameObject go in listTile2)
		{
			if(go.activeSelf)
			{
				go.GetComponent<Tile>().DeactivateObstacle();
				go.SetActive(false);
			}
		}
		foreach(GameObject go in listTile3)
		{
			if(go.activeSelf)
			{
				go.GetComponent<Tile>().DeactivateObstacle();
				go.SetActive(false);
			}
		}
		// Restores the Start values so the still-running CheckPlayerDistance rebuilds from z 6 on
		// its next pass; usedGemIndex and tilePosX keep their values.
		listTileScript.Clear();
		objectTileStart.transform.position=new Vector3(0.0f,0.0f,player.currentPosZ);
		nextTilePos=6.0f;
		listTile3Index=listTile2Index=listTileIndex=0;
		pathLevel=0;
		tileScale=2.0f;
		levelCounter=0;
		levelType=0;
	}
	/// <summary>
	/// Starts tile color changing.
	/// </summary>
	public void StartColorChanging()
	{
		// Keeps a second ChangeColor coroutine from starting while one runs.
		if(coroutineColorChange == null)
		{
			currentColorIndex=0;
			coroutineColorChange=StartCoroutine(ChangeColor());
		}
	}
	/// <summary>
	/// Stops tile color changing.
	/// </summary>
	public void StopColorChanging()
	{
		if(coroutineColorChange != null)
		{
			StopCoroutine(coroutineColorChange);
		}
		coroutineColorChange=null;
		nextColorIndex=0;
		currentColorIndex=0;
		// Fades from the material's current color to colorTile[0] over 0.5s; OnCompleteChangeColor
		// then sets currentColorIndex to 0.
		LeanTween.value(gameObject,OnUpdateColorChange,materialTile.color,colorTile[nextColorIndex],0.5f).setOnComplete(OnCompleteChangeColor);
	}
	/// <summary>
	/// Changes color.
	/// </summary>
	IEnumerator ChangeColor()
	{
		// The first change comes 10s after start, then one every 10s.
		yield return new WaitForSeconds(10.0f);
		while (true) {
			nextColorIndex=Random.Range(0,colorTile.Length);
			// Re-rolls until the pick differs from the current color.
			while(nextColorIndex == currentColorIndex)
			{
				nextColorIndex=Random.Range(0,colorTile.Length);
			}
			if(gameData.IsSoundActivate())
			{
				audioColorChange.Play();
			}
			Debug.Log("currentColorIndex: "+currentColorIndex);
			Debug.Log("nextColorIndex: "+nextColorIndex);
			// currentColorIndex updates only when the 0.5s tween completes.
			LeanTween.value(gameObject,OnUpdateColorChange,colorTile[currentColorIndex],colorTile[nextColorIndex],0.5f).setOnComplete(OnCompleteChangeColor);
			yield return new WaitForSeconds(10.0f);
		}
	}
	void OnCompleteChangeColor()
	{
		currentColorIndex=nextColorIndex;
	}
	/// <summary>
	/// Writes the shared material, so every tile using materialTile changes at once.
	/// </summary>
	void OnUpdateColorChange(Color newColor)
	{
		materialTile.color=newColor;
	}
}
