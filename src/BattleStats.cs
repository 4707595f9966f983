/*
 * Computes one attack's damage against an enemy when checkStats is set. Each of four damage types
 * (normal, fire, water, nature) goes through the same chain: raw damage from the attacker fields,
 * a boost from the my* stats, mitigation by the enemy defenses, then a ±15% range rolled as a
 * whole number. A miss roll can zero everything, and a crit roll doubles the rolled values.
 * Results are left in the public full*, missed and critted fields, and checkStats is cleared at
 * the end, so the calculation runs once, on the next Update after the flag is set.
 */
using UnityEngine;

public class BattleStats : MonoBehaviour {
	
	//Bool for checking battle stats once
	public bool checkStats;
	
	//Status effects so far
	public bool missed;
	public bool critted;
	
	//Damage type results
	public int fullDamage;
	/// <summary>
	/// Each full* value is assigned on every check, either zeroed on a miss or set from a roll, so
	/// these fields need no reset at the start.
	/// </summary>
	public int fullNormalDamage;
	public int fullFireDamage; 	
	public int fullWaterDamage;
	public int fullNatureDamage; 
	
	//Stats to be Passed back to target
	public float attackDefense; 
	/// <summary>
	/// attackFireAttack, attackWaterAttack and attackNatureAttack have no initializer and start at
	/// 0, so with defaults only the normal type deals damage; an elemental type counts only when
	/// its field is above 0.
	/// </summary>
	public float attackFireAttack;
	public float attackFireDefense;
	public float attackWaterAttack;
	public float attackWaterDefense;
	public float attackNatureAttack;
	public float attackNatureDefense;
	
	//Calculate Damage
	public float normalDamage;
	public float fireDamage;
	public float waterDamage;
	public float natureDamage;
	
	//Boost Damage
	public float myNormalDamage;
	public float myFireDamage;
	public float myWaterDamage;
	public float myNatureDamage;
	
	//Final Adjusted Damage
	public float baseNormalDamage;
	public float baseFireDamage;
	public float baseWaterDamage;
	public float baseNatureDamage;	
	
	//Mitigation
	public float enemyNormalDamage;
	public float enemyFireDamage;
	public float enemyWaterDamage;
	public float enemyNatureDamage;
	
	//After Mitigation
	public float midNormalDamage;
	public float midFireDamage;
	public float midWaterDamage;
	public float midNatureDamage;
	
	//Low Range
	public float lowNormalDamage;
	public float lowFireDamage;
	public float lowWaterDamage;
	public float lowNatureDamage;
	
	//High Range
	public float highNormalDamage;
	public float highFireDamage;
	public float highWaterDamage;
	public float highNatureDamage;
	
	//Miss Check
	public float randomRollMiss;
	public float chanceToMiss;
	
	//Crit Check
	public float randomRollCrit;
	public float chanceToCrit;
	
	//My Stats
	public float myHealth = 100;
	public float myEnergy = 100;
	public float myAttack = 5.0f;
	public float myDefense = 5.0f;
	public float myFireAttack = 5.0f;
	public float myFireDefense = 5.0f;
	public float myWaterAttack = 5.0f;
	public float myWaterDefense = 5.0f;
	public float myNatureAttack = 5.0f;
	public float myNatureDefense = 5.0f;
	public float myDodge = 1.0f;
	public float myCrit = 1.0f;
	
	//Enemy Stats
	public float enemyHealth = 100;
	public float enemyEnergy = 100;
	public float enemyAttack = 5.0f;
	public float enemyDefense = 5.0f;
	public float enemyFireAttack = 5.0f;
	public float enemyFireDefense = 5.0f;
	public float enemyWaterAttack = 5.0f;
	public float enemyWaterDefense = 5.0f;
	public float enemyNatureAttack = 5.0f;
	public float enemyNatureDefense = 5.0f;
	public float enemyDodge = 1.0f;
	public float enemyCrit = 1.0f;
	
	//Stat Caps
	private float capAttack = 100.0f;
	private float capDefense = 100.0f;
	private float capFireAttack = 100.0f;
	private float capFireDefense = 100.0f;
	private float capWaterAttack = 100.0f;
	private float capWaterDefense = 100.0f; 
	private float capNatureAttack = 100.0f;
	private float capNatureDefense = 100.0f;
	private float capDodge = 100.0f;
	private float capCrit = 100.0f;
	
	//Base Attack Roll
	private float baseDodge = 10;
	
	//Attacker Stats
	public float attackHealth = 100;
	public float attackEnergy = 5;
	public float attackAttack = 2.0f;
	public float attackDodge = 1.0f;	
	public float attackCrit = 1.0f;
	
	/// <summary>
	/// Half-width of the damage spread as a fraction of the mitigated damage, so 0.15 gives roughly
	/// ±15% around it.
	/// </summary>
	private float privateRange = 0.15f;
	
