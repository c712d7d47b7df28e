/*
 * Builds a pool of inactive enemy instances from prefabs and places them around the player,
 * refilling the field on a timer. Init is the entry point. It sizes the pool from the per-type
 * maxima or from the adventure counts, generates instances and places a first wave. Outside
 * battles it also schedules PlaceRegularEnemies every ten seconds. Placement takes a free pooled
 * enemy of a chosen type, positions it relative to the player and counts it in totalEnemies.
 * ReduceEnemies lowers that count and resets or destroys the enemy, so later timer calls can place
 * more.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyGenerator : MonoBehaviour {

	public Transform enemyPool;
	/// <summary>
	/// Prefabs are indexed in the order bear, snake, wolf, owl, fox, rabbit, puma, goat, chicken;
	/// GenerateAllEnemies and both switches in Init depend on that order.
	/// </summary>
	public KTEnemy[] enemies;
	public float placementDifference; // distance of the enemy from the player
	
	public int maxBear;
	public int maxSnake;
	public int maxWolf;
	public int maxOwl;
	public int maxFox;
	public int maxRabbit;
	public int maxPuma;
	public int maxGoat;
	public int maxChicken;
	
	/// <summary>
	/// Cap on enemies placed at once and the upper bound of the random type roll; by default it is
	/// the sum of the max fields.
	/// </summary>
	private int maxEnemies;
	/// <summary>
	/// Enemies currently placed; AddEnemy raises it and ReduceEnemies lowers it.
	/// </summary>
	private int totalEnemies;
	/// <summary>
	/// Init sets this to -1, so the first pre-increment in GetEnemyTypeToAdd reads element 0.
	/// </summary>
	private int adventuresEnemyIndex;
	private Constants.EnemyType[] adventuresEnemy;
	private List<KTEnemy> enemyList;
	
	private void Start() {
        
    }

    /// <summary>
    /// Cancels the scheduled PlaceRegularEnemies calls.
    /// </summary>
    private void OnDestroy() {
        StopGeneration();
    }
	
	private void GenerateAllEnemies() {
		GenerateEnemies(0, maxBear);
		GenerateEnemies(1, maxSnake);
		GenerateEnemies(2, maxWolf);
		GenerateEnemies(3, maxOwl);
		GenerateEnemies(4, maxFox);
		GenerateEnemies(5, maxRabbit);
		GenerateEnemies(6, maxPuma);
		
		GenerateEnemies(7, maxGoat);
		GenerateEnemies(8, maxChicken);
	}
	
	/// <summary>
	/// Instances start reset and inactive under enemyPool; GetEnemyToAdd later finds them through
	/// IsFree.
	/// </summary>
	private void GenerateEnemies(int index, int maxCount) {
		for(int i=0; i<maxCount; i++) {
			KTEnemy enemy = Instantiate(enemies[index]) as KTEnemy;
			enemy.Reset();
			enemy.gameObject.SetActive(false);
			enemyList.Add(enemy);
			enemy.transform.parent = enemyPool;
		}
	}
	
	/// <summary>
	/// In adventures the next rotation type is tried once, so null means no free enemy of it.
	/// Otherwise it keeps asking GetEnemyTypeToAdd for a type different from the last one tried,
	/// until a free match turns up or kEnemyNone comes back.
	/// </summary>
	private KTEnemy GetEnemyToAdd() {
		KTEnemy toReturn = null;
		
		Constants.EnemyType type = GetEnemyTypeToAdd(Constants.EnemyType.kEnemyNone);
		
		bool shouldContinue = true;
		
		if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures) {
			for(int i=0; i<enemyList.Count; i++) {
				if(enemyList[i].IsFree() && enemyList[i].Type == type) {
					toReturn = enemyList[i];
					break;
				}
			}
		}
		else {
			do {
				if(type != Constants.EnemyType.kEnemyNone) {
					for(int i=0; i<enemyList.Count; i++) {
						if(enemyList[i].IsFree() && enemyList[i].Type == type) {
							toReturn = enemyList[i];
							break;
						}
					}
				}
				
				if(toReturn != null) {
					shouldContinue = false;
				}
				else {
					type = GetEnemyTypeToAdd(type);
					if(type == Constants.EnemyType.kEnemyNone) {
						toReturn = null;
						shouldContinue = false;
					}
				}
			} while(shouldContinue);
		}
		
		return toReturn;
	}
	
	/// <summary>
	/// Adventures go round-robin through adventuresEnemy and wrap to 0; with three types, calls
	/// return elements 0, 1, 2, 0. Other modes roll a weighted random type and retry while it
	/// equals oldType.
	/// </summary>
	private Constants.EnemyType GetEnemyTypeToAdd(Constants.EnemyType oldType) {
		if(Controller.GetGameType() == Constants.GameType.kGameTypeAdventures) {
			adventuresEnemyIndex++;
			if(adventuresEnemyIndex >= adventuresEnemy.Length) {
				adventuresEnemyIndex = 0;
			}
			return adventuresEnemy[adventuresEnemyIndex];
		}
		
		Constants.EnemyType toReturn = Constants.EnemyType.kEnemyNone;
		
		float delayTiming = 0;
		
		do {
			// Integer Random.Range excludes its upper bound, so type runs from 1 to maxEnemies.
			// The first matching branch wins: bear 1–2, snake 3–5, wolf 6–7, fox 8–11, rabbit
			// 12–19, puma 20–23, owl 24–25, chicken 26–29, goat 30–33. Anything above 33 keeps the
			// bear default.
			int type = Random.Range(0, maxEnemies) + 1;
			
			toReturn = Constants.EnemyType.kEnemyBear;
			
			if(type <= 2) {
				toReturn = Constants.EnemyType.kEnemyBear;
			}
			else if(type <= 5 && type >= 2) {
				toReturn = Constants.EnemyType.kEnemySnake;
			}
			else if(type <= 7 && type >= 5) {
				toReturn = Constants.EnemyType.kEnemyWolf;
			}
			else if(type <= 11 && type >= 7) {
				toReturn = Constants.EnemyType.kEnemyFox;
			}
			else if(type <= 19 && type >= 11) {
				toReturn = Constants.EnemyType.kEnemyRabbit;
			}
			else if(type <= 23 && type >= 19) {
				toReturn = Constants.EnemyType.kEnemyPuma;
			}
			else if(type <= 25 && type >= 23) {
				toReturn = Constants.EnemyType.kEnemyOwl;
			}
			else if(type <= 29 && type >= 25) {
				toReturn = Constants.EnemyType.kEnemyChicken;
			}
			else if(type <= 33 && type >= 29) {
				toReturn = Constants.EnemyType.kEnemyGoat;
			}
			
			// Time.deltaTime stays the same within one frame, so this caps the retries: at 0.05
			// per frame the sum passes 0.24 on the fifth draw, and kEnemyNone is returned. With
			// oldType kEnemyNone, the first draw ends the loop unless it has already timed out.
			delayTiming += Time.deltaTime;
			
			// Doubled, the threshold is 0.24 seconds of summed frame time.
			float thresholdDelay = 0.12f;
			
			thresholdDelay *= 2;
				
			if(delayTiming > thresholdDelay) {
				toReturn = Constants.EnemyType.kEnemyNone;
				break;
			}
		} while(toReturn == oldType);
		
		return toReturn;
	}
	
	private void PlaceRegularEnemies() {
		PlaceEnemies(false);
	}
	
	/// <summary>
	/// How many to place: with the default -1 and more than 5 free slots, Random.Range(2, 5) + 1
	/// gives 3 to 5. With 5 or fewer free slots it is exactly 1; otherwise it is the explicit
	/// count. For example, maxEnemies 20 and totalEnemies 17 give diff 3 and one enemy.
	/// </summary>
	private void PlaceEnemies(bool areInitialOnes, int maxEnemiesToPlace = -1) {
		if(totalEnemies < maxEnemies) {
			int maxToPlace = 0;
			
			int diff = maxEnemies - totalEnemies;
			
			if(maxEnemiesToPlace == -1 && diff > 5) {
				maxToPlace = Random.Range(2, 5) + 1;
			}
			else if(diff <= 5) {
				maxToPlace = 1;
			}
			else {
				maxToPlace = maxEnemiesToPlace;
			}
			
			Vector3[] enemyDir = new Vector3[maxToPlace];
			Vector2[] addVector = new Vector2[maxToPlace];
			
			int startIndex = 0;
			
			// Directions are in the local space of the player's first child: first along -Z,
			// second to the left, third to the right. The fourth and fifth go right and left with
			// random x/z offsets whose z is negated.
			enemyDir[0] = new Vector3(0, 0, -1);
			addVector[0] = new Vector2(0, 0);
			
			if(maxToPlace > 1) {
				enemyDir[1] = new Vector3(-1, 0, 0);
				addVector[1] = new Vector2(0, 0);
			}
			
			if(maxToPlace > 2) {
				enemyDir[2] = new Vector3(1, 0, 0);
				addVector[2] = new Vector2(0, 0);
			}
			
			if(maxToPlace > 3) {
				enemyDir[3] = new Vector3(1, 0, 0);
				Vector2 tempAdd = GetXAndZRandomAddValues(areInitialOnes);
				addVector[3] = new Vector2(tempAdd.x, -tempAdd.y);
			}
			
			if(maxToPlace > 4) {
				enemyDir[4] = new Vector3(-1, 0, 0);
				Vector2 tempAdd = GetXAndZRandomAddValues(areInitialOnes);
				addVector[4] = new Vector2(-tempAdd.x, -tempAdd.y);
			}
			
			startIndex = 0;
			
			// In battles, pool entry i is placed directly, so maxToPlace must not exceed
			// enemyList.Count. Other modes pass null and AddEnemy picks from the pool.
			for(int i=startIndex; i<maxToPlace; i++) {
				if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
					AddEnemy(enemyDir[i], areInitialOnes, addVector[i], enemyList[i]);
				}
				else {
					AddEnemy(enemyDir[i], areInitialOnes, addVector[i], null);
				}
			}
		}
	}
	
	/// <summary>
	/// Distance is placementDifference plus 10–29, reduced by another 10–29 for initial spawns.
	/// With placementDifference 100, a regular spawn lands 110–129 away and an initial one 81–119.
	/// </summary>
	private float GetAddValue(bool areInitialOnes) {
		float val = placementDifference;
		
		val += Random.Range(10, 30);
		
		if(areInitialOnes) {
			val -= Random.Range(10, 30);
		}
		
		return val;
	}
	
	/// <summary>
	/// Each axis is 30–69; initial spawns subtract 30–49, giving -19 to 39.
	/// </summary>
	private Vector2 GetXAndZRandomAddValues(bool areInitialOnes) {
		int x = Random.Range(30, 70);
		int z = Random.Range(30, 70);
		
		if(areInitialOnes) {
			x -= Random.Range(30, 50);
			z -= Random.Range(30, 50);
		}
		
		return new Vector2(x, z);
	}
	
	/// <summary>
	/// A null enemy means one is picked from the pool; if none is free, nothing is placed and
	/// totalEnemies is unchanged.
	/// </summary>
	private void AddEnemy(Vector3 dir, bool areInitialOnes, Vector2 addVector, KTEnemy enemy) {
		if(enemy == null) {
			enemy = GetEnemyToAdd();
		}
		
		if(enemy != null) {
			// TransformPoint maps dir times the distance from the child's local space into world
			// space; the x/z offsets are then added in world units.
			Vector3 pos = GameController.SharedController().player.transform.GetChild(0).TransformPoint(dir*GetAddValue(areInitialOnes));
			pos.x += addVector.x;
			pos.z += addVector.y;
			pos.y = GameController.SharedController().player.transform.position.y;
			// Height ends up fixed at 200, whatever the player height read above.
			pos.y = 200;
			enemy.transform.position = pos;
			enemy.gameObject.SetActive(true);
			enemy.Init();
			totalEnemies++;
			
			// Battle enemies are provoked when CanProvoke allows it and are marked not safe.
			if(Controller.GetGameType() == Constants.GameType.kGameTypeBattles) {
				if(enemy.CanProvoke()) {
					enemy.Provoked();
				}
				enemy.IsSafe = false;
			}
		}
	}
	
	/// <summary>
	/// Spawns a row of new instances on one side of the player's own transform: side 0–4 along -Z,
	/// 5–9 to the left, 10–14 to the right. The row is spread across by 0.04 times the distance.
	/// addFactor is placementDifference plus 40–59. A fourth instance is added only when capLeft is
	/// set.
	/// </summary>
	private void AddSpecialEnemy(Constants.ExtraType extra, int extraCount, Constants.EnemyType parentType) {
		int index = 0;
		KTEnemy parentPrefab = null;
		bool capLeft = false;
		int side = Random.Range(0, 15);
		Vector3 target1 = Vector3.zero;
		Vector3 target2 = Vector3.zero;
		Vector3 target3 = Vector3.zero;
		Vector3 target4 = Vector3.zero;
		
		float regularAddFactor = 0.04f;
		
		if(side < 5) {
			target1 = new Vector3(-regularAddFactor, 0, -1);
			target2 = new Vector3(0, 0, -1);
			target3 = new Vector3(regularAddFactor, 0, -1);
			target4 = new Vector3(regularAddFactor*1.5f, 0, -1);
		}
		else if(side < 10) {
			target1 = new Vector3(-1, 0, -regularAddFactor);
			target2 = new Vector3(-1, 0, 0);
			target3 = new Vector3(-1, 0, regularAddFactor);
			target4 = new Vector3(-1, 0, regularAddFactor*1.5f);
		}
		else if(side < 15) {
			target1 = new Vector3(1, 0, -regularAddFactor);
			target2 = new Vector3(1, 0, 0);
			target3 = new Vector3(1, 0, regularAddFactor);
			target4 = new Vector3(1, 0, regularAddFactor*1.5f);
		}
		
		float addFactor = GetAddValue(false);

		addFactor += 30;
		Vector2 addVector = GetXAndZRandomAddValues(false);
		
		Vector3 pos1 = GameController.SharedController().player.transform.TransformPoint(target1*addFactor);
		Vector3 pos2 = GameController.SharedController().player.transform.TransformPoint(target2*addFactor);
		Vector3 pos3 = GameController.SharedController().player.transform.TransformPoint(target3*addFactor);
		Vector3 pos4 = GameController.SharedController().player.transform.TransformPoint(target4*addFactor);
		
		pos1.x += addVector.x;
		pos1.z += addVector.y;
		
		pos2.x += addVector.x;
		pos2.z += addVector.y;
		
		pos3.x += addVector.x;
		pos3.z += addVector.y;
		
		pos4.x += addVector.x;
		pos4.z += addVector.y;
		
		AddSpecialEnemy(enemies[index], pos1);
		AddSpecialEnemy(parentPrefab, pos2);
		AddSpecialEnemy(enemies[index], pos3);
		
		if(capLeft) {
			AddSpecialEnemy(enemies[index], pos4);
		}
	}
	
	/// <summary>
	/// Unlike pooled enemies, these are created active at pos and added to enemyList without
	/// raising totalEnemies.
	/// </summary>
	private void AddSpecialEnemy(KTEnemy prefab, Vector3 pos) {
		KTEnemy enemy = Instantiate(prefab) as KTEnemy;
		enemy.Reset();
		enemy.transform.position = pos;
		enemy.gameObject.SetActive(true);
		enemyList.Add(enemy);
		enemy.transform.parent = enemyPool;
		enemy.Init();
	}
	
	/// <summary>
	/// Creates enemyList, so it must run before any placement; GameController calls it from
	/// EnableComps once play begins.
	/// </summary>
	public void Init(Constants.ExtraType extra, int extraCount, Constants.EnemyType[] parentType, int[] maxCount) {
		// The pool is moved under the parent of this object's root, outside the generator's own
		// hierarchy.
		enemyPool.transform.parent = this.transform.root.parent;
		
		maxEnemies = maxBear + maxSnake + maxWolf + maxOwl + maxFox + maxRabbit + maxPuma + maxGoat + maxChicken;
		totalEnemies = 0;
		
		this.enemyList = new List<KTEnemy>();
		adventuresEnemyIndex = -1;
		
		if(Controller.GetGameType() != Constants.GameType.kGameTypeBattles) {
			int delay = 10;
			
			if(Controller.GetGameType() == Constants.GameType.kGameTypeNormal) {
				GenerateAllEnemies();
				PlaceEnemies(true);
			}
			else {
				// Here the cap is the sum of maxCount. Each parentType entry generates that whole
				// sum of instances and places up to three. For example, maxCount {4, 6} gives
				// maxEnemies 10 and 10 instances per type.
				maxEnemies = 0;
				for(int i=0; i<maxCount.Length; i++) {
					maxEnemies += maxCount[i];
				}
				adventuresEnemy = parentType;
				int index = 0;
				for(int i=0; i<parentType.Length; i ++) {
					index = 0;
					switch(parentType[i]) {
						case Constants.EnemyType.kEnemyBear: {
							index = 0;
						} break;
						case Constants.EnemyType.kEnemySnake: {
							index = 1;
						} break;
						case Constants.EnemyType.kEnemyWolf: {
							index = 2;
						} break;
						case Constants.EnemyType.kEnemyOwl: {
							index = 3;
						} break;
						case Constants.EnemyType.kEnemyFox: {
							index = 4;
						} break;
						case Constants.EnemyType.kEnemyRabbit: {
							index = 5;
						} break;
						case Constants.EnemyType.kEnemyPuma: {
							index = 6;
						} break;
						case Constants.EnemyType.kEnemyGoat: {
							index = 7;
						} break;
						case Constants.EnemyType.kEnemyChicken: {
							index = 8;
						} break;
					}
					
					delay = 10;
			
					GenerateEnemies(index, maxEnemies);
					PlaceEnemies(true, 3);
				}
			}
			
			// The first refill comes after 10 seconds and then every 10 seconds until
			// StopGeneration.
			InvokeRepeating("PlaceRegularEnemies", delay, delay);
		}
		else {
			// Battles spawn 20 units closer; battle types missing from the switch use prefab 0.
			placementDifference -= 20;
			Constants.EnemyType battleType = Controller.GetBattleType();
			
			int battleIndex = 0;
			
			switch(battleType) {
				case Constants.EnemyType.kEnemyPuma: {
					battleIndex = 6;
				} break;
				
				case Constants.EnemyType.kEnemyOwl: {
					battleIndex = 3;
				} break;
				
				case Constants.EnemyType.kEnemyFox: {
					battleIndex = 4;
				} break;
				
				case Constants.EnemyType.kEnemyGoat: {
					battleIndex = 7;
				} break;
				
				case Constants.EnemyType.kEnemyBear: {
					battleIndex = 0;
				} break;
				
				case Constants.EnemyType.kEnemyWolf: {
					battleIndex = 2;
				} break;
			}
			
			GenerateEnemies(battleIndex, Controller.battleEnemyCount);
			
			PlaceEnemies(true, Controller.battleEnemyCount);
		}
	}
	
	/// <summary>
	/// Plain enemies are reset and stay pooled; enemies with an extra are removed from enemyList
	/// and destroyed.
	/// </summary>
	public void ReduceEnemies(KTEnemy enemy) {
		totalEnemies --;
		
		if(enemy.extra == Constants.ExtraType.kExtraNone) {
			enemy.Reset();
		}
		else {
			if(enemyList.Contains(enemy)) {
				enemyList.Remove(enemy);
				Destroy(enemy.gameObject);
			}
		}
	}
	
	public void StopGeneration() {
		CancelInvoke();
	}
}
