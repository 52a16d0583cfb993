/*
 * Drives a ship's behaviour through a small state machine that runs on a timer, not on every
 * physics step. FixedUpdate adds up time and, once it passes aiUpdate seconds, calls AIUpdateTick.
 * The tick looks for TEAM1 ships near this one and switches between attack, hunt and
 * back-to-spawn. Each changeStateTo method both sets AIState and sends orders to the required
 * ShipController: an attack target, a movement target, or both. The spawn point is the position
 * held in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(ShipController))]
public class AI : MonoBehaviour
{
	public enum Behaviour
	{
		DEFENSIVE,
		AGRESSIVE
	}

	/// <summary>
	/// Only the IDLE and BACK_TO_SPAWN cases read this; a DEFENSIVE ship waits in those states
	/// until its state is changed from outside.
	/// </summary>
	public Behaviour AIBehaviour = Behaviour.AGRESSIVE;

	public enum State
	{
		IDLE,
		BACK_TO_SPAWN,
		PATROL,
		SEARCH,
		FOLLOW,
		HUNT,
		ATTACKED,
		ATTACK
	}

	public State AIState = State.IDLE;

	[Range(0, 5)]
	public float timeOver = 0;

	[Range(1, 50)]
	public float aiUpdate = 5;

	[Range(1, 150)]
	public float attackRange = 75;

	[Range(1, 500)]
	public float followRange = 250;

	private ShipController shipController;

	Vector3 start_position = new Vector3();

	void Awake()
	{
		shipController = GetComponent<ShipController>();
		start_position = transform.position;
	}

	void FixedUpdate()
	{

		timeOver += Time.fixedDeltaTime;
		// The comparison is strictly greater, so a tick needs timeOver to pass aiUpdate, not just
		// reach it.
		if (timeOver > aiUpdate)
		{
			timeOver = 0;
			AIUpdateTick();
		}
	}

	/// <summary>
	/// Returns the TEAM1 ship closest to this one among colliders overlapping a sphere of the given
	/// radius, or null. Distance runs between transform positions, so a ship whose collider only
	/// grazes the sphere still counts.
	/// </summary>
	private ShipController getEnemyShipInRange(float range)
	{
		//get enemies
		Collider[] enemys = Physics.OverlapSphere(transform.position, range);
		ShipController target = null;

		//find closest enemy
		float closest_distance = float.MaxValue;
		for (int i = 0; i <= enemys.Length - 1; i++)
		{
			ShipController sc = enemys[i].GetComponent<ShipController>();
			if (sc != null && sc.team_membership == ShipController.TEAM.TEAM1 && Vector3.Distance(transform.position, sc.transform.position) < closest_distance)
			{
				closest_distance = Vector3.Distance(transform.position, sc.transform.position);
				target = sc;
			}
		}
		return target;
	}

	/// <summary>
	/// Finds the closest TEAM1 ship in the array whatever its range, skipping null entries, and
	/// returns it only if that distance is within range. With attackers at 60 and 90 and a range of
	/// 75 it returns the one at 60; with only the one at 90 it returns null.
	/// </summary>
	private ShipController getNearestShip(ShipController[] ships, float range)
	{
		//find closest enemy
		float closest_distance = float.MaxValue;
		ShipController target = null;
		for (int i = 0; i <= ships.Length - 1; i++)
		{
			if (ships[i] != null && ships[i].team_membership == ShipController.TEAM.TEAM1 && Vector3.Distance(transform.position, ships[i].transform.position) < closest_distance)
			{
				closest_distance = Vector3.Distance(transform.position, ships[i].transform.position);
				target = ships[i];
			}
		}
		if (closest_distance <= range)
		{
			return target;
		}
		return null;
	}

	public void AIUpdateTick()
	{
		// PATROL, SEARCH and FOLLOW do nothing, so a ship in those states stays there.
		switch (AIState)
		{
			case State.IDLE:
			case State.BACK_TO_SPAWN:
				if (AIBehaviour == Behaviour.AGRESSIVE)
				{
					//is enemy in attack range
					ShipController target = getEnemyShipInRange(attackRange);
					if (target != null)
					{
						changeStateToAttack(target);
						// Leaves the switch and skips the follow-range check.
						break;
					}

					//is enemey in follow range
					target = getEnemyShipInRange(followRange);
					if (target != null)
					{
						changeStateToHunt(target);
					}
				}
				break;

			case State.PATROL:
				break;

			case State.SEARCH:
			case State.FOLLOW:
				break;

			//follow on screen target
			case State.HUNT:
				{
					//is enemy in attack range
					ShipController target = getEnemyShipInRange(attackRange);
					if (target != null)
					{
						changeStateToAttack(target);
						break;
					}

					//is enemey in follow range
					target = getEnemyShipInRange(followRange);
					if (target != null)
					{
						changeStateToHunt(target);
					} else
					{
						//return to spawn
						changeStateToBackToSpawn();
					}

					break;
				}
			case State.ATTACKED:
				{
					//is enemy in attack range
					ShipController target = getNearestShip(shipController.attackers.ToArray(), attackRange);
					if (target != null)
					{
						changeStateToAttack(target);
						break;
					}

					//is enemey in follow range
					target = getNearestShip(shipController.attackers.ToArray(), followRange);
					if (target != null)
					{
						changeStateToHunt(target);
					}
					else
					{
						//return to spawn
						changeStateToBackToSpawn();
					}

					break;

				}
			case State.ATTACK:
				{
					//is enemy in attack range
					ShipController target = getEnemyShipInRange(attackRange);
					if (target != null)
					{
						// Runs again on every tick, so the ship switches to whichever enemy is now
						// closest.
						changeStateToAttack(target);
						break;
					}

					//is enemey in follow range
					target = getEnemyShipInRange(followRange);
					if (target != null)
					{
						changeStateToHunt(target);
					}
					else
					{
						//return to spawn
						changeStateToBackToSpawn();
					}

					break;
				}
			default:
				break;
		}
	}

	/// <summary>
	/// Returns the point x units from A toward B, not a fraction of the way. A at the origin, B at
	/// (10,0,0) and x = 3 give (3,0,0); if A equals B the direction is zero and A comes back.
	/// </summary>
	public Vector3 LerpByDistance(Vector3 A, Vector3 B, float x)
	{
		return x * Vector3.Normalize(B - A) + A;
	}

	public void changeStateToIdle()
	{
		AIState = State.IDLE;
		// Clears the attack target and holds the ship at its current spot.
		shipController.AttackTarget(null);
		shipController.target_position = transform.position;
	}

	public void changeStateToHunt(ShipController target)
	{
		AIState = State.HUNT;
		// Half the distance along the line, so a target 200 away gives a point 100 away; the
		// attack target is left as it was.
		Vector3 position = LerpByDistance(this.transform.position, target.transform.position, Mathf.Abs(Vector3.Distance(this.transform.position, target.transform.position)) / 2);
		shipController.target_position = position;
	}

	public void changeStateToBackToSpawn()
	{
		AIState = State.BACK_TO_SPAWN;
		shipController.AttackTarget(null);
		shipController.target_position = start_position;
	}

	public void changeStateToAttacked()
	{
		// Only the state changes; the next tick picks a target from the attackers.
		AIState = State.ATTACKED;
	}

	public void changeStateToAttack(ShipController target)
	{
		AIState = State.ATTACK;
		// Leaves target_position unchanged.
		shipController.AttackTarget(target.transform);
	}
}