	void Update() {
			
		// The values read later in the check are cleared first, so a type that skips its guarded
		// assignment reads 0 rather than the previous check's value; base* and enemy* are always
		// reassigned, so they are not reset here.
		if(checkStats) {
			missed = false;
			critted = false;
			
			//Clear the last check's damage
			normalDamage = fireDamage = waterDamage = natureDamage = 0;
			myNormalDamage = myFireDamage = myWaterDamage = myNatureDamage = 0;
			midNormalDamage = midFireDamage = midWaterDamage = midNatureDamage = 0;
			lowNormalDamage = lowFireDamage = lowWaterDamage = lowNatureDamage = 0;
			highNormalDamage = highFireDamage = highWaterDamage = highNatureDamage = 0;
			
			//Allow Attack Damage to Count For Attack Types
			if(attackAttack > 0) { normalDamage = ((attackHealth*attackAttack)/capAttack); }
			if(attackFireAttack > 0) { fireDamage = ((attackHealth*attackFireAttack)/capFireAttack); }
			if(attackWaterAttack > 0) { waterDamage = ((attackHealth*attackWaterAttack)/capWaterAttack); }
			if(attackNatureAttack > 0) { natureDamage = ((attackHealth*attackNatureAttack)/capNatureAttack); }
			
			//Allow My Attack Damage to Count For Attack Types
			if(normalDamage > 0) { myNormalDamage = ((myAttack/capAttack)*10.0f); }
			if(fireDamage > 0) { myFireDamage = (((myFireAttack + myAttack) /(capFireAttack + capAttack))*10.0f); }
			if(waterDamage > 0){ myWaterDamage = (((myWaterAttack + myAttack)/(capWaterAttack + capAttack))*10.0f); }
			if(natureDamage > 0) { myNatureDamage = (((myNatureAttack + myAttack)/(capNatureAttack + capAttack))*10.0f);	}
			
			//Calculate My Damage
			baseNormalDamage = normalDamage + myNormalDamage;
			baseFireDamage = fireDamage + myFireDamage;
			baseWaterDamage = waterDamage + myWaterDamage;
			baseNatureDamage = natureDamage + myNatureDamage;		
			
			
			//Mitigate Enemy Damage
			enemyNormalDamage = baseNormalDamage*((enemyDefense)/capDefense)*2;
			enemyFireDamage = baseFireDamage*((enemyDefense + enemyFireDefense)/(capDefense + capFireDefense))*2;
			enemyWaterDamage = baseWaterDamage*((enemyDefense + enemyWaterDefense)/(capDefense + capWaterDefense))*2;
			enemyNatureDamage = baseNatureDamage*((enemyDefense + enemyNatureDefense)/(capDefense + capNatureDefense))*2;
			
			//Get Low-Mid-High Range
			//MidRange
			if(baseNormalDamage - enemyNormalDamage > 0) { midNormalDamage = (baseNormalDamage - enemyNormalDamage); }
			if(baseFireDamage - enemyFireDamage > 0) { midFireDamage = (baseFireDamage - enemyFireDamage); }
			if(baseWaterDamage - enemyWaterDamage > 0) { midWaterDamage = (baseWaterDamage - enemyWaterDamage); }
			if(baseNatureDamage - enemyNatureDamage > 0) { midNatureDamage = (baseNatureDamage - enemyNatureDamage); }
			
			//Low Range
			if(midNormalDamage > 0) { lowNormalDamage = Mathf.Floor(midNormalDamage-(midNormalDamage*privateRange)); }
			if(midFireDamage > 0) { lowFireDamage = Mathf.Floor(midFireDamage - (midFireDamage*privateRange )); }
			if(midWaterDamage > 0) { lowWaterDamage = Mathf.Floor(midWaterDamage - (midWaterDamage*privateRange)); }
			if(midNatureDamage > 0) { lowNatureDamage = Mathf.Floor(midNatureDamage - (midNatureDamage*privateRange)); }
			
			//High Range
			if(midNormalDamage > 0) { highNormalDamage = (Mathf.Ceil((midNormalDamage*privateRange)+midNormalDamage))+1; }
			if(midFireDamage > 0) { highFireDamage = (Mathf.Ceil((midFireDamage*privateRange) + midFireDamage))+1; }
			if(midWaterDamage > 0) { highWaterDamage = (Mathf.Ceil((midWaterDamage*privateRange) + midWaterDamage))+1; }
			if(midNatureDamage > 0) { highNatureDamage = (Mathf.Ceil((midNatureDamage*privateRange) + midNatureDamage))+1; }
			
			//Chance to Miss, 3 messages... Miss, Full Block, Partial Block
			chanceToMiss = ((baseDodge + enemyDodge-myDodge-attackDodge)/(capDodge))*100;
			randomRollMiss = Random.Range(0.0f,100.0f);
			
			if(chanceToMiss > randomRollMiss){
				fullDamage = 0;
				fullNormalDamage = 0;
				fullFireDamage = 0;
				fullWaterDamage = 0;
				fullNatureDamage = 0;
				missed = true;
				
			}
			
			// A type whose low and high are both 0 calls Random.Range(0, 0), which returns 0. The
			// total is summed before the crit check, so a crit doubles the total and each part
			// alike.
			if(!missed) {
				fullNormalDamage = Random.Range((int) lowNormalDamage, (int) highNormalDamage);
				fullFireDamage = Random.Range((int) lowFireDamage, (int) highFireDamage);
				fullWaterDamage = Random.Range((int) lowWaterDamage, (int) highWaterDamage);
				fullNatureDamage = Random.Range((int) lowNatureDamage, (int) highNatureDamage);
				fullDamage = fullNormalDamage + fullFireDamage + fullWaterDamage + fullNatureDamage;
				
				//Chance to Crit, <2 Declining Damage Effects, 3 Non-Declining Damage Effects> Double Bonanza...Critical
				chanceToCrit = ((myCrit + attackCrit - enemyCrit)/(capCrit))*100;
				randomRollCrit = Random.Range(0.0f,100.0f);
				
				if(chanceToCrit > randomRollCrit){
					critted = true;
					fullDamage = fullDamage*2;
					fullNormalDamage = fullNormalDamage*2;
					fullFireDamage = fullFireDamage*2;
					fullWaterDamage = fullWaterDamage*2;
					fullNatureDamage = fullNatureDamage*2;
				}
				
			}
			
			// Clearing the flag makes the check one-shot; set it again to roll a new attack.
			checkStats = false;
		}
	}
}
