using UnityEngine;

/// <summary>
/// Projectiles are pooled: initProjectile resets every field and deactivates the object rather than
/// destroying it.
/// </summary>
public class Projectile : MonoBehaviour {

	public Tower fromTower;
	public Enemy targetEnemy;
	public double dmgAmt;
	public bool isCrit;
	public int bouncesRemaining;
	public float bounceDmgRatio;
	private double bounceDmg;
	public Enemy bounceEnemy1;
	public Enemy bounceEnemy2;
	public Enemy bounceEnemy3;
	private float spawnTimer;

	private void initProjectile() {
		this.fromTower = null;
		this.targetEnemy = null;
		this.dmgAmt = 0;
		this.isCrit = false;
		this.bouncesRemaining = 0;
		this.bounceDmgRatio = 0f;
		this.bounceDmg = 0;
		this.bounceEnemy1 = null;
		this.bounceEnemy2 = null;
		this.bounceEnemy3 = null;
		this.spawnTimer = 0f;
		this.gameObject.SetActive (false);

	}

	void Update () {
		if (this.targetEnemy == null || this.targetEnemy.currHp <= 0 || this.fromTower == null) {		//if target is gone, delete
			this.initProjectile ();
		} else if (this.targetEnemy.onPathNum == EnemyManager.Instance.listUsePath.Count) {
			this.initProjectile();
		} else {
			this.spawnTimer += Time.deltaTime;

			Vector3 targetPos = this.targetEnemy.transform.position + new Vector3 (0, 1f, 0);

			// At 2x speed with speedy waves this moves 20 * 2 * 1.5 = 60 units per second.
			float moveAmt = 20f * Time.deltaTime * GameManager.Instance.settings2xSpeed;
			if (GameManager.Instance.settingsSpeedyWaves) { moveAmt *= 1.5f; }

			// The hit radius grows with game speed because each frame moves farther, e.g. 0.30
			// becomes 0.80 at 2x speed with speedy waves.
			float hitRadius = 0.30f;
			if (GameManager.Instance.settings2xSpeed == 2f) { hitRadius += 0.25f; }
			if (GameManager.Instance.settingsSpeedyWaves) { hitRadius += 0.25f; }

			// The one-second spawnTimer cap forces a hit on a target the projectile cannot reach,
			// so it never chases forever.
			if (Vector3.Distance (transform.position, targetPos) > hitRadius && this.spawnTimer <= 1f) {		//if far away and not stale, move toward target
				transform.LookAt (targetPos);

				transform.position = Vector3.MoveTowards (transform.position, targetPos, moveAmt);
			} else {																					//else do dmg and delete projectile
				// A bounceDmg of zero marks the first hit; from the first bounce on it holds the
				// reduced damage, so a zero bounceDmgRatio makes every bounce act like a first hit
				// again.
				if (this.bounceDmg == 0) {															//regular hit, do damage and cast spell
					if (this.fromTower.isCastingSpell) {
						this.fromTower.isCastingSpell = false;
						this.targetEnemy.useSpell (this.fromTower);
					}

					if(this.targetEnemy.currHp >= 0)
						this.targetEnemy.takeDamage (this.dmgAmt, this.isCrit, this.fromTower, true, false);
				} else {																			//bouncing projectile, always bounces
					//also say its a spell that finished casting
					this.fromTower.isCastingSpell = false;

					this.targetEnemy.takeDamage (this.bounceDmg, false, this.fromTower, false, true);
				}

				if (this.bouncesRemaining == 0) {													//if there are no more bounces, delete self
					this.initProjectile ();
				} else {																			//else bounce
					if (this.bounceDmg == 0) {														//on first bounce, set bounceDmg to dmg * bounce conversion
						this.bounceDmg = this.dmgAmt * this.bounceDmgRatio;
					}

					//keep a list of enemies that were bounced off of
					if (this.bounceEnemy1 == null) {
						this.bounceEnemy1 = this.targetEnemy;
					} else if (this.bounceEnemy2 == null) {
						this.bounceEnemy2 = this.targetEnemy;
					} else if (this.bounceEnemy3 == null) {
						this.bounceEnemy3 = this.targetEnemy;
					}

					this.targetEnemy = null;
					float closestDist = Mathf.Infinity;
					Vector3 enemyDistVector;

					for (int i = 0; i < EnemyManager.Instance.listCurrEnemies.Count; i++) {										//find new target

						Enemy enemy = EnemyManager.Instance.listCurrEnemies [i];

						if (enemy.isInGameArea && enemy.currHp > 0 && 
							enemy != this.bounceEnemy1 && 
							enemy != this.bounceEnemy2 && 
							enemy != this.bounceEnemy3 && 
							this.fromTower.subClass.towerType != enemy.shieldType) {

							enemyDistVector = enemy.transform.position - this.transform.position;
							// Bounces reach only enemies within 4 units, picking the nearest one,
							// and skip enemies whose shield matches the tower type.
							if (enemyDistVector.magnitude <= 4 && enemyDistVector.magnitude < closestDist) {
								closestDist = enemyDistVector.magnitude;
								this.targetEnemy = enemy;
							}
						}
					}

					// This is decremented even when no new target is found, just before the
					// projectile is reset.
					this.bouncesRemaining--;
					// Each bounce's flight gets its own second before the cap forces a hit.
					this.spawnTimer = 0f;

					if (this.targetEnemy == null) {
						this.initProjectile ();
					}
				}
			}
		}
	}

}
